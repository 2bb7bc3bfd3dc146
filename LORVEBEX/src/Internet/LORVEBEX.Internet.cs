namespace LORVEBEX.Internet
{
    using System.Net.Sockets;
    using System.Text;
    using System.Threading;
    using System;
    using LORVEBEX;

    /// <summary>
    /// Represents the address of the host / computer utilizing a specified port.
    /// </summary>
    public class TAddress : IAssigned
    {
        /// <summary>
        /// Host stays null until it is set or assigned, and Connect passes it on unchanged.
        /// </summary>
        private string mHost;
        private ushort mPort;

        #region Properties
        /// <summary>
        /// Gets or sets the host name or computer name as a single string.
        /// </summary>
        [Stored]
        public string Host
        {
            get { return this.mHost; }
            set { this.mHost = value; }
        }

        /// <summary>
        /// Gets or sets port number.
        /// </summary>
        [Stored]
        public ushort Port
        {
            get { return this.mPort; }
            set { this.mPort = value; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the TAddress class.
        /// </summary>
        public TAddress()
        {
            // Port 0 is the unset value; Connect does not check it.
            this.mPort = 0;
        }

        #region IAssigned Members
        /// <summary>
        /// Copies the properties from aSource object.
        /// </summary>
        /// <param name="aSource">A <see cref="LORVEBEX.Internet.TAddress">TAddress</see> object or null pointer.</param>
        /// <exception cref="System.ArgumentException">The method fails if the aSource doesn't inherit from TAddress.</exception>
        public void Assign(object aSource)
        {
            // "as" gives null both for a null source and for a source of another type, so both
            // cases throw ArgumentException.
            TAddress vAddress = aSource as TAddress;
            if (vAddress == null)
                throw new ArgumentException();

            // Both fields are copied by value into this instance; the source is not referenced
            // afterwards.
            this.mHost = vAddress.Host;
            this.mPort = vAddress.Port;
        }
        #endregion
    }


    /// <summary>
    /// This class is used by applications to obtain parameters for using proxy
    /// servers.
    /// </summary>
    public class TProxy : IAssigned
    {
        #region Attributes
        /// <summary>
        /// Address and Login are created once in the constructor and never replaced; only their
        /// contents change.
        /// </summary>
        private bool mEnabled;
        private TAddress mAddress;
        private Security.TLogin mLogin;
        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets a value indicating whether to use a proxy server for a
        /// request.
        /// </summary>
        [Stored]
        public bool Enabled
        {
            get { return this.mEnabled; }
            set { this.mEnabled = value; }
        }

        /// <summary>
        /// Gets the proxy address.
        /// </summary>
        [Stored]
        public TAddress Address
        {
            get { return this.mAddress; }
        }

        /// <summary>
        /// Gets the login credentials used to authenticate access to a proxy server.
        /// </summary>
        [Stored]
        public Security.TLogin Login
        {
            get { return this.mLogin; }
        }
        #endregion


        /// <summary>
        /// Creates a new instance of the TProxy class.
        /// </summary>
        public TProxy()
        {
            this.mEnabled = false;
            // Allocated here so Address and Login are never null and Assign can copy into them.
            this.mAddress = new TAddress();
            this.mLogin = new Security.TLogin();
        }

        #region IAssigned Members
        /// <summary>
        /// Copies the properties from aSource object.
        /// </summary>
        /// <param name="aSource">A <see cref="LORVEBEX.Internet.TProxy">TProxy</see> object or null pointer.</param>
        /// <exception cref="System.ArgumentException">The method fails if the aSource doesn't inherit from TProxy.</exception>
        public void Assign(object aSource)
        {
            // A null source and a source that is not a TProxy both throw ArgumentException.
            TProxy vProxy = aSource as TProxy;
            if (vProxy == null)
                throw new ArgumentException();

            this.mEnabled = vProxy.Enabled;
            // Copies into the existing objects instead of taking the source's, so references
            // already handed out by Address and Login stay current and are not shared with the
            // source.
            this.mAddress.Assign(vProxy.Address);
            this.mLogin.Assign(vProxy.Login);
        }
        #endregion
    }


    /// <summary>
    /// Identifies a network resource.
    /// </summary>
    public class TUser : IAssigned
    {
        #region Attributes
        private TAddress mAddress;
        private Security.TLogin mLogin;
        #endregion


        #region Properties
        /// <summary>
        /// Gets the user address.
        /// </summary>
        [Stored]
        public TAddress Address
        {
            get { return this.mAddress; }
        }

        /// <summary>
        /// Gets the login credentials used to authenticate access to a resource.
        /// </summary>
        [Stored]
        public Security.TLogin Login
        {
            get { return this.mLogin; }
        }
        #endregion


        /// <summary>
        /// Creates a new instance of the TUser class.
        /// </summary>
        public TUser()
        {
            // Allocated here so Assign can copy into them; the getters never return null.
            this.mAddress = new TAddress();
            this.mLogin = new Security.TLogin();
        }

        #region IAssigned Members
        /// <summary>
        /// Copies the properties from aSource object.
        /// </summary>
        /// <param name="aSource">A <see cref="LORVEBEX.Internet.TUser">TUser</see> object or null pointer.</param>
        /// <exception cref="System.ArgumentException">The method fails if the aSource doesn't inherit from TUser.</exception>
        public void Assign(object aSource)
        {
            TUser vUser = aSource as TUser;
            if (vUser == null)
                throw new ArgumentException();

            // Copies into the existing objects, so this TUser never shares them with the source.
            this.mAddress.Assign(vUser.Address);
            this.mLogin.Assign(vUser.Login);
        }
        #endregion
    }


    /// <summary>
    /// Provides direct access to the underlying Socket, allowing to invoke
    /// the Socket's Methods/Properties directly.
    /// </summary>
    public class TTcpClientHelper : TcpClient
    {
        /// <summary>
        /// Gets the underlying Socket.
        /// </summary>
        public Socket Socket
        {
            // Client is the protected socket of TcpClient; it is exposed so that callers can Peek
            // and query Available.
            get { return Client; }
        }

        /// <summary>
        /// Disconnects the client from the remote host.
        /// </summary>
        public void Disconnect()
        {
            // A socket whose connect failed has nothing to shut down; Shutdown would throw.
            if (this.Client.Connected)
                this.Client.Shutdown(SocketShutdown.Both);
            // Clears TcpClient's Active flag; the socket itself is released only by Close, which
            // TTcpClient.Disconnect calls next.
            this.Active = false;
        }
    }

    
    /// <summary>
    /// Provides simple methods for connecting and sending ansi data over a network
    /// connection.
    /// </summary>
    public class TTcpClient
    {
        #region Attributes
        /// <summary>
        /// Null while disconnected; Connect creates it and Disconnect drops it, so each new
        /// connection uses a fresh TcpClient.
        /// </summary>
        private TTcpClientHelper mTcpClient;
        private TAddress mAddress;
        #endregion


        #region Properties
        /// <summary>
        /// Gets the host.
        /// </summary>
        [Stored]
        public TAddress Address
        {
            get { return this.mAddress; }
        }

        /// <summary>
        /// Gets a value indicating whether the host is connected.
        /// </summary>
        public bool Connected
        {
            get { return GetConnected(); }
            set { SetConnected(value); }
        }

        /// <summary>
        /// Gets the underlying network Socket.
        /// </summary>
        public Socket Socket
        {
            // Throws NullReferenceException while disconnected, because mTcpClient is null then.
            get { return this.mTcpClient.Socket; }
        }
        #endregion


        /// <summary>
        /// Initializes and returns a new instance of the TTcpClient class.
        /// </summary>
        public TTcpClient()
        {
            this.mAddress = new TAddress();
        }


        #region FutureConnection Helpers
        private bool GetConnected()
        {
            if (this.mTcpClient == null)
                return false;
            else
                return this.mTcpClient.Connected;
        }


        private void SetConnected(bool aValue)
        {
            // Setting the current state again does nothing, so a live connection is not reopened.
            if (this.Connected == aValue)
                return;

            if (aValue)
                this.Connect();
            else
                this.Disconnect();
        }
        #endregion


        /// <summary>
        /// Connects to a remote host.
        /// </summary>
        /// <returns>true if the file is successfully connected.</returns>
        public virtual bool Connect()
        {
            // A call while already connected does not reconnect and only reports the state.
            // TcpClient.Connect throws on failure, so an unreachable host raises an exception
            // rather than returning false.
            if (!this.GetConnected())
            {
                if (this.mTcpClient == null)
                    this.mTcpClient = new TTcpClientHelper();

                // Uses Address as it is at the moment of the call; later changes to Address affect
                // only the next Connect.
                this.mTcpClient.Connect(
                    this.Address.Host, this.Address.Port);
            }
            return this.GetConnected();
        }


        /// <summary>
        /// Disconnects from the remote host.
        /// </summary>
        /// <returns>true if successfully disconnected.</returns>
        public virtual bool Disconnect()
        {
            // Order matters: shut down, close, then drop the reference so that GetConnected
            // reports false and the next Connect builds a new client.
            if (this.mTcpClient != null)
            {
                this.mTcpClient.Disconnect();
                this.mTcpClient.Close();
                this.mTcpClient = null;
            }
            // Always returns true, also when there was nothing to disconnect.
            return true;
        }

        
        /// <summary>
        /// Sends the specified string to the remote host using the underlying NetworkStream.
        /// </summary>
        /// <param name="aSource">A string to send.</param>
        public void SendAnsi(string aSource)
        {
            // Encoding.ASCII turns every character above 127 into '?', so non-ASCII text is not
            // sent as written.
            Socket.Send(Encoding.ASCII.GetBytes(aSource));            
        }


        /// <summary>
        /// Receives the specified string from the remote host using the underlying NetworkStream.
        /// </summary>
        /// <param name="aMaxBufferSize">Receiving data maximum length.</param>
        /// <param name="aWaitFor">A string to wait for.</param>
        /// <param name="aTimeout">Waiting timeout.</param>
        /// <returns>A string to receive or null, when the string havn't received.</returns>
        public string ReceiveAnsi(int aMaxBufferSize, string aWaitFor, int aTimeout)
        {
            int vReceived;
            int vIndex;

            int vLastAvailable = 0;
            byte[] vBuffer;
            // The terminator is matched as ASCII bytes, so it is subject to the same '?'
            // replacement as the text.
            byte[] vWaitFor = Encoding.ASCII.GetBytes(aWaitFor);
            // A single peek covers at most aMaxBufferSize bytes; a terminator that starts beyond
            // that length is never found, and the call times out.
            vBuffer = new byte[aMaxBufferSize];

            DateTime vStart = DateTime.Now;
            do
            {
                // The queue is scanned again only when more bytes have arrived since the last
                // look, so unchanged data is not searched every 10 ms.
                if (Socket.Available > vLastAvailable)
                {
                    // Peek leaves the data in the socket queue; nothing is consumed until the
                    // terminator is found.
                    vReceived = Socket.Receive(vBuffer, aMaxBufferSize, SocketFlags.Peek);
                    vIndex = Tools.IndexOf(vBuffer, vReceived, vWaitFor);

                    // Remembered after the peek, so the next scan waits for bytes that arrive
                    // later.
                    vLastAvailable = Socket.Available;
                    if (vIndex >= 0)
                    {
                        // Read actually from the Reading Stream in the Length to avoid tick-lag in second call.
                        vReceived = Socket.Receive(vBuffer, vIndex + vWaitFor.Length, SocketFlags.None);
                        // The text before the terminator is returned, while the terminator itself
                        // was consumed. Example: queued "OK\r\n" with aWaitFor "\r\n" gives vIndex
                        // 2, consumes 4 bytes and returns "OK".
                        return Encoding.ASCII.GetString(vBuffer, 0, vIndex);
                    }
                }

                // Polling interval; the timeout is checked only between sleeps, so a call can
                // overrun aTimeout by about this much.
                Thread.Sleep(10);
            }
            while (vStart.AddMilliseconds(aTimeout) >= DateTime.Now);

            // On timeout, whatever was peeked stays queued for the next call. The loop body runs
            // at least once, even when aTimeout is 0.
            return null;
        }

        /// <summary>
        /// Calls ReceiveAnsi(8192, aWaitFor, aTimeout);
        /// </summary>
        /// <param name="aWaitFor">A string to wait for.</param>
        /// <param name="aTimeout">Waiting timeout.</param>
        /// <returns>A string to receive or null, when the string havn't received.</returns>
        public string ReceiveAnsi(string aWaitFor, int aTimeout)
        {
            // 8192 bytes is the default peek window.
            return ReceiveAnsi(8192, aWaitFor, aTimeout);
        }
    }

    
    /// <summary>
    /// Provides simple methods for connecting and reading/writing system objects
    /// to the network connection.
    /// </summary>
    public class TTcpUser : TTcpClient
    {
        #region Attributes
        private Security.TLogin mLogin;

        /// <summary>
        /// Implements the <see cref="LORVEBEX.Internet.LoginHook">LoginHook</see>.
        /// This field is useful in the <see cref="LORVEBEX.Internet.TClient">TClient</see> class only.
        /// </summary>
        public LoginEventHandler OnLoginEventHandler;
        #endregion


        #region Properties
        /// <summary>
        /// Gets the login credentials used to authenticate access to the client.
        /// </summary>
        [Stored]
        public Security.TLogin Login
        {
            get { return this.mLogin; }
        }
        #endregion


        /// <summary>
        /// Creates a new instance of the TTcpUser class.
        /// </summary>
        public TTcpUser()
        {
            // Allocated once; callers fill in the credentials through Login before calling
            // Connect.
            this.mLogin = new Security.TLogin();
        }


        /// <summary>
        /// Connects to a remote host and does send-receive login data processing.
        /// If user id is successfully verified, then returns true.
        /// </summary>
        /// <returns>true if the file is successfully connected.</returns>
        public override bool Connect()
        {
            // Login is attempted only on an open connection.
            if (!base.Connect())
                return false;

            if (DoLogin())
                return true;

            // A rejected login closes the connection again, so Connected reads false afterwards.
            Disconnect();
            return false;
        }

      
        /// <summary>
        /// Invokes the OnLoginHook event.
        /// </summary>
        /// <returns>true if the user is validated by the remote server.</returns>
        protected virtual bool DoLogin()
        {
            // With no handler attached, every login counts as accepted.
            if (this.OnLoginEventHandler == null)
                return true;
            else
                return this.OnLoginEventHandler.Invoke(this);
        }
    }
}
