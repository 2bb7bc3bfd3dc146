/*
 * Sending a message writes a file instead of using the network. Send serializes the message's
 * stored properties with Filer.WriteProperties and saves the text as a new file named with a fresh
 * GUID and the .icq extension.
 */
namespace LORVEBEX.Icq {

using System;
using LORVEBEX;

public class TIcqMessage {
	string mToAddress = String.Empty;
	[Stored]
	public string ToAddress {
		get { return mToAddress; }
		set { mToAddress = value; }
	}//Method
	string mMessage = String.Empty;
	[Stored]
	public string Message {
		get { return mMessage; }
		set { mMessage = value; }
	}//Method
}//TIcqMessage

public class TIcqClient {

	EIcqDeliveryMethod mDeliveryMethod;
	[Stored]
	public EIcqDeliveryMethod DeliveryMethod {
		get { return mDeliveryMethod; }
		set { mDeliveryMethod = value; }
	}//Method
	string mPickupLocation = String.Empty;
	[Stored]
	public string PickupLocation {
		get { return mPickupLocation; }
		set { mPickupLocation = value; }
	}//Method
	bool mSendSync;
	[Stored]
	public bool SendSync {
		get { return mSendSync; }
		set { mSendSync = value; }
	}//Method

	private string GetNewMessageFileName() {
		// Without a PickupLocation the file goes to Global.ProjectDocumentsDirectoryName, which is
		// joined directly to the GUID, so that name must already end with a separator.
		if (String.IsNullOrEmpty(PickupLocation))
			return Global.ProjectDocumentsDirectoryName + Guid.NewGuid() + ".icq";
		return Files.ForceDirectoryName(PickupLocation) + Guid.NewGuid() + ".icq";
	}//GetNewMessageFileName

	public void Send(TIcqMessage aIcqMessage) {
		Files.StrToFile(GetNewMessageFileName(), Filer.WriteProperties(aIcqMessage));
	}//Send

}//TIcqClient
}//LORVEBEX
