// A stand-in for a serial line with Slp devices on it, in place of TSerialPortBus and a real device:
// Mono cannot make a TSerialPortBus (SerialPort.ParityReplace is not implemented) nor open a
// pseudo-terminal as a port. Write takes one framed request, each device answers it as a device with
// its id and address would, and Read gives the framed replies; replies sent at once mix on the line
// as a wired AND (0 dominant, the idle line is 255).
using System;
using System.Collections.Generic;
using System.Numerics;

namespace LORVEBEX.Stubs
{
	public class TSlpDevice
	{
		public Guid Id;
		public byte Address = Slp.Slave_address;
		// The data written to the device, by data kind.
		public readonly Dictionary<byte, byte[]> Data = new Dictionary<byte, byte[]>();

		public TSlpDevice(Guid aId)
		{
			Id = aId;
		}

		static BigInteger ToNumber(byte[] aData, int aIndex)
		{
			byte[] lData = new byte[17];
			Array.Copy(aData, aIndex, lData, 0, 16);
			return new BigInteger(lData);
		}

		// The reply payload to a request payload, or null for no reply.
		public byte[] Answer(byte[] aRequest)
		{
			byte lCommand = aRequest[0];
			if (lCommand == (byte)Slp.Slp_master_command.Slp_system_enumerate)
			{
				// The request holds a 16-byte little-endian address and a segment: the range is
				// address to address + 2^segment - 1.
				BigInteger lId = ToNumber(Id.ToByteArray(), 0), lLow = ToNumber(aRequest, 1);
				if (lId < lLow || lId >= lLow + BigInteger.Pow(2, aRequest[17])) return null;
				return Id.ToByteArray();
			}
			if (aRequest.Length < 2 || aRequest[1] != Address) return null;
			byte lReply = (byte)(lCommand | (byte)Slp.Slp_master_command.Slp_responses);
			if (lCommand == (byte)Slp.Slp_master_command.Slp_device_ask) return new byte[] { lReply };
			if (lCommand == (byte)Slp.Slp_master_command.Slp_device_write_data)
			{
				byte[] lData = new byte[aRequest.Length - 3];
				Array.Copy(aRequest, 3, lData, 0, lData.Length);
				Data[aRequest[2]] = lData;
				return new byte[] { lReply };
			}
			if (lCommand == (byte)Slp.Slp_master_command.Slp_device_read_data)
			{
				byte[] lData;
				if (!Data.TryGetValue(aRequest[2], out lData)) lData = new byte[0];
				return Arrays.Merge(new byte[] { lReply }, lData);
			}
			return null;
		}
	}

	public class TSlpDeviceBus : Slp.TBus
	{
		public readonly List<TSlpDevice> Devices = new List<TSlpDevice>();
		private readonly List<byte> mInput = new List<byte>();
		private bool mIsOpen;
		private int mReadTimeout = -1;

		public TSlpDeviceBus(params Guid[] aIds)
		{
			foreach (Guid lId in aIds) Devices.Add(new TSlpDevice(lId));
		}

		public override bool IsOpen { get { return mIsOpen; } }
		public override int BytesToRead { get { return mInput.Count; } }
		public override int ReadTimeout { get { return mReadTimeout; } set { mReadTimeout = value; } }

		public override void Open() { mIsOpen = true; }
		public override void Close() { mIsOpen = false; }

		public override int Read(byte[] aData, int aIndex, int aCount)
		{
			if (aCount > 0 && mInput.Count == 0) throw new TimeoutException();
			int lCount = System.Math.Min(aCount, mInput.Count);
			mInput.CopyTo(0, aData, aIndex, lCount);
			mInput.RemoveRange(0, lCount);
			return lCount;
		}

		public override void Write(byte[] aData, int aIndex, int aCount)
		{
			byte[] lRequest = Slp.Parse((byte[])Arrays.Copy(aData, aIndex, aCount));
			List<byte> lLine = new List<byte>();
			foreach (TSlpDevice lDevice in Devices)
			{
				byte[] lReply = lDevice.Answer(lRequest);
				if (lReply == null) continue;
				byte[] lFrame = Slp.Prepare(lReply);
				for (int i = 0; i < lFrame.Length; i++)
					if (i < lLine.Count) lLine[i] &= lFrame[i]; else lLine.Add(lFrame[i]);
			}
			mInput.AddRange(lLine);
		}

		public override void DiscardInBuffer() { mInput.Clear(); }
		public override void DiscardOutBuffer() { }
	}
}
