/*
 * A loopback server accepts one client, reads one line, answers with that line after "ECHO " plus
 * a "BYE" line, then blocks reading one more byte. The test drives TTcpClient through connect,
 * send, two line reads, a timed-out read and disconnect.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LORVEBEX.Internet;
using Xunit;

namespace LORVEBEX.Tests
{
	public class TcpClientTests
	{
		[Fact]
		public void ConnectsSendsReceivesUpToTheAwaitedTextAndDisconnects()
		{
			// Port 0 lets the system pick a free port, which is read back from LocalEndpoint when
			// the client is configured.
			var lListener = new TcpListener(IPAddress.Loopback, 0);
			lListener.Start();
			var lServer = Task.Run(() =>
			{
				using (var lSocket = lListener.AcceptTcpClient())
				{
					var lStream = lSocket.GetStream();
					byte[] lReply = Encoding.ASCII.GetBytes("ECHO " + new StreamReader(lStream, Encoding.ASCII).ReadLine() + "\r\nBYE\r\n");
					lStream.Write(lReply, 0, lReply.Length);
					// ReadByte returns -1 once the client closes the connection, which the final
					// assertion checks.
					return lStream.ReadByte();
				}
			});

			var lClient = new TTcpClient();
			lClient.Address.Host = "127.0.0.1";
			lClient.Address.Port = (ushort)((IPEndPoint)lListener.LocalEndpoint).Port;
			Assert.True(lClient.Connect());
			lClient.SendAnsi("PING\n");
			Assert.Equal("ECHO PING", lClient.ReceiveAnsi("\r\n", 5000));
			Assert.Equal("BYE", lClient.ReceiveAnsi("\r\n", 5000));
			// With nothing more sent, a short wait gives null instead of blocking.
			Assert.Null(lClient.ReceiveAnsi("\r\n", 50));
			lClient.Disconnect();
			Assert.False(lClient.Connected);
			Assert.True(lServer.Wait(5000));
			Assert.Equal(-1, lServer.Result);
			lListener.Stop();
		}
	}
}
