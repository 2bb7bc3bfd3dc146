namespace LORVEBEX {

using System;
using System.Reflection;
using System.Windows.Forms;
using LORVEBEX.Windows;

/// <summary>
/// Late-bound control of an InternetExplorer.Application COM object through property and method
/// names.
/// </summary>
public static class InternetExplorer {

	public static IntPtr GetHandle(object aIE) {
		// The window handle comes back as an int, so it is widened into an IntPtr.
		return new IntPtr((int)TypInfo.GetProperty(aIE, "hwnd"));
	}//GetHandle

	public static void Navigate(object aIE, string aURL) {
		TypInfo.InvokeMethod(aIE, "navigate", aURL);
	}//Navigate

	public static WebBrowserReadyState GetReadyState(object aIE) {
		return (WebBrowserReadyState)TypInfo.GetProperty(aIE, "readystate");
	}//GetReadyState

	public static void WaitFor(object aIE) {
		// Busy-waits while pumping messages, so the UI keeps responding; the loop never ends if
		// the state never advances.
		while (GetReadyState(aIE) < WebBrowserReadyState.Interactive) {
			LORVEBEX.Threads.ProcessMessages();
		}//while
	}//WaitFor

	public static void WaitForComplete(object aIE) {
		while (GetReadyState(aIE) < WebBrowserReadyState.Complete) {
			LORVEBEX.Threads.ProcessMessages();
		}//while
	}//WaitForComplete

	public static void SetAddressBar(object aIE, bool aVisible) {
		TypInfo.SetProperty(aIE, "addressbar", aVisible);
	}//SetAddressBar

	public static void SetToolbar(object aIE, bool aVisible) {
		TypInfo.SetProperty(aIE, "toolbar", aVisible);
	}//SetToolbar

	public static void Show(object aIE) {
		TypInfo.SetProperty(aIE, "visible", true);
		User32.SetForegroundWindow(GetHandle(aIE));
	}//Show

	public static object CreateDocument(string aHTMLScript) {
		Type type = Type.GetTypeFromProgID("InternetExplorer.Application");
		object result = Activator.CreateInstance(type);
		Navigate(result, "about:blank");
		// Only Interactive is awaited: about:blank is far enough along by then for its document to
		// accept write.
		WaitFor(result);
		object doc = TypInfo.GetProperty(result, "document");
		TypInfo.InvokeMethod(doc, "write", aHTMLScript);
		// close ends the document stream so the written markup is rendered.
		TypInfo.InvokeMethod(doc, "close", null);
		SetAddressBar(result, false);
		SetToolbar(result, true);
		Show(result);
		// Returns the document rather than the browser object, so callers work on the page
		// content.
		return doc;
	}//CreateDocument

}//InternetExplorer
}//LORVEBEX
