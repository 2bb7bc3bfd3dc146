using System;
using System.ComponentModel;
using LORVEBEX.Classes;

namespace LORVEBEX {
  /// <summary>
  /// General multi-list entity. Supports dependent and independent lists
  /// with various publishing capabilities, such as PropertyGrid, and
  /// others.
  ///
  /// The basic purpose of my multilist entities is to hold client data, while it
  /// is communicated between different parts of the application, and then be able to
  /// stream it into a database with minimal effor.
  /// </summary>
  public abstract class TCustomModel : TObject, INotifiable {
    /// <summary>
    /// Indicates the model was modified.
    /// </summary>
    private bool mModified;

    /// <summary>
    /// Indicates, that the stream is loading the model
    /// </summary>
    private bool mLoading = true;

    /// <summary>
    /// Triggered when the model is modified
    /// </summary>
    public EventHandler OnModified;

    /// <summary>
    /// Constructor
    /// </summary>
    protected TCustomModel() :
      base() {
    }

    /// <summary>
    /// True, if the model was modified
    /// </summary>
    [Browsable(false)]
    virtual public bool Modified {
      get {
        return mModified;
      }
      set {
        // OnModified fires only on a change from false to true. Setting true again, or resetting
        // to false, is silent.
        if (mModified == value) return;
        mModified = value;
        if (value && OnModified != null) OnModified(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Alias of this model
    /// </summary>
    [Browsable(false)]
    override public string ClassAlias {
      get {
        return "Model";
      }
    }

    /// <summary>
    /// Image index of the model
    /// </summary>
    [Browsable(false)]
    public override int ImageIndex {
      get {
        return (int)ImageIndexes.Model;
      }
    }

    /// <summary>
    /// Executes a list action
    /// </summary>
    /// <param name="aSender"> Who executed the list action</param>
    /// <param name="aEventArgs">EventArgs</param>
    public abstract void Execute(object aSender, System.EventArgs aEventArgs);

    /// <summary>
    /// Indicates, that the stream is loading the model
    /// </summary>
    [Browsable(false)]
    public bool Loading {
      get {
        // True from construction until ProjectLoaded runs.
        return mLoading;
      }
    }

    /// <summary>
    /// Receives notification from the streaming to a class that was
    /// created by the class factory.
    /// </summary>
    /// <param name="aActionID">Notification ID, such as NotifyEvents.AfterLoad</param>
    /// <param name="aSender">Sender of notification</param>
    /// <param name="aEventArgs">Notification data</param>
    public virtual void Notify(Guid aActionID, object aSender, System.EventArgs aEventArgs) {
      // Notification IDs other than the two handled here are ignored. A child reporting a change
      // marks the whole model modified.
      if (aActionID == NotifyEvents.ChildWasModifiedNID) {
        Modified = true;
        return;
      }

      // Resolves a TLink to the model item with the same ID. When the sender is not a TLink or no
      // item matches, Linked is left as it was.
      if (aActionID == NotifyEvents.ObtainLinkedObjectNID) {
        TLink lLink = aSender as TLink;
        if (lLink != null) {
          object lFoundModelItem = FindModelItem(lLink.ID);
          if (lFoundModelItem != null) {
            lLink.Linked = lFoundModelItem;
            return;
          }
        }
        return;
      }
   }

    /// <summary>
    /// Holds baggage class (usually added by a streamer)
    /// </summary>
    private string mBaggage;

    /// <summary>
    /// Holds baggage class (usually added by a streamer)
    /// </summary>
    [Stored()]
    [Browsable(false)]
    public string Baggage {
      get {
        return mBaggage;
      }
      set {
        // Assigning the same value does not mark the model modified.
        if (mBaggage == value) return;
        mBaggage = value;
        Modified = true;
      }
    }

    /// <summary>
    /// Finds a specific model item
    /// </summary>
    /// <param name="aID">The unique ID of the item</param>
    /// <returns>A reference an object implementing the object or nil</returns>
    public abstract object FindModelItem(Guid aID);

    /// <summary>
    /// Holds references to the owner project
    /// </summary>
    private TProject mProject = null;

    /// <summary>
    /// Returns the owner project of this model
    /// </summary>
    [Browsable(false)]
    public TProject Project {
      get {
        return mProject;
      }
    }

    /// <summary>
    /// Project load notification
    /// </summary>
    /// <param name="aSender">Who sent this notification</param>
    /// <param name="aProject">Project in question</param>
    /// <param name="aEventArgs">Arguments</param>
    public virtual void ProjectLoaded(object aSender, TProject aProject, EventArgs aEventArgs) {
      // The project is set and loading ends here. A model that never gets this notification keeps
      // Loading true and Project null.
      mProject = aProject;
      mLoading = false;
    }

    /// <summary>
    /// Project save notification
    /// </summary>
    /// <param name="aSender">Who sent this notification</param>
    /// <param name="aProject">Project in question</param>
    /// <param name="aCancelEventArgs">Arguments</param>
    public virtual void ProjectSaving(object aSender, TProject aProject, CancelEventArgs aCancelEventArgs) {
    }

    #region ILinkNotify Members
    /// <summary>
    /// Notification when refresh is needed
    /// </summary>
    /// <param name="aSender">Sender of notification</param>
    /// <param name="aEventArgs">Event arguments</param>
    public virtual void Refresh(object aSender, System.EventArgs aEventArgs) {
    }

    #endregion
  }
} // namespace LORVEBEX
