/*
 * Builds address and URL strings from an optional scheme, host and port. The enum overload of
 * GetFullUrl maps to a scheme string, and the string overload wraps GetAddress.
 */
namespace LORVEBEX.Net
{
	using System;
	using System.Runtime.Remoting.Channels;

	public static class Tools
	{
		/// <summary>
		/// Takes host and port when both are set, for example ("localhost", 8080) gives
		/// "localhost:8080". Otherwise it takes whichever one is set, and throws when the host is
		/// empty and the port is 0.
		/// </summary>
		public static string GetAddress(string aHost, UInt16 aPort)
		{
			if (!string.IsNullOrEmpty(aHost) && aPort != 0)
				return string.Format("{0}:{1}", aHost, aPort);
			if (!string.IsNullOrEmpty(aHost))
				return aHost;
			if (aPort != 0)
				return aPort.ToString();
			throw new InvalidOperationException("InvalidOperationException: LORVEBEX.Net.Tools.GetAddress");
		}

		public static string GetFullUrl(string aProtocol, string aHost, UInt16 aPort)
		{
			if (string.IsNullOrEmpty(aProtocol))
				return GetAddress(aHost, aPort);
			return string.Format("{0}://{1}", aProtocol, GetAddress(aHost, aPort));
		}

		public static string GetFullUrl(EProtocol aProtocol, string aHost, UInt16 aPort)
		{
			if (aProtocol == EProtocol.Ipc)
				return GetFullUrl("ipc", aHost, aPort);
			if (aProtocol == EProtocol.Tcp)
				return GetFullUrl("tcp", aHost, aPort);
			if (aProtocol == EProtocol.Http)
				return GetFullUrl("http", aHost, aPort);
			// Any EProtocol value other than Ipc, Tcp or Http throws here.
			throw new NotImplementedException("NotImplementedException: LORVEBEX.Net.Tools.GetFullUrl (" + aProtocol + ")");
		}
	}
}
