/*
 * Registers one action with a manager and builds a menu item and a toolbar button from it. The
 * test checks that clicks on these items reach the manager's OnProcessAction handlers. It also
 * checks that later changes to the action's text, tooltip, checked state and enabled state show on
 * the items already created. Once the action is unregistered, its items no longer reach the
 * handlers.
 */
using System;
using System.Windows.Forms;
using LORVEBEX.Actions;
using Xunit;

namespace LORVEBEX.Tests
{
	public class ActionsTests
	{
		[Fact]
		public void ItemsFollowTheActionAndClicksReachOnProcessAction()
		{
			Guid lID = Guid.NewGuid();
			TActionManager lManager = new TActionManager();
			TAction lAction = new TAction(lID, "Open", -1);
			lManager.RegisterAction(lAction);
			Guid lProcessed = Guid.Empty;
			lManager.OnProcessAction += (aSender, aActionID, aArguments) => { lProcessed = aActionID; return true; };
			// This second handler answers false, yet ProcessAction still returns true, so a later
			// false does not cancel the first handler's true.
			lManager.OnProcessAction += (aSender, aActionID, aArguments) => false;
			Assert.True(lManager.ProcessAction(null, lID, null));
			using (Form lForm = new Form())
			{
				ToolStripMenuItem lItem = lManager.CreateToolStripMenuItem(lID);
				ToolStripButton lButton = lManager.CreateToolStripButton(lID);
				MenuStrip lMenu = new MenuStrip();
				lMenu.Items.Add(lItem);
				ToolStrip lTools = new ToolStrip();
				lTools.Items.Add(lButton);
				lForm.Controls.Add(lMenu);
				lForm.Controls.Add(lTools);
				lForm.Show();
				Assert.Equal("Open", lItem.Text);

				lButton.PerformClick();
				Assert.Equal(lID, lProcessed);

				lAction.Text = "Close";
				lAction.ToolTip = "Closes";
				lAction.Checked = true;
				lAction.Enabled = false;
				// The items were created before these four changes, so the values are read back
				// from them to show they follow the action.
				Assert.Equal(new object[] { "Close", "Closes", CheckState.Checked, false }, new object[] { lItem.Text, lItem.ToolTipText, lButton.CheckState, lButton.Enabled });

				// The action is enabled again before the click, so that only unregistering it
				// keeps the click from reaching the handler.
				lAction.Enabled = true;
				lProcessed = Guid.Empty;
				lManager.UnregisterAction(lID);
				lItem.PerformClick();
				Assert.Equal(Guid.Empty, lProcessed);
				lForm.Close();
			}
		}
	}
}
