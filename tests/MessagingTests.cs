/*
 * Exercises the messaging clients. A mail message is turned into a System.Net.Mail message and
 * handed to an SMTP client. SMS and ICQ messages are written as files into a pickup folder, then
 * read back through Filer.ReadProperties to show that their fields survive.
 */
using System;
using System.IO;
using System.Net.Mail;
using Xunit;

namespace LORVEBEX.Tests
{
	public class MessagingTests
	{
		[Fact]
		public void BuildsAMailMessageForTheSmtpPort()
		{
			var lMessage = new Mail.TMailMessage { FromAddress = "john@mail.example", ToAddress = "jane@mail.example", Subject = "Hello", Body = "Text" };
			using (MailMessage lMailMessage = lMessage.GetMailMessage())
			{
				Assert.Equal("john@mail.example", lMailMessage.From.Address);
				Assert.Equal("jane@mail.example", Assert.Single(lMailMessage.To).Address);
				Assert.Equal("Hello", lMailMessage.Subject);
				Assert.Equal("Text", lMailMessage.Body);
				var lClient = new Mail.TSmtpClient { SendSync = true };
				// With no port set, the client is expected to default to the standard SMTP port
				// 25.
				Assert.Equal(25, lClient.Port);
				// Mono refuses UseDefaultCredentials, so sending stops in GetSmtpClient: followed in the code.
				Assert.Throws<NotImplementedException>(() => lClient.Send(lMailMessage));
			}
		}

		[Fact]
		public void DropsSmsAndIcqMessagesIntoThePickupFolder()
		{
			// The test never creates this folder, so the clients must create it on Send, or the
			// file lookups below would fail.
			string lDir = Path.Combine(Path.GetTempPath(), "pickup-" + Guid.NewGuid().ToString("N"));
			new Sms.TSmsClient { PickupLocation = lDir }.Send(new Sms.TSmsMessage { ToAddress = "+100200", Message = "Hi" });
			new Icq.TIcqClient { PickupLocation = lDir }.Send(new Icq.TIcqMessage { ToAddress = "123456", Message = "Hello" });

			var lSms = new Sms.TSmsMessage();
			// Each client is expected to leave exactly one file with its own extension, .sms or
			// .icq. Filer.ReadProperties loads that file's text into an empty message for
			// comparison.
			Filer.ReadProperties(lSms, Files.FileToStr(Assert.Single(Directory.GetFiles(lDir, "*.sms"))));
			var lIcq = new Icq.TIcqMessage();
			Filer.ReadProperties(lIcq, Files.FileToStr(Assert.Single(Directory.GetFiles(lDir, "*.icq"))));
			Assert.Equal(new[] { "+100200", "Hi", "123456", "Hello" }, new[] { lSms.ToAddress, lSms.Message, lIcq.ToAddress, lIcq.Message });
			Directory.Delete(lDir, true);
		}
	}
}
