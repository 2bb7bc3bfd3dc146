/*
 * Queues text messages as files: Send serializes a message with Filer.WriteProperties and writes
 * the text to a new file with the .sms extension. The file goes to PickupLocation when that is
 * set, and otherwise to the project documents directory.
 */
using System;

using LORVEBEX.Classes;

namespace LORVEBEX.Sms
{
	#region TSmsMessage

	public class TSmsMessage
	{
		string mToAddress = string.Empty;
		string mMessage = string.Empty;

		[Stored]
		public string ToAddress { get { return mToAddress; } set { mToAddress = value; } }
		[Stored]
		public string Message { get { return mMessage; } set { mMessage = value; } }
	}

	#endregion

	#region TSmsClient

	public class TSmsClient
	{
		private ESmsDeliveryMethod mDeliveryMethod;
		private bool mSendSync = false;
		private string mPickupLocation = string.Empty;

		[Stored]
		public ESmsDeliveryMethod DeliveryMethod { get { return mDeliveryMethod; } set { mDeliveryMethod = value; } }
		[Stored]
		public string PickupLocation { get { return mPickupLocation; } set { mPickupLocation = value; } }
		[Stored]
		public bool SendSync { get { return mSendSync; } set { mSendSync = value; } }

		private string GetNewMessageFileName()
		{
			// Each call draws a new GUID for the file name, so messages sent one after another get
			// separate files.
			return string.IsNullOrEmpty(PickupLocation)? Global.ProjectDocumentsDirectoryName + Guid.NewGuid().ToString() + ".sms": Files.ForceDirectoryName(PickupLocation) + Guid.NewGuid().ToString() + ".sms";
		}

		public void Send(TSmsMessage aMessage)
		{
			Files.StrToFile(GetNewMessageFileName(), Filer.WriteProperties(aMessage));
		}
	}

	#endregion
}
