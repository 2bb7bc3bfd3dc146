/*
 * A TLink stores the Guid of another object and resolves it to that object only when asked,
 * caching the result in mLinked. Resolution goes upward: ValidateLinked sends
 * ObtainLinkedObjectNID to the owner through INotifiable, and a TLinks collection passes that
 * request on to its own Owner, keeping the original link as sender. If no handler fills the cache,
 * Global.InvalidObject is stored as a "lookup failed" marker until the ID or Owner changes.
 * Setting Linked derives the ID from an IIdentifiable object, and ID changes raise OnModified.
 */
using System;
using System.ComponentModel;

namespace LORVEBEX.Classes
{
    /// <summary>
    /// 
    /// </summary>
    public class TLink : LORVEBEX.IOwned, LORVEBEX.IAssigned
    {
        #region Fields.Private

        /// <summary>
        /// The owner is the first object asked to resolve the ID.
        /// </summary>
        private object mOwner;
        /// <summary>
        /// Null means "not yet resolved", Global.InvalidObject means "resolution tried and failed",
        /// and anything else is the resolved object.
        /// </summary>
        private object mLinked;
        /// <summary>
        /// Guid.Empty means the link points nowhere, so no resolution is ever attempted.
        /// </summary>
        private Guid mID = Guid.Empty;

        #endregion
        #region Fields.Public

        /// <summary>
        /// 
        /// </summary>
        public EventHandler OnModified;

        #endregion

