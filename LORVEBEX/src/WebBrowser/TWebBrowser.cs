/*
 * A WebBrowser control that can load an HTML string into a blank page and then restyle the page
 * body from its BorderStyle and VertSrcollBarStyle settings. CreateDocument navigates to
 * about:blank and calls Threads.ProcessMessages until the page is ready enough. The string
 * overload then writes the markup and applies the style through DocumentCompleteHandler.
 */
using System.Windows.Forms;


namespace LORVEBEX.WebBrowser
{
	public class TWebBrowser: System.Windows.Forms.WebBrowser
	{
		public enum TSrcollBarStyle
		{
			Auto,
			Show,
			Hide
		};

		BorderStyle mBorderStyle;
		TSrcollBarStyle mVertSrcollBarStyle;


		public BorderStyle BorderStyle
		{
			get
			{
				return mBorderStyle;
			}
			set
			{
				mBorderStyle = value;
			}
		}

		public TSrcollBarStyle VertSrcollBarStyle
		{
			get
			{
				return mVertSrcollBarStyle;
			}
			set
			{
				mVertSrcollBarStyle = value;
			}
		}

		public TWebBrowser()
		{
		}

		public void WaitFor()
		{
			// Relies on the WebBrowserReadyState values rising toward Complete; the loop has no
			// time limit.
			while (ReadyState < WebBrowserReadyState.Interactive)
				Threads.ProcessMessages();
		}

		public void WaitForComplete()
		{
			while (ReadyState < WebBrowserReadyState.Complete)
				Threads.ProcessMessages();
		}

		public void AdviseEvents()
		{
		}

		public void UnAdviseEvents()
		{
		}

		public HtmlDocument CreateDocument()
		{
			Navigate("about:blank");
			WaitFor();
			return this.Document;
		}

		public HtmlDocument CreateDocument(string aHTMLScript)
		{
			HtmlDocument Document = CreateDocument();
			// OpenNew(true) returns a fresh document that replaces the blank page in history, and
			// that returned object receives the markup.
			Document = Document.OpenNew(true);
			Document.Write(aHTMLScript);
			DocumentCompleteHandler();
			return Document;
		}

		public void DocumentCompleteHandler()
		{
			UnAdviseEvents();
			HtmlDocument Document = this.Document;
			if (Document != null)
			{
				HtmlElement Body = Document.Body;
				if (Body != null)
				{
					string LStyle;
					string LBorderStyle = "";
					if (BorderStyle == BorderStyle.None)
						LBorderStyle = "border-style: none";
					string LScrollBar = "";
					if (VertSrcollBarStyle == TSrcollBarStyle.Auto)
						LScrollBar = "overflow: auto";
					else if (VertSrcollBarStyle == TSrcollBarStyle.Show)
						LScrollBar = "";
					else
						LScrollBar = "overflow: hidden";
					// Example: with the zero defaults, None and Auto, a body style of "color: red"
					// becomes "color: red; border-style: none; overflow: auto; ". Show adds
					// nothing, so another BorderStyle combined with Show leaves the style
					// unchanged.
					if ((!string.IsNullOrEmpty(LBorderStyle)) && (!string.IsNullOrEmpty(LScrollBar)))
						LStyle = Body.Style + "; " + LBorderStyle + "; " + LScrollBar + "; ";
					else if ((!string.IsNullOrEmpty(LBorderStyle)) || (!string.IsNullOrEmpty(LScrollBar)))
						LStyle = Body.Style + "; " + LBorderStyle + LScrollBar + "; ";
					else
						LStyle = Body.Style;
					Body.Style = LStyle;
				}
			}
			AdviseEvents();
		}
	}
}
