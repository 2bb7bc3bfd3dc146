/*
 * Small contracts that each expose one capability: naming, identity, ownership, assignment, change
 * events, painting, invalidation, evaluation, notification, accepting an object at a point,
 * designers and dialogs, login data, encryption through a device handle, and thread control.
 * ICollection is the only one that extends other interfaces, the .NET non-generic IList,
 * ICollection and IEnumerable.
 */
using System;
using System.Drawing;

namespace LORVEBEX
{
  public interface IAboutDialog
  {
    bool ShowAboutDialog(object aArguments);
  }

  public interface IAcceptable
  {
    bool CanAccept(System.Type aSource, Point aPoint);
    bool Accept(object aSource, Point aPoint);
  }

  public interface IAssigned
  {
    void Assign(object aSource);
  }

  public interface IChangeable
  {
    event EventHandler OnChanging;
    event EventHandler OnChanged;
  }

  public interface IClockable_
  {
    void ClockHandler(object aSender, EventArgs aEventArgs);
  }

  /// <summary>
  /// This ICollection shares its name with System.Collections.ICollection, which it also extends,
  /// so code that imports both namespaces must qualify the name.
  /// </summary>
  public interface ICollection : System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
  {
    System.Type ItemType { get; }
    bool IsMixCollection { get; }

    object Add();
    object Add(System.Type aType);
  }

  public interface ICrypto
  {
    /// <summary>
    /// Login returns the device handle through its ref parameter; Logout, IsActive, Encrypt,
    /// Decrypt and GetDeviceID all take that int handle.
    /// </summary>
    bool Login(ref int aHandle);
    bool Logout(int aHandle);
    bool IsActive(int aHandle);
    bool Encrypt(int aHandle, byte[] aData);
    bool Decrypt(int aHandle, byte[] aData);
    string GetDeviceID(int aHandle);
  }

  public interface IDesigned
  {
    bool ShowDesigner(object aArguments);
  }

  public interface IDesigner
  {
    bool ShowDesigner(bool aShowModal, object aDesing, object aArguments);
  }

  public interface IDilaog
  {
    void CreateControls(object aDesing, object aArguments);
    void FillControls(object aDesing, object aArguments);
    void StoreControls(object aDesing, object aArguments);
    void DestroyControls(object aDesing, object aArguments);
  }

  public interface IEvaluable
  {
    bool Evaluate(EventArgs aEventArgs);
  }

  public interface IIdentifiable
  {
    Guid ID { get; set; }
  }

  public interface IInvalidated
  {
    void Invalidate();
  }

  public interface IInvoked
  {
    object Invoke(Delegate aMethod);
  }

  /// <summary>
  /// This ILogin holds string credentials; LORVEBEX.Net.ILogin is a separate interface with the
  /// same name and a byte-array password.
  /// </summary>
  public interface ILogin
  {
    string Username { get; set; }
    string Password { get; set; }
  }

  public interface INamed
  {
    string Name { get; set; }
  }

  public interface INotifiable
  {
    void Notify(Guid aActionID, object aSender, EventArgs aEventArgs);
  }

  public interface IOwned
  {
    object Owner { get; set; }
    object Parent { get; }
    object RootParent { get; }
  }

  public interface IPainted
  {
    void Paint(object aSender, EventArgs aEventArgs);
  }

  /// <summary>
  /// IPropertyBag declares no members.
  /// </summary>
  public interface IPropertyBag
  {
  }

  /// <summary>
  /// Each command has a matching query: Start, Finish, Wakeup, Pause and Continue against CanStart,
  /// CanFinish, CanWakeup, CanPause and CanContinue.
  /// </summary>
  public interface IThread
  {
    bool AutoStart { get; set; }
    bool Repeatedly { get; set; }
    int WakeupTime { get; set; }
    bool Executing { get; }
    bool Finishing { get; }
    bool Suspended { get; }
    bool Sleeping { get; }
    bool CanStart { get; }
    bool CanFinish { get; }
    bool CanWakeup { get; }
    bool CanPause { get; }
    bool CanContinue { get; }

    void Start();
    void Finish();
    void Wakeup();
    void Pause();
    void Continue();
  }
}