        #region Properties.Public

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        virtual public object Owner
        {
            get { return mOwner; }
            set 
            { 
                // Re-assigning the same owner keeps the cache, so no new lookup is triggered.
                if (mOwner == value) return;
                mOwner = value;
                // The cached object belonged to the old owner's lookup, so it is dropped and the
                // next read asks the new owner. No OnModified is raised for an owner change.
                mLinked = null;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        public object Parent { get { return Tools.GetParent(Owner); } }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        public object RootParent { get { return Tools.GetRootParent(Owner); } }

        /// <summary>
        /// 
        /// </summary>
        [RefreshProperties(RefreshProperties.All), Stored]
        virtual public Guid ID
        {
            get { return mID; }
            set 
            { 
                // OnModified fires only on a real change, and the cache is cleared because it was
                // resolved for the old ID.
                if (mID == value) return;
                mID = value;
                mLinked = null;
                DoModified();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        [Browsable(false)]
        public object Linked
        {
            get 
            {
                // Reading may start a lookup through the owner. The failure marker is never handed
                // out; callers see null instead.
                if (IsLinkedValid())
                    return mLinked;
                return null;
            }
            set
            {
                Guid VID;

                // Reference comparison: assigning the already cached object does nothing.
                if (mLinked == value)
                    return;

                // Null clears the link to Guid.Empty, an IIdentifiable supplies its own ID, and
                // any other type is rejected.
                if (value == null)
                    VID = Guid.Empty;
                else
                    if (value is LORVEBEX.IIdentifiable)
                        VID = (value as LORVEBEX.IIdentifiable).ID;
                    else
                        throw new ArgumentException(
                            "LORVEBEX.Classes.TLink.set_Linked(): ArgumentException");

                // The cache is filled before the ID check and mID is written directly, so the ID
                // setter cannot clear it again. For example, assigning an object whose ID already
                // equals mID fills the cache without raising OnModified.
                mLinked = value;
                if (mID != VID)
                {
                    mID = VID;
                    DoModified();                    
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string LinkedName
        {
            get
            {
                // Linked is read once because each read may resolve through the owner.
                object FLinked = Linked;

                if (FLinked == null)
                    return String.Empty;

                // A resolved object without a name is shown by the link's Guid text.
                if (FLinked is LORVEBEX.INamed)
                    return (FLinked as LORVEBEX.INamed).Name;
                else
                    return this.ID.ToString();
            }
        }

        #endregion

        #region Constructors&Destructors

        /// <summary>
        /// 
        /// </summary>
        public TLink() : base()
        {
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aID"></param>
        public TLink(Guid aID) : this()
        {
            // This goes through the ID setter, but OnModified cannot be attached yet, so no event
            // fires here.
            this.ID = aID;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aID"></param>
        /// <param name="aOwner"></param>
        public TLink(Guid aID, object aOwner) : this(aID) 
        {
            // The owner is set after the ID; its setter only clears a cache that is still empty.
            Owner = aOwner;
        }

        #endregion

        #region Methods.Public

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSource"></param>
        virtual public void Assign(object aSource)
        {
            // A source that is not a TLink becomes null and is rejected by the typed overload.
            Assign(aSource as TLink);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSource"></param>
        public void Assign(TLink aSource)
        {
            if (aSource == null)
                throw new ArgumentException(
                    "LORVEBEX.Classes.TLink.Assign: ArgumentException");
            
            // Fields are written directly, so no OnModified is raised. The source's Linked getter
            // may resolve its link first, and a failed source copies null rather than the failure
            // marker.
            mOwner = aSource.Owner;            
            mLinked = aSource.Linked;
            mID = aSource.ID;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Printing a link can trigger a lookup through its owner.
            return LinkedName;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public bool IsLinkedValid()
        {
            // already set
            if (mLinked != Global.InvalidObject && mLinked != null)
                return true;

            // A failed lookup is not retried; only changing ID or Owner, or setting Linked, resets
            // the marker.
            if (mLinked == Global.InvalidObject || ID == Guid.Empty)
                return false;

            // Only a cache that is still null with a non-empty ID reaches the owner.
            ValidateLinked();
            return mLinked != null && mLinked != Global.InvalidObject;
        }

        /// <summary>
        /// 
        /// </summary>
        public void ValidateLinked()
        {
            // With an empty ID there is nothing to look up, and the cache is left as it is.
            if (ID == Guid.Empty) return;

            // The owner gets this link as sender; a handler is expected to fill mLinked, for
            // instance by setting Linked on it.
            if (mLinked == null && Owner is LORVEBEX.INotifiable)
                (Owner as LORVEBEX.INotifiable).Notify(
                    LORVEBEX.NotifyEvents.ObtainLinkedObjectNID, this, EventArgs.Empty);                
            
            // If no handler resolved the ID, the marker is stored so later reads do not notify
            // again.
            if (mLinked == null)
                mLinked = Global.InvalidObject;                        
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aValue"></param>
        /// <returns></returns>
        public bool IsLinkedAlreadyEqualsTo(object aValue)
        {
            // Compares only what is cached and never starts a lookup; the failure marker counts as
            // null.
            if (mLinked != Global.InvalidObject) 
                return mLinked == aValue;
            else
                return null == aValue;
        }

        #endregion
        #region Methods.Private

        /// <summary>
        /// 
        /// </summary>
        private void DoModified()
        {
            // OnModified is a plain delegate field, so callers can combine or overwrite handlers
            // directly.
            if (OnModified != null)
                OnModified(this, EventArgs.Empty);
        }        

        #endregion
    }

    /// <summary>
    /// 
    /// </summary>
    public class TLinks : TCollection, LORVEBEX.INotifiable
    {
        #region Properties.Public

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aIndex"></param>
        /// <returns></returns>
        new public TLink this[int aIndex]
        {
            // An item that is not a TLink reads as null.
            get { return base[aIndex] as TLink; }
            set { base[aIndex] = value; }
        }
        
        #endregion

        #region Constructors&Destructors

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aItemType"></param>
        public TLinks(Type aItemType) :
            base(aItemType)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public TLinks() :
            this(typeof(TLink))
        {
        }

        #endregion

        #region Methods.Public

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aActionID"></param>
        /// <param name="aSender"></param>
        /// <param name="aEventArgs"></param>
        public void Notify(Guid aActionID, object aSender, EventArgs aEventArgs)
        {
            // Only lookup requests travel upward, with the original link kept as sender and the
            // event arguments replaced by EventArgs.Empty. Other action IDs stop here, and an
            // owner that is not INotifiable ends the request, so the link falls back to the
            // failure marker.
            if (NotifyEvents.ObtainLinkedObjectNID == aActionID && 
                Owner is LORVEBEX.INotifiable)
                (Owner as LORVEBEX.INotifiable).Notify(
                    aActionID, aSender, EventArgs.Empty);
        }

        #endregion 
    }
}
