/*
 * Keeps SMTP settings as [Stored] properties and turns them into a configured SmtpClient through
 * GetSmtpClient. Send uses that client to deliver a MailMessage, either blocking or in the
 * background. The defaults are port 25 and delivery into a pickup directory rather than over the
 * network.
 */
using System.Net.Mail;
using LORVEBEX.Classes;


namespace LORVEBEX.Mail
{
	public class TSmtpClient
	{
		private string mHost = string.Empty;
		private int mPort = 25;
		private bool mSSL;
		private SmtpDeliveryMethod mDeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
		private string mPickupLocation = string.Empty;
		private bool mSendSync;

		[Stored]
		public string Host
		{
			get
			{
			    return mHost;
			}
			set
			{
			    mHost = value;
			}
		}
		
		[Stored]
		public int Port
		{
			get
			{
			    return mPort;
			}
			set
			{
			    mPort = value;
			}
		}

		[Stored]
		public bool SSL
		{
			get
			{
			    return mSSL;
			}
			set
			{
			    mSSL = value;
			}
		}

		[Stored]
		public SmtpDeliveryMethod DeliveryMethod
		{
			get
			{
			    return mDeliveryMethod;
			}
			set
			{
			    mDeliveryMethod = value;
			}
		}

		[Stored]
		public string PickupLocation
		{
			get
			{
			    return mPickupLocation;
			}
			set
			{
			    mPickupLocation = value;
			}
		}

		[Stored]
		public bool SendSync
		{
			get
			{
			    return mSendSync;
			}
			set
			{
			    mSendSync = value;
			}
		}

		public SmtpClient GetSmtpClient()
		{
		    SmtpClient Result = new SmtpClient();
		    Result.Host = string.IsNullOrEmpty(Host) ? "localhost" : Host;
		    Result.Port = Port;
		    // SSL only takes effect for Network delivery; with pickup-directory delivery EnableSsl
		    // stays false even when SSL is true.
		    Result.EnableSsl = (DeliveryMethod == SmtpDeliveryMethod.Network) && SSL;
		    Result.DeliveryMethod = DeliveryMethod;
		    Result.PickupDirectoryLocation = PickupLocation;
		    Result.UseDefaultCredentials = true;
		    return Result;
		}

		public void Send(MailMessage aMailMessage)
		{
			// The synchronous branch disposes its client after Send returns; otherwise a fresh
			// client is created for each call and sent asynchronously with a null user token.
			if (SendSync)
				using (SmtpClient lSmtpClient = GetSmtpClient())
					lSmtpClient.Send(aMailMessage);
			else
				GetSmtpClient().SendAsync(aMailMessage, null);
		}
	}
}
