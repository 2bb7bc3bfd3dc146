/*
 * Base types for the program's objects. TMarshalByRefObject sends remoting lease setup through
 * Remoting.InitializeLifetimeService, and TObject builds on it with owner, identity, name and
 * alias state. A tracked setter ignores a value equal to the current one and otherwise calls the
 * virtual Invalidate hook. That hook does nothing here, so subclasses decide what a change means.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;
using LORVEBEX.Types;

namespace LORVEBEX.Classes
{
  /// <summary>TMarshalByRefObject</summary>
  [Serializable]
  public class TMarshalByRefObject : System.MarshalByRefObject
  {
    public override object InitializeLifetimeService() {return Remoting.InitializeLifetimeService(base.InitializeLifetimeService() as System.Runtime.Remoting.Lifetime.ILease);}
  }

  /// <summary>TObject</summary>
  [Serializable]
  public class TObject : TMarshalByRefObject, IOwned, IAssigned, IIdentifiable, INamed, IInvalidated
  {
    [Browsable(false)]public string Type {get {return this.GetType().FullName;}}
    [Browsable(false)]public virtual string ClassAlias {get {return this.GetType().Name;}}
    [Browsable(false)]public virtual int ImageIndex {get {return -1;}}

    private object mOwner = null; 
    public object Tag = null;
    /// <summary>
    /// Parent and RootParent are worked out from Owner on every read, so changing Owner changes
    /// them at once.
    /// </summary>
    [Browsable(false)] public virtual object Owner {get {return mOwner;} set {if (mOwner==value) return; mOwner=value; Invalidate();}}
    [Browsable(false)] public object Parent {get {return Tools.GetParent(Owner);}}
    [Browsable(false)] public object RootParent {get {return Tools.GetRootParent(Owner);}}

    private Guid mID = Guid.Empty;                 
    [Browsable(false)][ReadOnly(true)] public virtual Guid ID {get {return mID;} set {if (mID==value) return; mID=value; Invalidate();}}

    private string mName = string.Empty;           
    /// <summary>
    /// On a real change the order is: store the value, raise OnNameChanged, then Invalidate. String
    /// == compares by value, so assigning an equal string raises nothing.
    /// </summary>
    [Browsable(false)] public virtual string Name {get {return mName;} set {if (mName==value) return; mName=value; if (OnNameChanged!=null) OnNameChanged(this,EventArgs.Empty); Invalidate();}}
    public event EventHandler OnNameChanged=null;

    public override string ToString() {return Name;}

    private string mAlias = string.Empty;          
    [Browsable(false)] public virtual string Alias {get {return mAlias;} set {mAlias=value;}}

    public virtual void Assign(object aSource) 
    {
      // Any source that is not a TObject, null included, throws. ID is not copied, and the copies
      // go through the setters, so they can fire OnNameChanged and Invalidate.
      TObject vSource=aSource as TObject; if (vSource==null) throw new ArgumentException("LORVEBEX.Classes.TObject.Assign: ArgumentException"); 
      Owner=vSource.Owner;
      Name=vSource.Name;
      Alias=vSource.Alias;
      Tag = vSource.Tag;
    }

    public virtual void Invalidate() {}
    /// <summary>
    /// Does nothing when RootParent does not implement IInvalidated.
    /// </summary>
    public virtual void InvalidateRootParent() {IInvalidated iInv=RootParent as IInvalidated; if (iInv!=null) iInv.Invalidate();}
  }
}
