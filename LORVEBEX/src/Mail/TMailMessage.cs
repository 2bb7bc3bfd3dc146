/*
 * Holds the sender, recipient, subject and body as [Stored] string properties, each starting
 * empty. GetMailMessage builds a System.Net.Mail.MailMessage from them on demand.
 */
using System.Net.Mail;
using LORVEBEX.Classes;


namespace LORVEBEX.Mail
{
	public class TMailMessage
	{
		private string mFromAddress = string.Empty;
		private string mToAddress   = string.Empty;
		private string mSubject     = string.Empty;
		private string mBody        = string.Empty;

		[Stored]
		public string FromAddress
		{
			get
			{
			    return mFromAddress;
			}
			set
			{
			    mFromAddress = value;
			}
		}

		[Stored]
		public string ToAddress
		{
			get
			{
			    return mToAddress;
			}
			set
			{
			    mToAddress = value;
			}
		}

		[Stored]
		public string Subject
		{
			get
			{
			    return mSubject;
			}
			set
			{
			    mSubject = value;
			}
		}

		[Stored]
		public string Body
		{
			get
			{
			    return mBody;
			}
			set
			{
			    mBody = value;
			}
		}
		
		public MailMessage GetMailMessage()
		{
		    MailMessage Result = new MailMessage();
		    // MailAddress and To.Add parse the addresses here, so the empty defaults make this
		    // call throw until FromAddress and ToAddress are set.
		    Result.From = new MailAddress(FromAddress);
		    Result.To.Add(ToAddress);
		    Result.Subject = Subject;
		    Result.Body = Body;
		    return Result;
		}
	}
}
