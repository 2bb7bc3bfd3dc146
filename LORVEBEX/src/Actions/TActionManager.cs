/*
 * Keeps a Guid-keyed registry of actions and routes each registered action's OnActions event into
 * the manager's OnProcessAction event. Registering an action stores it and subscribes
 * ActionsHandler, which forwards to the virtual ProcessAction; unregistering removes both again.
 * Controllers are attached through the manager, which creates a missing action on the way.
 * UpdateAll asks every action to raise its change notification.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;


namespace LORVEBEX.Actions
{
	public class TActionManager : IActionManager
	{
		#region OnProcessAction Delegate
		/// <summary>
		/// Maps action ID to TAction, with at most one entry per ID.
		/// </summary>
		protected Hashtable mActions;
		public event ActionsDelegate OnProcessAction;
		#endregion

		public TActionManager()
		{
			mActions = new Hashtable();
		}

		#region Protected Funktions...

		/// <summary>
		/// These overloads ignore a null argument object, so subclasses can pass on whatever
		/// arguments they received.
		/// </summary>
		protected void SetHandled(TActionArguments aActionArguments, bool aHandled, object aResult)
		{
			if (aActionArguments != null)
			{
				aActionArguments.Handled = aHandled;
				aActionArguments.Result = aResult;
			}
		}

		protected void SetHandled(TActionArguments aActionArguments)
		{
			if (aActionArguments != null)
			{
				aActionArguments.Handled = true;
			}
		}

		protected void SetHandled(TActionArguments aActionArguments, object aResult)
		{
			if (aActionArguments != null)
			{
				aActionArguments.Handled = true;
				aActionArguments.Result = aResult;
			}
		}

		#endregion

		#region Public Funktions...

		public TAction FindAction(Guid aActionID)
		{
			// Guid.Empty and unknown IDs both yield null.
			if (aActionID != Guid.Empty && mActions.Contains(aActionID))
			{
				return (TAction)mActions[aActionID];
			}
			else return null;
		}

		public virtual bool ProcessAction(object aSender, Guid aActionID, TActionArguments aActionArguments)
		{
			if (OnProcessAction == null)
			{
				return false;
			}
			bool vProcessed = false;
			// Handlers are called one by one because invoking the multicast delegate directly
			// would return only the last result. Here every handler runs and any true makes the
			// result true, while having no subscribers gives false.
			foreach (ActionsDelegate vHandler in OnProcessAction.GetInvocationList())
			{
				if (vHandler(aSender, aActionID, aActionArguments)) vProcessed = true;
			}
			return vProcessed;
		}

		#endregion

		#region IActionManager Members

		public bool ActionsHandler(object aSender, Guid aActionID, TActionArguments aActionArguments)
		{
			return ProcessAction(aSender, aActionID, aActionArguments);
		}

		public void RegisterAction(TAction aAction)
		{
			// A duplicate ID is ignored, so no action is subscribed twice; a second TAction with
			// the same ID is neither stored nor subscribed.
			if (mActions.Contains(aAction.ID))
			{
				return;
			};
			mActions.Add(aAction.ID, aAction);
			aAction.OnActions += new ActionsDelegate(ActionsHandler);
		}

		public TAction RegisterAction(Guid aActionID)
		{
			if (mActions.Contains(aActionID))
			{
				return (TAction)mActions[aActionID];
			}
			TAction vAction = new TAction(aActionID);
			RegisterAction(vAction);
			return vAction;
		}

		public void UnregisterAction(Guid aActionID)
		{
			if (!mActions.Contains(aActionID))
			{
				return;
			}
			TAction vAction = (TAction)mActions[aActionID];
			mActions.Remove(aActionID);
			// A new delegate with the same target and method compares equal, so this detaches the
			// handler added at registration.
			vAction.OnActions -= new ActionsDelegate(ActionsHandler);
		}

		public void UnregisterAction(TAction aAction)
		{
			UnregisterAction(aAction.ID);
		}

		public void RegisterController(Guid aActionID, IActionController aIActionController)
		{
			TAction vTAction;
			// A missing action is created first, so controllers may be attached before the action
			// is registered elsewhere.
			if (!mActions.Contains(aActionID))
			{
				vTAction = RegisterAction(aActionID);
			}
			else
			{
				vTAction = mActions[aActionID] as TAction;
			}
			vTAction.RegisterController(aIActionController);
		}

		public void UnregisterController(Guid aActionID, IActionController aIActionController)
		{
			if (!mActions.Contains(aActionID))
			{
				return;
			}
			TAction vTAction = mActions[aActionID] as TAction;
			vTAction.UnregisterController(aIActionController);
		}

		public virtual void UpdateAll()
		{
			// Hashtable enumeration has no defined order, so actions are notified in no particular
			// sequence.
			IDictionaryEnumerator vEnumerator = mActions.GetEnumerator();
			while (vEnumerator.MoveNext())
			{
				((TAction)((DictionaryEntry)vEnumerator.Current).Value).DoActionChanged();
			}
		}
		#endregion

		#region ToolStrip Funktions...

		public ToolStripMenuItem CreateToolStripMenuItem(Guid aActionID)
		{
			ToolStripMenuItem vItem = new ToolStripMenuItem();
			// Menu items show image and text, while toolbar buttons show only the image. Both are
			// tied to the action by a TActionToolStripItemAdapter registered as its controller.
			vItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText;
			RegisterController(aActionID, new TActionToolStripItemAdapter(vItem));
			return vItem;
		}

		public ToolStripButton CreateToolStripButton(Guid aActionID)
		{
			ToolStripButton vButton = new ToolStripButton();
			vButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
			RegisterController(aActionID, new TActionToolStripItemAdapter(vButton));
			return vButton;
		}

		#endregion
	}
}
