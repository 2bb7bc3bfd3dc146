/*
 * Implements framing and master-side commands for a byte-oriented device protocol. Encode and
 * Decode escape marker values in a payload, Prepare adds a CRC-16 and frame markers, and Parse
 * strips the markers, decodes and checks the CRC. TBus builds each command as a byte array and
 * sends it through Transfer, which discards buffered data, writes the frame, waits a fixed time
 * and parses whatever has arrived. TSerialPortBus supplies the transport over a SerialPort.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using LORVEBEX;
using LORVEBEX.IO;
using LORVEBEX.Classes;

namespace LORVEBEX {
public static class Slp {

	/// <summary>
	/// On the wire, 255 appears only as a frame marker; payload bytes 255 and 254 are sent as
	/// two-byte escapes using 253 and 252.
	/// </summary>
	public const byte Packet_end = 255;
	public const byte Stuffing_esc = 254;
	public const byte Byte_esc_end = 253;
	public const byte Byte_esc_esc = 252;
	public const byte Slave_address = 165;

	public enum Slp_device_data_kind {
		Slp_device_data_kind_boot = 1,
		Slp_device_data_kind_app = 2,
		Slp_device_data_kind_config = 3,
		Slp_device_data_kind_eeprom = 4,
		Slp_device_data_kind_ram = 5,
		Slp_device_data_kind_gpw_reg = 6,
		Slp_device_data_kind_pc_reg = 7,
		Slp_device_data_kind_datetime = 8,
		Slp_device_data_kind_mem_a = 10,
		Slp_device_data_kind_mem_b = 11,
		Slp_device_data_kind_mem_c = 12,
		Slp_device_data_kind_mem_d = 13
	}//Slp_device_data_kind

	public enum Slp_master_command {
		/// <summary>
		/// Several names share a value: Slp_commands and Slp_device_commands are 0x00,
		/// Slp_responses and Slp_response_mask are 0x80, and Slp_system_reset and Dummy are 0x21.
		/// Converting such a byte back to a name may give either one.
		/// </summary>
		Slp_commands = 0x00,
		Slp_device_commands = 0x00,
		Slp_device_ask = 0x01,
		Slp_device_is_supported = 0x02,
		Slp_device_get_state = 0x03,
		Slp_device_loopback = 0x04,
		Slp_device_read_data = 0x05,
		Slp_device_write_data = 0x06,

		Slp_sysdev_commands = 0x10,
		Slp_sysdev_program = 0x11,
		Slp_sysdev_select_bus = 0x12,
		Slp_sysdev_set_address = 0x13,

		Slp_system_commands = 0x20,
		Slp_system_reset = 0x21,
		Slp_system_start = 0x22,
		Slp_system_wakeup = 0x23,
		Slp_system_sleep = 0x24,
		Slp_system_standby = 0x25,
		Slp_system_synchronize = 0x26,
		Slp_system_baudrate = 0x27,
		Slp_system_enumerate = 0x28,

		Slp_pipe_commands = 0x30,
		Slp_pipe_a = 0x3A,
	    Slp_pipe_b = 0x3B,
		Slp_pipe_c = 0x3C,
		Slp_pipe_d = 0x3D,

		Slp_user_commands = 0x40,

		Slp_responses = 0x80,
		Slp_response_mask = 0x80,
		Slp_error_mask = 0x20,

		Dummy = 0x21
	}//Slp_master_command

	public enum Slp_result_code {
		Slp_result_code_none = 0,
		Slp_result_code_short_ok = 1,
		Slp_result_code_short_error = -1,
		Slp_result_code_undefined_error = -2,
		Slp_result_code_frame_error = -3,
		Slp_result_code_unsupported = -4
	}//Slp_result_code

	public enum Slp_sysdev_program_mode {
		Slp_sysdev_program_mode_simulate_mask = 0x10,
		Slp_sysdev_program_mode_set_key_mask = 0x20,
		Slp_sysdev_program_mode_bus_mask = 0x40,
		Slp_sysdev_program_mode_sn_mask = 0x80
	}//Slp_sysdev_program_mode

	public static byte[] Encode(byte[] aData) {
		// The first pass counts one extra byte for each 255 or 254, so the output is sized
		// exactly. For example, {1, 255, 254} becomes {1, 254, 253, 254, 252}.
		int outputIndex = aData.Length;
		byte[] result;
		foreach (byte data in aData)
			if (data == Packet_end || data == Stuffing_esc) outputIndex++;
		result = new byte[outputIndex];
		outputIndex = 0;
		foreach (byte data in aData) {
			if (data == Packet_end) {
				result[outputIndex++] = Stuffing_esc;
				result[outputIndex++] = Byte_esc_end;
			} else if (data == Stuffing_esc) {
				result[outputIndex++] = Stuffing_esc;
				result[outputIndex++] = Byte_esc_esc;
			} else result[outputIndex++] = data;
		}//foreach
		return result;
	}//Encode

	public static byte[] Decode(byte[] aData) {
		int i, outputIndex;
		byte currentData;
		// The output can only shrink, so it is sized to the input and trimmed to outputIndex at
		// the end. A raw 255, an escape followed by anything but 253 or 252, or an escape as the
		// last byte each throw.
		byte[] output = new byte[aData.Length];
		outputIndex = 0;
		bool stuffing = false;
		for (i = 0; i < aData.Length; i++) {
			currentData = aData[i];
			if (currentData == Packet_end)
				throw new EndOfStreamException(
					string.Format("LORVEBEX.Slp.Decode: Unexpected PacketEnd char at {0}", i));
			if (stuffing && currentData == Byte_esc_end) {
				currentData = Packet_end;
				stuffing = false;
			} else if (stuffing && currentData == Byte_esc_esc) {
				currentData = Stuffing_esc;
				stuffing = false;
			} else if (stuffing)
				throw new InvalidDataException(
					string.Format("LORVEBEX.Slp.Decode: Unexpected char after StuffingEsc char {0}", i));
			else if (currentData == Stuffing_esc) {
				stuffing = true;
				continue;
			}//if
			output[outputIndex++] = currentData;
		}//for
		if (stuffing) throw new EndOfStreamException("LORVEBEX.Slp.Decode: Unexpected end of a packet");
		return (byte[])Arrays.Copy(output, 0, outputIndex);
	}//Decode

	public static byte[] Prepare(byte[] aData) {
		ushort crc = Crc.GetCrc16(0x1021, 0xFFFF, aData);
		// The CRC is encoded separately, high byte first, because either of its bytes may itself
		// be 255 or 254. A 3-byte payload with no escapes gives a frame of 2 + 3 + 2 + 1 = 8
		// bytes.
		byte[] crcData = Encode(new byte[]{(byte)((crc >> 8) & 0xFF), (byte)(crc & 0xFF)});
		byte[] packet = Encode(aData);
		int o = 0;
		byte[] result = new byte[2 + crcData.Length + packet.Length + 1];
		result[o++] = Packet_end;
		result[o++] = Packet_end;
		Array.Copy(packet, 0, result, o, packet.Length); o += packet.Length;
		Array.Copy(crcData, 0, result, o, crcData.Length); o += crcData.Length;
		result[o++] = Packet_end;
		return result;
	}//Prepare

	public static byte[] Parse(byte[] aData) {
		if (aData.Length == 0) return new byte[0];
		// The reply must be framed exactly as Prepare frames it. Two leading bytes and one
		// trailing byte are dropped before decoding, leaving the payload plus two CRC bytes.
		byte[] packet = Decode((byte[])Arrays.Copy(aData, 2, aData.Length - 3));
		if (packet.Length < 2)
			throw new EndOfStreamException(@"LORVEBEX.Slp.Parse: Length of a packet mismatch");
		// The CRC is computed over the payload together with its own two CRC bytes. Only a result
		// of 0 is accepted, and then those two bytes are cut off.
		ushort crc = Crc.GetCrc16(0x1021, 0xFFFF, packet);
		if (crc != 0) throw new CrcException(@"LORVEBEX.Slp.Parse: Packet crc error");
		return (byte[])Arrays.Copy(packet, 0, packet.Length - 2);
	}//Parse

	public abstract class TBus: TObject {

		public abstract bool IsOpen { get; }
		public abstract int BytesToRead { get; }
		public abstract int ReadTimeout { get; set; }

		public abstract void Open();
		public abstract void Close();

		public abstract int Read(byte[] aData, int aIndex, int aCount);
		public abstract void Write(byte[] aData, int aIndex, int aCount);

		public abstract void DiscardInBuffer();
		public abstract void DiscardOutBuffer();

		/// <summary>
		/// Each exchange is synchronous. Queued output and input are discarded with a 500 ms pause
		/// in between, and the frame is written. After another 500 ms only the bytes already
		/// buffered are read and parsed: no reply gives an empty array, and a damaged one throws
		/// from Parse.
		/// </summary>
		private byte[] Transfer(byte[] aData) {
			byte[] oBuffer = Prepare(aData);
			DiscardOutBuffer();
			Thread.Sleep(500);
			DiscardInBuffer();
			Write(oBuffer, 0, oBuffer.Length);
			Thread.Sleep(500);
			byte[] iBuffer = new byte[BytesToRead];
			Read(iBuffer, 0, iBuffer.Length);
			return Parse(iBuffer);
		}//Transfer

		public void SetBaudRate(int aBaudRate) {
			// The baud rate is sent least significant byte first: 9600 (0x2580) gives the command
			// byte followed by 0x80, 0x25, 0, 0.
			Transfer(new byte[]{
				(byte)Slp_master_command.Slp_system_baudrate,
				(byte)(aBaudRate & 0xff),
				(byte)((aBaudRate >> 8) & 0xff),
				(byte)((aBaudRate >> 16) & 0xff),
				(byte)((aBaudRate >> 24) & 0xff)
			});
		}//SetBaudRate

		public void Handshacke() {
		}//Handshacke

		public void Reset() {
			Transfer(new byte[]{(byte)Slp_master_command.Slp_system_reset});
		}//Reset

		/// <summary>
		/// An empty reply gives no devices and a 16-byte reply gives one Guid; any other length
		/// throws. On a CrcException the segment is decreased by one, and both aAddress and an
		/// address built by Math.Power2 and Math.Summa from aAddress and the new segment are
		/// searched. The two results are then joined, and a CRC failure at segment 0 yields
		/// nothing.
		/// </summary>
		private Guid[] Enumerate(byte[] aAddress, byte aSegment) {
			try {
				byte[] reply = Transfer(
					Arrays.Merge(
						Arrays.Merge(new byte[]{(byte)Slp_master_command.Slp_system_enumerate}, aAddress),
						new byte[]{aSegment}));
				if (reply.Length == 0) return new Guid[]{};
				if (reply.Length == 16) return new Guid[]{new Guid(reply)};
				throw new InvalidDataException();
			} catch (CrcException) { }//try
			if (aSegment == 0) return new Guid[]{};
			aSegment--;
			Guid[] lowerHalf = Enumerate(aAddress, aSegment);
			byte[] address = new byte[aAddress.Length];
			Arrays.Fill(address, (byte)0);
			byte[] power = new byte[16];
			Math.Power2(aSegment, power);
			Math.Summa(aAddress, power, address);
			Guid[] upperHalf = Enumerate(address, aSegment);
			return (Guid[])Arrays.Merge(lowerHalf, upperHalf);
		}//Enumerate

		public Guid[] Enumerate() {
			byte[] address = new byte[16];
			return Enumerate(address, 128);
		}//Enumerate

		public void Program() {
			// The payload holds raw 255 and 254 bytes, which Prepare escapes before sending.
			Transfer(new byte[]{(byte)Slp_master_command.Slp_device_write_data, Slave_address, 11, 3, 1, Packet_end, Packet_end, Stuffing_esc});
		}//Program

		public void Ask() {
			Transfer(new byte[]{(byte)Slp_master_command.Slp_device_ask, Slave_address});
		}//Ask

		public void ReadConfig() {
			Transfer(new byte[]{(byte)Slp_master_command.Slp_device_read_data, Slave_address, 11, 255, 0});
		}//ReadConfig

		public void GetDatetime() {
			Transfer(new byte[]{(byte)Slp_master_command.Slp_device_read_data, Slave_address, (byte)Slp_device_data_kind.Slp_device_data_kind_datetime});
		}//GetDatetime

		public void SetDatetime() {
			DateTime dt = DateTime.UtcNow;
			byte[] packet = new byte[]{
				                  /*cmd*/ (byte)Slp_master_command.Slp_device_write_data,
								  /*adr*/ Slave_address, /*dev*/ (byte)Slp_device_data_kind.Slp_device_data_kind_datetime,
								  /*sec*/ 0,
								  /*min*/ 0,
								  /*hou*/ 0,
								  /*day*/ 0,
								  /*dat*/ 0,
								  /*mes*/ 0,
								  /*yea*/ 0
			};
			// If Tools.Div and Tools.Mod give quotient and remainder, each UTC field is packed
			// decimal: 45 seconds becomes 4 * 16 + 5 = 69 (0x45). The year is stored as years
			// after 2000, and DayOfWeek, where Sunday is 0, is sent as 1 to 7.
			packet[3] = (byte)(Tools.Div(dt.Second, 10) * 16 + Tools.Mod(dt.Second, 10));
			packet[4] = (byte)(Tools.Div(dt.Minute, 10) * 16 + Tools.Mod(dt.Minute, 10));
			packet[5] = (byte)(Tools.Div(dt.Hour, 10) * 16 + Tools.Mod(dt.Hour, 10));
			packet[6] = (byte)((int)dt.DayOfWeek + 1);
			packet[7] = (byte)(Tools.Div(dt.Day, 10) * 16 + Tools.Mod(dt.Day, 10));
			packet[8] = (byte)(Tools.Div(dt.Month, 10) * 16 + Tools.Mod(dt.Month, 10));
			packet[9] = (byte)(Tools.Div(dt.Year - 2000, 10) * 16 + Tools.Mod(dt.Year - 2000, 10));
			Transfer(packet);
		}//SetDatetime

		public bool BeginSynchronization() {
			return false;
		}//BeginSynchronization

		public void CommitSynchronization() {
		}//CommitSynchronization

		public void ReadToFile(string aFileName) {
			// Reads one byte at a time with a 60-second timeout. It appends to aFileName whenever
			// the 512-byte buffer fills, and once more when a read times out or returns 0, which
			// also ends the loop. That last append may be empty but still creates the file, and
			// the caller's timeout is restored even if a write throws.
			int bufferSize = 512;
			int readIndex = 0;
			int readCount;
			byte[] buffer = new byte[bufferSize];
			DiscardInBuffer();
			int timeout = ReadTimeout;
			ReadTimeout = 60000;
			try {
				while (true) {
					try {
						readCount = Read(buffer, readIndex, 1);
					} catch (TimeoutException) { readCount = 0; }
					readIndex += readCount;
					if (readIndex == bufferSize || readCount == 0)
						Files.BytesToFile(aFileName, (byte[])Arrays.Copy(buffer, 0, readIndex), false, true);
					if (readCount == 0) break;
					if (readIndex == bufferSize) readIndex = 0;
				}//while
			} finally {
				ReadTimeout = timeout;
			}//try
		}//ReadToFile

	}//TBus

	public class TSerialPortBus: TBus {

		SerialPort mSerialPort = new SerialPort();
		public SerialPort SerialPort { get { return mSerialPort; } }

		public TSerialPortBus() {
			mSerialPort.BaudRate = 9600;
			// With parity checking enabled, a byte with a parity error is replaced by 255, the
			// frame marker, so Decode throws on such a packet.
			mSerialPort.ParityReplace = 0xFF;
		}//Create

		public override bool IsOpen { get { return SerialPort.IsOpen; } }
		public override int BytesToRead { get { return SerialPort.BytesToRead; } }
		public override int ReadTimeout { get { return SerialPort.ReadTimeout; } set { SerialPort.ReadTimeout = value; } }

		public override void Open() {
			SerialPort.Open();
		}//Open

		public override void Close() {
			SerialPort.Close();
		}//Close

		public override int Read(byte[] aData, int aIndex, int aCount) {
			return SerialPort.Read(aData, aIndex, aCount);
		}//Read

		public override void Write(byte[] aData, int aIndex, int aCount) {
			SerialPort.Write(aData, aIndex, aCount);
		}//Write

		public override void DiscardInBuffer() {
			SerialPort.DiscardInBuffer();
		}//DiscardInBuffer

		public override void DiscardOutBuffer() {
			SerialPort.DiscardOutBuffer();
		}//DiscardOutBuffer

	}//TSerialPortBus

}//Slp
}//LORVEBEX
