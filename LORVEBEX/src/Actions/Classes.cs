/*
 * Keeps UI commands as TAction objects whose display state (text, image index, tooltip, enabled,
 * visible, checked) is pushed to every registered IActionController whenever a property setter
 * runs. Controllers raise OnActions, and RegisterController routes that event into ActionsHandler,
 * which forwards it to the action's own OnActions subscribers. TActions and TActionLinks are
 * TCollection subclasses typed to TAction and TActionLink. TActionLink builds a tree of action IDs
 * through SubLinks. TFormDescriptor groups one action list with main-menu and toolbar link trees,
 * each created on first access.
 */
using System;
using System.Collections;
using LORVEBEX.Classes;

namespace LORVEBEX.Actions
{
    /// <summary>
    /// Constructors write the fields directly and so notify nobody; only the property setters call
    /// DoActionChanged.
    /// </summary>
    public class TAction
    {
        private object mTag = null;
        public object Tag
        {
            get { return this.mTag; }
            set { this.mTag = value; }
        }

        public enum EHelpType { Keyword, Context };

        public event ActionsDelegate OnActions = null;
        /// <summary>
        /// Forwards only when the event has subscribers, the sender is non-null and the ID is not
        /// Guid.Empty, and returns false otherwise; with several subscribers the multicast call
        /// returns the last handler's result.
        /// </summary>
        public bool ActionsHandler( object aSender, Guid aActionID, TActionArguments aActionArguments )
        {
            if ((this.OnActions != null) && (aSender != null) && (aActionID != Guid.Empty))
            {
                return this.OnActions(aSender, aActionID, aActionArguments);
            }

            return false;
        }

        /// <summary>
        /// Each controller is stored as both key and value, so the Hashtable works as a set and
        /// Contains tests membership by the controller's own Equals and GetHashCode.
        /// </summary>
        private Hashtable mActionControllers = new Hashtable();
        /// <summary>
        /// Hands this action to every registered controller so it can copy the current state; with
        /// no controllers it does nothing. A controller must not register or unregister during this
        /// callback, because changing the Hashtable while enumerating makes MoveNext throw
        /// InvalidOperationException.
        /// </summary>
        public void DoActionChanged()
        {
            IEnumerator locIEnumerator = this.mActionControllers.GetEnumerator();
            while (( locIEnumerator.MoveNext() ))
            {
                (( (DictionaryEntry)locIEnumerator.Current ).Value as IActionController).InvokeActionChangedHandler(this);
            }
        }

        /// <summary>
        /// A duplicate registration returns early, so the handler is never subscribed twice.
        /// </summary>
        public void RegisterController( IActionController aIActionController )
        {
            if (this.mActionControllers.Contains(aIActionController))
            {
                return;
            }

            this.mActionControllers.Add(aIActionController, aIActionController);
            // From here on a click on the controller reaches ActionsHandler and then this action's
            // OnActions subscribers.
            aIActionController.OnActions += new ActionsDelegate(this.ActionsHandler);

            // Only an empty default is replaced, so a controller already bound to another action
            // keeps that binding while still showing this action's state.
            if (aIActionController.DefaultAction == Guid.Empty)
            {
                aIActionController.DefaultAction = this.ID;
            }

            // Pushes the current state right away, so the control matches the action without
            // waiting for a property change.
            aIActionController.InvokeActionChangedHandler(this);
        }

        /// <summary>
        /// Unregistering an unknown controller is a no-op; the control keeps whatever state it last
        /// received.
        /// </summary>
        public void UnregisterController( IActionController aIActionController )
        {
            if (!this.mActionControllers.Contains(aIActionController))
            {
                return;
            }

            this.mActionControllers.Remove(aIActionController);
            // A new delegate over the same target and method compares equal, so this removes the
            // subscription added in RegisterController.
            aIActionController.OnActions -= new ActionsDelegate(this.ActionsHandler);

            // Clears the default only when it still points at this action, leaving a default
            // chosen elsewhere untouched.
            if (aIActionController.DefaultAction == this.ID)
            {
                aIActionController.DefaultAction = Guid.Empty;
            }
        }

        /// <summary>
        /// Setting ID refreshes the controllers' display but does not change their DefaultAction,
        /// which keeps the old ID.
        /// </summary>
        private Guid mID = Guid.Empty;
        [Stored]
        public Guid ID
        {
            get
            {
                return this.mID;
            }
            set
            {
                this.mID = value;
                this.DoActionChanged();
            }
        }

        private Guid mStateID = Guid.Empty;
        [Stored]
        public Guid StateID
        {
            get
            {
                return this.mStateID;
            }
            set
            {
                this.mStateID = value;
                this.DoActionChanged();
            }
        }

        private string mText = null;
        [Stored]
        public string Text
        {
            get
            {
                return this.mText;
            }
            set
            {
                this.mText = value;
                this.DoActionChanged();
            }
        }

        /// <summary>
        /// -1 is the starting value; the toolstrip adapter shows no image for an index outside the
        /// image list's range.
        /// </summary>
        private Int32 mImageIndex = -1;
        [Stored]
        public int ImageIndex
        {
            get
            {
                return this.mImageIndex;
            }
            set
            {
                this.mImageIndex = value;
                this.DoActionChanged();
            }
        }

