/*
 * Connects the client to a remote server through .NET Remoting. Login gets credentials from a
 * login form and calls the IClientManager StartupClient. That method registers a client channel
 * for the chosen protocol, obtains a proxy to the server's IServerChannel, logs in and stores both
 * channels in Global. The channel is kept in a field shared with CleanupClient, which unregisters
 * it after a failed login.
 */
using System;
using System.Collections;
using System.Security.Principal;
using System.Windows.Forms;

using System.Runtime.Serialization.Formatters;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata;
using System.Runtime.Remoting.Services;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting;

namespace LORVEBEX.Net
{
	public class TClientManager: Actions.TActionManager, IClientManager
	{
		#region Fields...
		private IChannel mChannel;
		private Type mLoginFormType;
		private ILogin mLoginForm;
		#endregion

		#region Properties...
		/// <summary>
		/// Created on first access from the type passed to the constructor, then reused for every
		/// later attempt.
		/// </summary>
		private ILogin LoginForm
		{
			get
			{
				if (mLoginForm == null)
				{
					mLoginForm = Reflection.CreateClass(mLoginFormType) as ILogin;
				}
				return mLoginForm;
			}
		}
		#endregion

		public TClientManager(Type aLoginFormType)
		: base()
		{
			mLoginFormType = aLoginFormType;
		}

		#region Public Funktions...

		public bool Login()
		{
			// At most three attempts are made. A false from the form ends the loop at once, while
			// a startup exception is shown and the form is offered again.
			for (int vItteration = 0; vItteration < 3; vItteration++)
			{
				// Authenticate Bundels Username and Password with Server instance
				if (!LoginForm.Login()) return false;

				// Startup Client
				try
				{
					StartupClient(LoginForm.Username, LoginForm.Password, LoginForm.Host, LoginForm.Port, LoginForm.Protocol, true);
					return true;
				}
				catch (Exception vExp)
				{
					LORVEBEX.Tools.ShowErrorDialog(vExp);
				}
			}
			return false;
		}

		public void StartupClient(string aHost, ushort aPort, EProtocol aProtocol, bool aEnsureSecurity, out IServerChannel aServerChannel)
		{
			// IPC gets unique pipe and channel names from new Guids, and TCP and HTTP get port 0
			// so the system picks a free port. IPC and TCP use the binary formatter, HTTP the SOAP
			// formatter.
			IDictionary vProps = new Hashtable();
			vProps.Add("secure", true);
			vProps.Add("tokenImpersonationLevel", "Impersonation");
			vProps.Add("connectionTimeout", 30000);

			if (aProtocol == EProtocol.Ipc)
			{
				vProps.Add("portName", Guid.NewGuid().ToString());
				vProps.Add("name", Guid.NewGuid().ToString());
				BinaryServerFormatterSinkProvider vBinaryServerFormatter = new BinaryServerFormatterSinkProvider();
				vBinaryServerFormatter.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
				mChannel = new IpcChannel(vProps, null, vBinaryServerFormatter);
			}
			else if (aProtocol == EProtocol.Tcp)
			{
				vProps.Add("port", 0);
				BinaryServerFormatterSinkProvider vBinaryServerFormatter = new BinaryServerFormatterSinkProvider();
				vBinaryServerFormatter.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
				mChannel = new TcpChannel(vProps, null, vBinaryServerFormatter);
			}
			else if (aProtocol == EProtocol.Http)
			{
				vProps.Add("port", 0);
				SoapServerFormatterSinkProvider vSoapServerFormatter = new SoapServerFormatterSinkProvider();
				vSoapServerFormatter.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
				mChannel = new HttpChannel(vProps, null, vSoapServerFormatter);
			};

			ChannelServices.RegisterChannel(mChannel, aEnsureSecurity);

			// GetObject only builds a proxy for the protocol, host and port URL plus
			// '/IServerChannel'. Nothing reaches the server until a method such as Login is
			// called.
			aServerChannel = (IServerChannel)Activator.GetObject(typeof(IServerChannel), Tools.GetFullUrl(aProtocol, aHost, aPort) + "/" + typeof
			(IServerChannel).Name);
		}

		public void CleanupClient()
		{
			ChannelServices.UnregisterChannel(mChannel);
			mChannel = null;
		}

		#endregion

		#region IClientManager Members

		public void StartupClient(string aUsername, byte[] aPassword, string aHost, ushort aPort, EProtocol aProtocol, bool aEnsureSecurity)
		{
			IServerChannel vServerChannel;
			StartupClient(aHost, aPort, aProtocol, aEnsureSecurity, out vServerChannel);
			try
			{
				// Global is updated only after Login returns. On failure the channel is
				// unregistered, the error is logged and then rethrown with its stack intact.
				Global.ClientChannel = vServerChannel.Login(aUsername, aPassword);
				Global.ServerChannel = vServerChannel;
			}
			catch (Exception vExp)
			{
				CleanupClient();
				Files.Log(vExp);
				throw;
			}
		}

		#endregion
	}
}
