/*
 * Wraps a WinForms ToolStripItem as an IActionController. When an action calls
 * InvokeActionChangedHandler, the adapter copies that action's state onto the item, skipping each
 * property that the EPreventUpdate value given at construction blocks through Tools.CanUpdate. A
 * click on the item raises OnActions with DefaultAction, which TAction.RegisterController connects
 * to that action's ActionsHandler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LORVEBEX.Classes;

namespace LORVEBEX.Actions
{
    public class TActionToolStripItemAdapter : IActionController
    {
        /// <summary>
        /// Fixed at construction; the second constructor sets it and nothing changes it afterward.
        /// </summary>
        private EPreventUpdate mPeventUpdate = EPreventUpdate.None;
        public EPreventUpdate PeventUpdate
        {
            get { return this.mPeventUpdate; }
        }

        private ToolStripItem mWrappedToolStripItem = null;
        public ToolStripItem WrappedToolStripItem
        {
            get { return this.mWrappedToolStripItem; }
        }

        public event ActionsDelegate OnActions = null;

        /// <summary>
        /// A null item throws ArgumentNullException; otherwise the item's Click is wired at once,
        /// so clicks are forwarded from creation on.
        /// </summary>
        public TActionToolStripItemAdapter( ToolStripItem aWrappedToolStripItem )
        {
            if (aWrappedToolStripItem == null)
            {
                throw new System.ArgumentNullException("LORVEBEX.Actions.TActionToolStripItemAdapter");
            }

            this.mWrappedToolStripItem = aWrappedToolStripItem;
            this.mWrappedToolStripItem.Click += new EventHandler(this.mWrappedToolStripItem_Click);
        }

        public TActionToolStripItemAdapter( ToolStripItem aWrappedToolStripItem, EPreventUpdate aEPeventUpdate ) :
            this(aWrappedToolStripItem)
        {
            this.mPeventUpdate = aEPeventUpdate;
        }

        private Guid mDefaultAction = Guid.Empty;
        public Guid DefaultAction
        {
            get { return this.mDefaultAction; }
            set { this.mDefaultAction = value; }
        }

        public virtual void InvokeActionChangedHandler( TAction aAction )
        {
            if (LORVEBEX.Actions.Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Text))
            {
                this.mWrappedToolStripItem.Text = aAction.Text;
            }

            if (LORVEBEX.Actions.Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.ToolTip))
            {
                this.mWrappedToolStripItem.ToolTipText = aAction.ToolTip;
            }

            if (LORVEBEX.Actions.Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Enabled))
            {
                this.mWrappedToolStripItem.Enabled = aAction.Enabled;
            }

            if (LORVEBEX.Actions.Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.ImageIndex))
            {
                // The item's ImageIndex is set first, then Image is set from
                // Global.SmallImageList; with a list of 10 images, index 3 shows image 3, while 12
                // or the default -1 falls outside 0..9 and clears the image.
                this.mWrappedToolStripItem.ImageIndex = aAction.ImageIndex;

                if (LORVEBEX.Tools.Between(aAction.ImageIndex, 0, Global.SmallImageList.Images.Count - 1))
                {
                    this.mWrappedToolStripItem.Image = Global.SmallImageList.Images[aAction.ImageIndex];
                }
                else
                {
                    this.mWrappedToolStripItem.Image = null;
                }
            }

            // Only menu items and toolstrip buttons have a check state, so Checked is ignored for
            // every other item type.
            if (this.mWrappedToolStripItem is ToolStripMenuItem && LORVEBEX.Actions.Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Checked))
            {
                (this.mWrappedToolStripItem as ToolStripMenuItem).CheckState = (aAction.Checked) ?
                    CheckState.Checked : CheckState.Unchecked;
            }
            else if (this.mWrappedToolStripItem is ToolStripButton && LORVEBEX.Actions.Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Checked))
            {
                (this.mWrappedToolStripItem as ToolStripButton).CheckState = (aAction.Checked) ?
                    CheckState.Checked : CheckState.Unchecked;
            }

            if (LORVEBEX.Actions.Tools.CanUpdate(this.PeventUpdate, EPreventUpdate.Visible))
            {
                this.mWrappedToolStripItem.Visible = aAction.Visible;
            }
        }

        /// <summary>
        /// The click is dropped when nobody listens or no default action is bound; the adapter
        /// passes itself as sender, which satisfies ActionsHandler's non-null check, and sends null
        /// arguments.
        /// </summary>
        private void mWrappedToolStripItem_Click( object sender, EventArgs aEventArgs )
        {
            if ((this.OnActions != null) && (this.DefaultAction != Guid.Empty))
            {
                this.OnActions(this, this.DefaultAction, null);
            }
        }
    }
}
