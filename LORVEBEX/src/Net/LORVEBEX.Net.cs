namespace LORVEBEX.Net
{
    using System.Collections;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Remoting.Channels.Http;
    using System.Runtime.Remoting.Lifetime;
    using SCH = System.Runtime.Remoting.Channels;
    using System;
    using LORVEBEX;
    using LORVEBEX.Parser;

    /// <summary>
    /// Provides direct access to the underlying Channel, allowing to invoke
    /// the Channel's Methods/Properties directly.
    /// </summary>
    public class TServerChannel : MarshalByRefObject, IServerChannel
    {
        private IChannel mChannel;
        /// <summary>
        /// A synchronized wrapper, so that Login calls arriving at the same time can add entries
        /// without corrupting the table.
        /// </summary>
        protected Hashtable mClientChannels = Hashtable.Synchronized(new Hashtable());

        /// <summary>
        /// Creates a new instance of the TServerChannel class.
        /// </summary>
        public TServerChannel()
        {

        }


        /// <summary>
        /// Provides a lease for an eternal live.
        /// </summary>
        /// <returns>The lease object.</returns>
        public override object InitializeLifetimeService()
        {
            return Remoting.InitializeLifetimeService(
                (ILease) base.InitializeLifetimeService());
        }


        /// <summary>
        /// Starts up the registered channel for this instance with a specified protocol.
        /// <para>
        ///  To protect the Server from network attack, utilize the ensureSecurity flag, since
        ///  it is determined that Tcp and Http has this issue.
        ///  See: <see cref="http://support.microsoft.com/kb/821560/EN-US/">MSKB-821560</see>.
        /// </para>
        /// </summary>
        /// <param name="aProtocol">A transport protocol of the server side.</param>
        /// <param name="aHost">The host name, used by the Ipc channel.</param>
        /// <param name="aPort">The port number.</param>
        /// <param name="aEnsureSecurity">A flag that causes the server to reject network connections
        /// that do not implement a sufficient security practices (i.e Microsoft Security Bulletin MS05-032).</param>
        public void StartupServer(
            EProtocol aProtocol, string aHost, ushort aPort, bool aEnsureSecurity)
        {
            IClientChannelSinkProvider vClientProvider;
            IServerChannelSinkProvider vServerProvider;

            // "secure" and "impersonate" apply to all three channel kinds.
            IDictionary vProps = new Hashtable();
            vProps.Add("secure", true);
            vProps.Add("impersonate", true);

            if (aProtocol == EProtocol.Ipc)
            {
                // Only the Ipc channel uses aHost, combined with the port into its portName; Tcp
                // and Http ignore aHost and listen on the port.
                vProps.Add("portName", Tools.GetAddress(aHost, aPort));

                vClientProvider = new BinaryClientFormatterSinkProvider();
                vServerProvider = new BinaryServerFormatterSinkProvider();
                ((BinaryServerFormatterSinkProvider)vServerProvider).TypeFilterLevel = TypeFilterLevel.Full;

                this.mChannel = new IpcChannel(vProps, vClientProvider, vServerProvider);
            }
            else
            if (aProtocol == EProtocol.Tcp)
            {
                // The port is added as a boxed ushort.
                vProps.Add("port", aPort);

                vClientProvider = new BinaryClientFormatterSinkProvider();
                vServerProvider = new BinaryServerFormatterSinkProvider();
                ((BinaryServerFormatterSinkProvider)vServerProvider).TypeFilterLevel = TypeFilterLevel.Full;

                // Tcp and Ipc use the binary formatter, while Http below uses SOAP; a client must
                // use the matching formatter.
                this.mChannel = new TcpChannel(vProps, vClientProvider, vServerProvider);
            }
            else
            if (aProtocol == EProtocol.Http)
            {
                vProps.Add("port", aPort);

                vClientProvider = new SoapClientFormatterSinkProvider();
                vServerProvider = new SoapServerFormatterSinkProvider();
                ((SoapServerFormatterSinkProvider)vServerProvider).TypeFilterLevel = TypeFilterLevel.Full;

                // mChannel is set only for Ipc, Tcp and Http; any other protocol value leaves it
                // as it was before.
                this.mChannel = new HttpChannel(vProps, vClientProvider, vServerProvider);
            }


            // Do the job...
            ChannelServices.RegisterChannel(mChannel, aEnsureSecurity);
            // This object is published under the URI "IServerChannel", the interface's type name,
            // so clients must ask for exactly that name.
            RemotingServices.Marshal(this, typeof(IServerChannel).Name);
        }
        

        /// <summary>
        /// Notifies the server that a connection have been occourred.
        /// </summary>
        /// <param name="aID">Channel unique identifier.</param>
        /// <param name="aClientChannel">The reference to the client channel.</param>
        protected virtual void AddConnection(Guid aID, IClientChannel aClientChannel)
        {
            // Hashtable.Add throws ArgumentException for an ID that is already present.
            this.mClientChannels.Add(aID, aClientChannel);
        }

      
        #region IServerChannel Members

        /// <summary>
        /// Notifies the server channel that a connection has been occourred.
        /// </summary>
        /// <param name="aUsername">A user name.</param>
        /// <param name="aPassword">A password.</param>
        /// <returns>A reference to the new client channel or a null pointer.</returns>
        public virtual IClientChannel Login(
            string aUsername,
            byte[] aPassword)
        {
            // This version creates and stores a new channel on every call, with the server as its
            // Owner.
            TClientChannel vClientChannel = new TClientChannel();

            vClientChannel.Username = aUsername;
            vClientChannel.Owner = this;

            this.AddConnection(vClientChannel.ID, vClientChannel);
            return vClientChannel;
        }


        /// <summary>
        /// Notifies the server channel that a connection has been closed.
        /// </summary>
        /// <param name="aClientChannel">The reference to the client channel.</param>
        public virtual void Logout(IClientChannel aClientChannel)
        {
            
        }


        /// <summary>
        /// Notifies the server that the password of a connection is to be changed.
        /// </summary>
        /// <param name="aClientChannel">The reference to the client channel.</param>
        /// <param name="aOldPassword">The old password.</param>
        /// <param name="aNewPassword">The new password.</param>
        public virtual void ChangePassword(
            IClientChannel aClientChannel,
            byte[] aOldPassword,
            byte[] aNewPassword)
        {
            
        }


        /// <summary>
        /// Notifies the server channel that a channel is alive.
        /// </summary>
        public void UpdateLifeTime() { }


        /// <summary>
        /// Returns an array of objects that are services to the Client Channel.
        /// </summary>
        /// <param name="aClientChannel">The reference to the client channel.</param>
        /// <param name="aServiceID">The unique service identifier.</param>
        /// <returns>An array of service objects.</returns>
        public virtual object[] GetServices(IClientChannel aClientChannel, Guid aServiceID)
        {
            // Returns an empty array, never null, so callers can iterate without a null check.
            return new object[0];
        }


        /// <summary>
        /// Creates a service object of the given class name for the Client Channel.
        /// </summary>
        /// <param name="aClientChannel">The reference to the client channel.</param>
        /// <param name="aTypeName">A class name of the service.</param>
        /// <returns>An service object.</returns>
        public virtual object CreateObject(IClientChannel aClientChannel, string aTypeName)
        {
            return null;
        }

        #endregion
    }
}
