/*
 * Each dialog is shown inside a modal reader. The reader records the form's caption and the text
 * of every control, then closes the form, so the assertions run on that list of strings.
 */
using System.Collections.Generic;
using Xunit;

namespace LORVEBEX.Tests
{
	public class MessageDialogTests
	{
		static List<string> Show(System.Action aShow)
		{
			var lTexts = new List<string>();
			// The reader's timer is started before aShow blocks in the dialog's modal loop, so its
			// ticks can find and close the form.
			using (Modal.ReadAndClose<MessageDialog>(lTexts))
				aShow();
			return lTexts;
		}

		[Fact]
		public void ShowsInformationWarningsAndErrorsWithTheirMessage()
		{
			List<string> lTexts = Show(() => MessageDialog.ShowInfo("Saved"));
			Assert.EndsWith("Information message", lTexts[0]);
			Assert.Contains("Saved", lTexts);
			// When no detail text is given, the Detail button is expected to be disabled, which
			// the reader marks with " (disabled)".
			Assert.Contains("Detail >> (disabled)", lTexts);

			lTexts = Show(() => MessageDialog.ShowWarning("Disk nearly full", "10 MB free"));
			Assert.EndsWith("Warning", lTexts[0]);
			Assert.Contains("Disk nearly full", lTexts);
			Assert.Contains("10 MB free", lTexts);
			Assert.Contains("Detail >>", lTexts);

			Assert.EndsWith("An error has occured", Show(() => MessageDialog.ShowError("Failed"))[0]);
		}
	}
}
