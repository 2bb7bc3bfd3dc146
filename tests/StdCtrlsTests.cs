/*
 * Runs StdCtrls helpers against real WinForms controls inside a form. It covers serialization of a
 * [Stored] property, page wrappers, enum flags in a checked list, list view and tree lookup by tag
 * object, text selection in a log box, and pushing and popping the wait cursor.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LORVEBEX.Tests
{
	public class TNoteBox : TextBox
	{
		/// <summary>
		/// The attribute makes Note appear in the serialized form, as "Note {abc}" shows below.
		/// </summary>
		[Stored]
		public string Note { get; set; }
	}

	public class StdCtrlsTests
	{
		[Fact]
		public void WrapsControlsAndFillsListsTreesTheLogAndTheCursor()
		{
			using (var lForm = new Form())
			{
				var lBox = new TNoteBox { Name = "Edit", Note = "abc" };
				lForm.Controls.Add(lBox);
				Assert.Contains("Note {abc}", StdCtrls.SerializeForm(lForm));
				var lPages = new StdCtrls.TPagesWrapper();
				var lPage = new StdCtrls.TPageWrapper();
				lPage.LoadFromCollection(lForm.Controls);
				lPages.PageWrappers.Add(lPage);
				Assert.Same(lBox, lPage.Controls.ControlOfName("Edit"));
				Assert.Contains("Note {abc}", lPages.SaveToString());

				var lChecks = new CheckedListBox();
				StdCtrls.EnumToCheckedListBox(lChecks, typeof(FontStyle), FontStyle.Bold | FontStyle.Underline);
				// Only the set flags Bold and Underline are checked, and reading the checks back
				// rebuilds the same flags.
				Assert.Equal(new object[] { "Bold", "Underline" }, new object[] { lChecks.CheckedItems[0], lChecks.CheckedItems[1] });
				Assert.Equal(FontStyle.Bold | FontStyle.Underline, StdCtrls.CheckedListBoxToEnum(lChecks, typeof(FontStyle)));

				var lTag = new object();
				var lList = new ListView();
				var lItem = StdCtrls.AddListViewItem(lList, null, "First", 0, lTag);
				Assert.Equal(0, StdCtrls.IndexOf(lList, "First"));
				Assert.Same(lItem, StdCtrls.FindItemByObject(lList, lTag));
				// RemoveObject finds the item by its tag, after which the lookup by text gives -1.
				StdCtrls.RemoveObject(lList, lTag);
				Assert.Equal(-1, StdCtrls.IndexOf(lList, "First"));

				var lTree = new TreeView();
				var lRoot = StdCtrls.AddTreeNode(lTree.Nodes, "Root", null);
				var lLeaf = StdCtrls.AddTreeNode(StdCtrls.AddTreeNode(lRoot.Nodes, "Branch", null).Nodes, "Leaf", lTag);
				Assert.Same(lLeaf, StdCtrls.FindNodeByObject(lTree.Nodes, lTag));
				Assert.Same(lRoot, StdCtrls.GetRootNode(lLeaf));
				Assert.True(StdCtrls.IsChildNode(lRoot, lLeaf));

				var lLog = new TextBox { Multiline = true };
				StdCtrls.LogInfoMessage(lLog, "first line");
				StdCtrls.LogInfoMessage(lLog, "second line");
				Assert.True(StdCtrls.SelectText(lLog, 1, 0, 6, false));
				Assert.Equal("second", lLog.SelectedText);
				lLog.Text = "first line\r\nsecond line\r\nthird";
				Assert.True(StdCtrls.SelectText(lLog, 2, 0, 5, true));
				Assert.Equal("third", lLog.SelectedText);

				Cursor lCursor = lBox.Cursor;
				StdCtrls.PushAndSetCursor(lBox);
				// PushAndSetCursor saves the old cursor for PopCursor to restore.
				Assert.Equal(Cursors.WaitCursor, lBox.Cursor);
				StdCtrls.PopCursor(lBox);
				Assert.Equal(lCursor, lBox.Cursor);
			}
		}
	}
}
