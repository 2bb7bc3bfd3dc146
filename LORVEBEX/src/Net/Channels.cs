/*
 * Remote client and server channel contracts. IServerChannel.Login returns an IClientChannel, and
 * the server's other members take that channel as their first argument, mirroring the client's own
 * Logout, ChangePassword, GetServices and CreateObject. Passwords travel as byte arrays.
 */
using System;
using System.ComponentModel;

namespace LORVEBEX.Net
{
  public enum EProtocol
  {
    Ipc  = 0,
    Tcp  = 1,
    Http = 2

  }
  public interface IClientManager
  {
    /// <summary>
    /// aPort is a ushort, so it ranges from 0 to 65535; aProtocol picks Ipc, Tcp or Http.
    /// </summary>
    void StartupClient(string aUsername, byte[] aPassword, string aHost, ushort aPort, EProtocol aProtocol, bool aEnsureSecurity);
  }

  public interface IClientChannel
  {
    string Username { set; get; } 
    Guid ID { set; get; } 

    void Logout();
    void ChangePassword(byte[] aOldPassword, byte[] aNewPassword);
    object[] GetServices(Guid aServiceID);
    object CreateObject(string aTypeName);
  }

  public interface ILogin
  {
    string Username { get; }
    byte[] Password { get; }
    string Host { get; }
    ushort Port { get; }
    EProtocol Protocol { get; }

    bool Login();
    
    event System.ComponentModel.CancelEventHandler OnAccept;
  }

  public interface IServerChannel
  {
    IClientChannel Login(string aUsername, byte[] aPassword);
    void Logout(IClientChannel aClientChannel);
    void ChangePassword(IClientChannel aClientChannel, byte[] aOldPassword, byte[] aNewPassword);
    object[] GetServices(IClientChannel aClientChannel, Guid aServiceID);
    object CreateObject(IClientChannel aClientChannel, string aTypeName);
  }
}
