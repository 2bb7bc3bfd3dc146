/*
 * Checks that the InternetExplorer helpers navigate, wait, read the ready state and hide the
 * address bar on a plain object that only has the expected member names.
 */
using System.Windows.Forms;
using Xunit;

namespace LORVEBEX.Tests
{
	public class WebBrowserTests
	{
		// Late-bound members as an InternetExplorer.Application object names them; loading goes one
		// state further on each read of readystate.
		public class TBrowserObject
		{
			int mState;
			public string url;
			public bool addressbar { get; set; } = true;
			/// <summary>
			/// After navigate, reads return 1, 2, 3 and then 4 for good, which is
			/// WebBrowserReadyState.Complete.
			/// </summary>
			public object readystate { get { return mState < 4 ? mState++ : mState; } }
			public void navigate(string aURL) { url = aURL; mState = 1; }
		}

		[Fact]
		public void InternetExplorerDrivesABrowserObjectByItsMemberNames()
		{
			var lBrowser = new TBrowserObject();
			InternetExplorer.Navigate(lBrowser, "about:blank");
			InternetExplorer.WaitFor(lBrowser);
			InternetExplorer.WaitForComplete(lBrowser);
			Assert.Equal(WebBrowserReadyState.Complete, InternetExplorer.GetReadyState(lBrowser));
			InternetExplorer.SetAddressBar(lBrowser, false);
			Assert.Equal("about:blank", lBrowser.url);
			Assert.False(lBrowser.addressbar);
		}
	}
}
