using System;

using System.Runtime.Serialization.Formatters.Soap;

using System.Net.Sockets;

namespace LORVEBEX.Net {
  /// <summary>
  /// Client channel class
  /// </summary>
  public class TClientChannel : LORVEBEX.Classes.TObject, IClientChannel {
    /// <summary>
    /// Name of user
    /// </summary>
    public string Username {
      get {
        return Name;
      }
      set {
        // Username and Name are one value, so setting either changes both.
        Name = value;
      }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public TClientChannel() : base() {
      // Each channel gets a fresh ID at construction.
      ID = Guid.NewGuid();
    }

    #region IClientChannel Members

    /// <summary>
    /// Closes the connection
    /// </summary>
    public void Logout() {
      (Owner as IServerChannel).Logout(this);
    }

    /// <summary>
    /// Change client's password
    /// </summary>
    /// <param name="aOldPassword">Current password hash</param>
    /// <param name="aNewPassword">New password hash</param>
    public void ChangePassword(byte[] aOldPassword, byte[] aNewPassword) {
      (Owner as IServerChannel).ChangePassword(this, aOldPassword, aNewPassword); 
    }

    /// <summary>
    /// Returns a list of services that support a specific interface
    /// </summary>
    /// <param name="aServiceID">The supported interface</param>
    /// <returns>An array of supporting services</returns>
    public object[] GetServices(Guid aServiceID) {
      // Owner must be an IServerChannel. Every call here forwards to it and passes this channel,
      // so the server knows which client is asking.
      return (Owner as IServerChannel).GetServices(this, aServiceID);
    }

    /// <summary>
    /// Creates an instance of an object
    /// </summary>
    /// <param name="aTypeName">Type of the object</param>
    /// <returns></returns>
    public object CreateObject(string aTypeName) {
      // The server creates the object, not this channel. aTypeName is passed on unchanged.
      return (Owner as IServerChannel).CreateObject(this, aTypeName);
    }
    #endregion

  }
}
