/*
 * Shows a [Flags] property on a PropertyGrid, opens its drop-down, and checks that the editor
 * offers every flag as a checklist item with the current flags ticked. Ticking another item and
 * closing the drop-down must store the combined value. A timer thread posts the simulated user's
 * actions to the UI thread, because the drop-down's own message loop blocks the opening click.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LORVEBEX.Editors;
using Xunit;

namespace LORVEBEX.Tests
{
	public class FlaggedEnumEditorTests
	{
		[Flags]
		public enum ESides { None = 0, Top = 1, Bottom = 2, Left = 4, Right = 8 }

		public class TBox
		{
			[Editor(typeof(TFlaggedEnumEditor), typeof(UITypeEditor))]
			public ESides Sides { get; set; }
		}

		/// <summary>
		/// Searches the control tree depth first and returns the first control that matches, or
		/// null.
		/// </summary>
		static Control Find(Control aControl, Func<Control, bool> aMatch)
		{
			foreach (Control lControl in aControl.Controls)
			{
				Control lFound = aMatch(lControl) ? lControl : Find(lControl, aMatch);
				if (lFound != null)
					return lFound;
			}
			return null;
		}

		[Fact]
		public void EditsAFlagsPropertyOnAPropertyGridAsAChecklist()
		{
			var lBox = new TBox { Sides = ESides.Top };
			string lShown = null;
			using (var lForm = new Form())
			{
				var lGrid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = lBox };
				lForm.Controls.Add(lGrid);
				lForm.Show();
				Application.DoEvents();
				// The drop-down runs its own message loop, where Mono fires no form timers: the user's
				// checks arrive as a message posted from another thread.
				Action lUser = () =>
				{
					// The checklist lives on a separate drop-down form, so every open form is
					// searched.
					var lList = (CheckedListBox)Application.OpenForms.Cast<Form>().Select(f => Find(f, c => c is CheckedListBox)).FirstOrDefault(c => c != null);
					// This runs on every timer tick, so it acts only once, on the first tick that
					// finds the list.
					if (lList == null || lShown != null)
						return;
					lShown = string.Join(",", lList.Items.Cast<object>()) + " checked " + string.Join(",", lList.CheckedItems.Cast<object>());
					// Ticking Left and then closing the drop-down commits Top|Left to the
					// property.
					lList.SetItemChecked(lList.Items.IndexOf("Left"), true);
					((IWindowsFormsEditorService)Find(lGrid, c => c is IWindowsFormsEditorService)).CloseDropDown();
				};
				// Every 100 ms the timer posts the user's actions. A BeginInvoke that throws, for
				// instance after the grid is gone, is ignored so that the timer thread does not
				// fault. The button click opens the drop-down and returns only once it closes.
				using (new System.Threading.Timer(s => { try { lGrid.BeginInvoke(lUser); } catch (Exception) { } }, null, 100, 100))
					((Button)Find(lGrid, c => c is Button && c.Visible)).PerformClick();
			}
			// The list includes None, and only Top was checked when the list opened.
			Assert.Equal("None,Top,Bottom,Left,Right checked Top", lShown);
			Assert.Equal(ESides.Top | ESides.Left, lBox.Sides);
		}
	}
}
