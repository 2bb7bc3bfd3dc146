/*
 * Starts a remoting server in a separate AppDomain for each of the TCP, IPC and HTTP protocols and
 * logs a client in from the test's domain. It checks that the client channel reaches the server,
 * that the service call runs in the server's domain, and that cleanup unregisters the client's
 * channel.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using LORVEBEX.Net;
using Xunit;

namespace LORVEBEX.Tests
{
	// The server runs in an AppDomain of its own, as in another process: its channels are its own.
	public class TTestServerChannel : TServerChannel
	{
		public override object[] GetServices(IClientChannel aClientChannel, Guid aServiceID)
		{
			// Returns the caller's username and the name of the domain running this code, so the
			// test can see that the call crossed into the server's domain.
			return new object[] { aClientChannel.Username, AppDomain.CurrentDomain.FriendlyName };
		}
	}

	public class RemotingTests
	{
		internal static ushort FreePort()
		{
			// Port 0 lets the system choose a free port. The listener is stopped at once so the
			// server can bind that port.
			var lListener = new TcpListener(IPAddress.Loopback, 0);
			lListener.Start();
			ushort lPort = (ushort)((IPEndPoint)lListener.LocalEndpoint).Port;
			lListener.Stop();
			return lPort;
		}

		[Fact]
		public void AClientLogsInToAServerOverTcpIpcAndHttp()
		{
			foreach (EProtocol lProtocol in new[] { EProtocol.Tcp, EProtocol.Ipc, EProtocol.Http })
			{
				AppDomain lDomain = AppDomain.CreateDomain("server-" + lProtocol, null, AppDomain.CurrentDomain.SetupInformation);
				try
				{
					var lServer = (TTestServerChannel)lDomain.CreateInstanceAndUnwrap(typeof(TTestServerChannel).Assembly.FullName, typeof(TTestServerChannel).FullName);
					ushort lPort = FreePort();
					lServer.StartupServer(lProtocol, "127.0.0.1", lPort, false);

					int lChannels = ChannelServices.RegisteredChannels.Length;
					var lManager = new TClientManager(null);
					lManager.StartupClient("alice", new byte[] { 1, 2 }, "127.0.0.1", lPort, lProtocol, false);
					// Logging in registers exactly one channel in this domain, and CleanupClient
					// removes it again.
					Assert.Equal(lChannels + 1, ChannelServices.RegisteredChannels.Length);
					Assert.NotNull(Global.ServerChannel);
					Assert.Equal("alice", Global.ClientChannel.Username);
					Assert.Equal(new object[] { "alice", lDomain.FriendlyName }, Global.ClientChannel.GetServices(Guid.Empty));
					lManager.CleanupClient();
					Assert.Equal(lChannels, ChannelServices.RegisteredChannels.Length);
				}
				finally
				{
					// The globals are reset and the domain is unloaded so that the next protocol
					// starts without this run's server or client.
					Global.ServerChannel = null;
					Global.ClientChannel = null;
					AppDomain.Unload(lDomain);
				}
			}
		}
	}
}
