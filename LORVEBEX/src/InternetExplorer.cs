/*
 * Drives an Internet Explorer instance through late-bound COM, reading and setting properties and
 * calling methods by name through TypInfo. CreateDocument starts an instance, loads about:blank
 * and processes messages until the page is interactive. It then writes the HTML into the document
 * and shows the window with the toolbar on and the address bar off, returning the document object.
 */
namespace LORVEBEX {

using System;
using System.Reflection;
using System.Windows.Forms;
using LORVEBEX.Windows;

public static class InternetExplorer {

	public static IntPtr GetHandle(object aIE) {
		return new IntPtr((int)TypInfo.GetProperty(aIE, "hwnd"));
	}//GetHandle

	public static void Navigate(object aIE, string aURL) {
		TypInfo.InvokeMethod(aIE, "navigate", aURL);
	}//Navigate

	public static WebBrowserReadyState GetReadyState(object aIE) {
		return (WebBrowserReadyState)TypInfo.GetProperty(aIE, "readystate");
	}//GetReadyState

	public static void WaitFor(object aIE) {
		// The comparison relies on WebBrowserReadyState values rising with loading progress. There
		// is no timeout, so the call returns only once the state reaches Interactive.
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
		Type vIEType = Type.GetTypeFromProgID("InternetExplorer.Application");
		object vIE = Activator.CreateInstance(vIEType);
		Navigate(vIE, "about:blank");
		// Only Interactive is awaited, not Complete, before the document is fetched and written
		// to.
		WaitFor(vIE);
		object vDocument = TypInfo.GetProperty(vIE, "document");
		TypInfo.InvokeMethod(vDocument, "write", aHTMLScript);
		TypInfo.InvokeMethod(vDocument, "close", null);
		SetAddressBar(vIE, false);
		SetToolbar(vIE, true);
		Show(vIE);
		return vDocument;
	}//CreateDocument

}//InternetExplorer
}//LORVEBEX