        private String mToolTip = null;
        [Stored]
        public String ToolTip
        {
            get
            {
                return this.mToolTip;
            }
            set
            {
                this.mToolTip = value;
                this.DoActionChanged();
            }
        }

        private Guid mCategoryID = Guid.Empty;
        [Stored]
        public Guid CategoryID
        {
            get
            {
                return this.mCategoryID;
            }
            set
            {
                this.mCategoryID = value;
                this.DoActionChanged();
            }
        }

        /// <summary>
        /// Enabled and Visible start true; Checked and AutoCheck start false.
        /// </summary>
        private Boolean mEnabled = true;
        [Stored]
        public Boolean Enabled
        {
            get
            {
                return mEnabled;
            }
            set
            {
                this.mEnabled = value;
                this.DoActionChanged();
            }
        }

        private Boolean mVisible = true;
        [Stored]
        public Boolean Visible
        {
            get
            {
                return mVisible;
            }
            set
            {
                this.mVisible = value;
                this.DoActionChanged();
            }
        }

        private Boolean mChecked = false;
        [Stored]
        public Boolean Checked
        {
            get
            {
                return this.mChecked;
            }
            set
            {
                this.mChecked = value;
                this.DoActionChanged();
            }
        }

        private Boolean mAutoCheck = false;
        [Stored]
        public bool AutoCheck
        {
            get
            {
                return this.mAutoCheck;
            }
            set
            {
                this.mAutoCheck = value;
                this.DoActionChanged();
            }
        }

        public TAction() : base()
        {
            // Nothing
        }

        /// <summary>
        /// Each overload chains to the one with one fewer argument and then sets the extra field;
        /// for example (id, stateID, text, imageIndex, tag) sets ID, then StateID, Text, ImageIndex
        /// and finally Tag.
        /// </summary>
        public TAction( Guid aID ) : this()
        {
            this.mID = aID;
        }

        public TAction( Guid aID, Guid aStateID ) : this(aID)
        {
            this.mStateID = aStateID;
        }

        public TAction( Guid aID, String aText ) : this(aID)
        {
            this.mText = aText;
        }

        public TAction( Guid aID, Guid aStateID, String aText ) : this(aID, aStateID)
        {
            this.mText = aText;
        }

        public TAction( Guid aID, String aText, Int32 aImageIndex ) : this(aID, aText)
        {
            this.mImageIndex = aImageIndex;
        }

        public TAction( Guid aID, Guid aStateID, String aText, Int32 aImageIndex )
            : this(aID, aStateID, aText)
        {
            this.mImageIndex = aImageIndex;
        }

        public TAction( Guid aID, String aText, Int32 aImageIndex, Object aTag ) : this(aID, aText, aImageIndex)
        {
            this.mTag = aTag;
        }

        public TAction( Guid aID, Guid aStateID, String aText, Int32 aImageIndex, Object aTag )
            : this(aID, aStateID, aText, aImageIndex)
        {
            this.mTag = aTag;
        }
    }

    public class TActions : LORVEBEX.Classes.TCollection
    {
        public TActions() : base(typeof(TAction))
        {
            // Nothing
        }
    }

    /// <summary>
    /// A tree node that refers to an action by ID and may hold child links.
    /// </summary>
    public class TActionLink
    {
        private Guid mID = Guid.Empty;
        [Stored]
        public Guid ID
        {
            get
            {
                return this.mID;
            }
            
            set
            {
                this.mID = value;
            }
        }

        /// <summary>
        /// Created on first read, so reading SubLinks always yields a collection; there is no
        /// setter.
        /// </summary>
        private TActionLinks mSubLinks = null;
        [Stored]
        public TActionLinks SubLinks
        {
            get
            {
                if (this.mSubLinks == null)
                {
                    this.mSubLinks = new TActionLinks();
                }

                return this.mSubLinks;
            }
        }

        public Boolean HasSubLinks
        {
            get
            {
                // Reads the field rather than the property, so checking for children never
                // allocates an empty collection.
                return (this.mSubLinks != null) && this.mSubLinks.Count > 0;
            }
        }

        public TActionLink() : base()
        {
            // Nothing
        }
    }

    public class TActionLinks : LORVEBEX.Classes.TCollection
    {
        public TActionLinks() : base(typeof(TActionLink))
        {
            // Nothing
        }
    }

    /// <summary>
    /// All three collections are created on first access and have no setters, so callers fill the
    /// instances they receive.
    /// </summary>
    public class TFormDescriptor
    {
        private TActions mActions = null;
        [Stored]
        public TActions Actions
        {
            get
            {
                if (this.mActions == null)
                {
                    this.mActions = new TActions();
                }

                return this.mActions;
            }
        }

        private TActionLinks mMainMenu = null;
        [Stored]
        public TActionLinks MainMenu
        {
            get
            {
                if (this.mMainMenu == null)
                {
                    this.mMainMenu = new TActionLinks();
                }

                return this.mMainMenu;
            }
        }

        private TActionLinks mToolBars = null;
        [Stored]
        public TActionLinks ToolBars
        {
            get
            {
                if (this.mToolBars == null)
                {
                    this.mToolBars = new TActionLinks();
                }

                return this.mToolBars;
            }
        }

        public TFormDescriptor() : base()
        {
            // Nothing
        }
    }
}
