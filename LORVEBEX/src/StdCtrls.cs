/*
 * StdCtrls collects static WinForms helpers. TFormWrapper and TPagesWrapper copy controls into
 * Stored collections and turn them into a string through Filer, then read them back. The other
 * helpers bind an enum's names to a CheckedListBox, pick out selected items and their Tag objects
 * in ListView and TreeView, find nodes, items and controls by name or Tag, select text by line and
 * column, and move focus. A single process-wide stack stores cursors, so PushCursor and PopCursor
 * calls must pair up in last-in, first-out order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using System.Security.Principal;

namespace LORVEBEX
{
    /// <summary>
    /// 
    /// </summary>
    public static class StdCtrls
    {
        #region TFormWrapper

        /// <summary>
        /// 
        /// </summary>
        public class TFormWrapper
        {
            #region Fields.Private

            /// <summary>
            /// mForm is the form whose direct children are copied out and later re-added. mControls
            /// is the staging list that Filer reads and writes.
            /// </summary>
            private Form mForm;
            private LORVEBEX.Classes.TMixCollection mControls;

            #endregion

            #region Properties.Public

            /// <summary>
            /// 
            /// </summary>
            [Browsable(false), Stored]
            public Form Form
            {
                get { return mForm; }
            }
        
            /// <summary>
            /// 
            /// </summary>
            [Stored, Browsable(false)]
            public LORVEBEX.Classes.TMixCollection Controls
            {
                get { return mControls; }
            }

            #endregion

            #region Constructors&Destructors

            /// <summary>
            /// 
            /// </summary>
            /// <param name="aForm"></param>
            public TFormWrapper(Form aForm)
            {
                mForm = aForm;
                mControls = new LORVEBEX.Classes.TMixCollection();
                // The staging list's ItemType is set to typeof(object) rather than to a control
                // type.
                mControls.ItemType = typeof(object);
            }
             
            #endregion

            #region Methods.Public

            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public string Serialize()
            {
                int Index;

                // Clearing first stops repeated Serialize calls on the same wrapper from piling up
                // earlier snapshots.
                mControls.Clear();
                
                // Only the form's direct children are copied; nested controls are not walked here.
                for (Index = 0; Index < mForm.Controls.Count; Index++)
                    mControls.Add(mForm.Controls[Index]);

                // Filer writes this wrapper, whose Form and Controls properties carry the Stored
                // attribute, and returns the resulting string.
                return Filer.WriteProperties(this, null);
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="aSource"></param>
            public void Deserialize(string aSource)
            {
                int Index;

                // Properties are read into the wrapper first, so mControls holds the read controls
                // before any are attached. The form is not cleared, so they are added after
                // whatever controls it already has.
                Filer.ReadProperties(this, aSource, null);
                
                // Each stored entry is cast with as Control before it is added to the form.
                for (Index = 0; Index < mControls.Count; Index++)
                    mForm.Controls.Add(mControls[Index] as Control);
            }

            #endregion
        }

        #endregion
        #region TControls

        /// <summary>
        /// 
        /// </summary>
        public class TControls : LORVEBEX.Classes.TMixCollection
        {
            /// <summary>
            /// 
            /// </summary>
            public TControls() : 
                base()
            {
                // ItemType is set to Control here, unlike TFormWrapper's staging list, which uses
                // object.
                ItemType = typeof(Control);
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="aName"></param>
            /// <returns></returns>
            public Control ControlOfName(string aName)
            {
                int Index;
                Control ltControl;

                // This is a linear scan that returns the first match. string.Equals is
                // case-sensitive, and entries that are not controls are skipped.
                for (Index = 0; Index < this.Count; Index++)
                {
                    ltControl = this[Index] as Control;
                    if (ltControl != null)
                        if (ltControl.Name.Equals(aName))
                            return ltControl;
                }

                // No control with that exact name was found.
                return null;
            }
        }

        #endregion
        #region TPageWrapper

        /// <summary>
        /// 
        /// </summary>
        public class TPageWrapper : LORVEBEX.Classes.TObject
        {
            #region Fields.Private

            /// <summary>
            /// The page's controls are kept in a collection marked Stored, so Filer writes them
            /// along with the page.
            /// </summary>
            private TControls mControls;

            #endregion

            #region Properties.Public

            /// <summary>
            /// 
            /// </summary>
            [Stored, Browsable(false)]
            public TControls Controls
            {
                get { return mControls; }
            }

            #endregion

            #region Constructors&Destructors

            /// <summary>
            /// 
            /// </summary>
            public TPageWrapper() : 
                base()
            {
                mControls = new TControls();
            }

            #endregion

            #region Methods.Public

            /// <summary>
            /// 
            /// </summary>
            /// <param name="aControls"></param>
            public void LoadFromCollection(Control.ControlCollection aControls)
            {
                int Index;

                // The list is replaced, not merged, on each load.
                mControls.Clear();
                
                // Only direct children are copied, in collection order.
                for (Index = 0; Index < aControls.Count; Index++)
                    mControls.Add(aControls[Index]);                
            }

            /// <summary>
            /// 
            /// </summary>
            /// <param name="aControls"></param>
            public void AddToCollection(Control.ControlCollection aControls)
            {
                int Index;

                // Controls are appended without clearing aControls. WinForms removes a control
                // from its previous parent when it is added to a new collection.
                for (Index = 0; Index < mControls.Count; Index++)
                    aControls.Add(mControls[Index] as Control);
            }
            
            #endregion
        }
        
        /// <summary>
        /// 
        /// </summary>
        public class TPageWrappers : LORVEBEX.Classes.TCollection
        {
            #region Constructors&Destructors

            /// <summary>
            /// 
            /// </summary>
            public TPageWrappers() : 
                base()        
            {
                // TPageWrapper is set as this collection's item type.
                ItemType = typeof(TPageWrapper);
            }
            
            #endregion
        }
        
        /// <summary>
        /// 
        /// </summary>
        public class TPagesWrapper
        {
            #region Fields.Private

            private TPageWrappers mPageWrappers;

            #endregion

            #region Properties.Public

            /// <summary>
            /// 
            /// </summary>
            [Stored]
            public TPageWrappers PageWrappers
            {
                get { return mPageWrappers; }
            }

            #endregion

            #region Constructors&Destructors

            /// <summary>
            /// 
            /// </summary>
            public TPagesWrapper() : 
                base()
            {
                // The page list is created once and exposed read-only, so loading fills this same
                // instance.
                mPageWrappers = new TPageWrappers();
            }

            #endregion

            #region Methods.Public

            /// <summary>
            /// 
            /// </summary>
            /// <returns></returns>
            public string SaveToString()
            {
                // The page list is written through its Stored property.
                return Filer.WriteProperties(this, null);
            }
            
            /// <summary>
            /// 
            /// </summary>
            /// <param name="aSource"></param>
            public void LoadFromString(string aSource)
            {
                // Reading fills the page wrappers but attaches no controls;
                // TPageWrapper.AddToCollection does that.
                Filer.ReadProperties(this, aSource, null);
            }
            
            #endregion
        }
        
        #endregion        
        #region Fields.Private

        /// <summary>
        /// One stack is shared by every control in the process. Entries are bare Cursor values that
        /// do not record which control pushed them.
        /// </summary>
        private static System.Collections.Stack mCursors;

        #endregion

        #region Methods.Private

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private static System.Collections.Stack GetCursors()
        {
            // The stack is created on first use.
            if (mCursors == null) mCursors = new System.Collections.Stack();
            return mCursors;
        }

        #endregion
        #region Properties.Private

        /// <summary>
        /// 
        /// </summary>
        private static System.Collections.Stack Cursors
        {
            // Every cursor helper goes through this property, so the stack exists before any Push
            // or Pop.
            get { return GetCursors(); }
        }

        #endregion
        #region Constructors&Destructors

        /// <summary>
        /// 
        /// </summary>
        static StdCtrls()
        {
        }

        #endregion
        #region Methods.Public

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aCheckedListBox"></param>
        /// <param name="aEnumType"></param>
        /// <param name="aValue"></param>
        /// <param name="aFilter"></param>
        public static void EnumToCheckedListBox(
            CheckedListBox aCheckedListBox, Type aEnumType, object aValue, object aFilter)
        {
            int FromIndex, ToIndex;
            bool FChecked;
            string[] FWholeArr, FFilteredArr;
            
            // Without a filter, every name of the enum is offered. With a filter, only the names
            // TypInfo.GetEnumValues yields for aFilter are offered.
            if (aFilter == null)
	        {
                FWholeArr = TypInfo.GetAllEnumItems(aEnumType);
                // If no names come back, the method returns before the list is cleared, leaving
                // the box unchanged.
                if (FWholeArr == null) return;
	        }
	        else
	        {
                FWholeArr = TypInfo.GetEnumValues(aEnumType, aFilter);
                if (FWholeArr == null) return;
	        }
	        
            // The names yielded for aValue decide which entries are checked; null is treated as
            // "none checked".
            FFilteredArr = TypInfo.GetEnumValues(aEnumType, aValue);
            if (FFilteredArr == null) FFilteredArr = new string[0];
            
            // The box is cleared only after both name lists are in hand.
            aCheckedListBox.Items.Clear();

            // Each offered name is checked if an exactly equal string appears in the value list.
            // For example, offered {A, B, C} with value {B} gives A unchecked, B checked and C
            // unchecked.
            for (FromIndex = 0; FromIndex < FWholeArr.Length; FromIndex++)
            {
                FChecked = false;
                for (ToIndex = 0; ToIndex < FFilteredArr.Length; ToIndex++)
                    if (FWholeArr[FromIndex].Equals(FFilteredArr[ToIndex]))                        
                    {
                        FChecked = true;
                        break;
                    }

                aCheckedListBox.Items.Add(FWholeArr[FromIndex], FChecked);
            }            
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aCheckedListBox"></param>
        /// <param name="aEnumType"></param>
        /// <param name="aValue"></param>
        public static void EnumToCheckedListBox(
            CheckedListBox aCheckedListBox, Type aEnumType, object aValue)
        {
            EnumToCheckedListBox(aCheckedListBox, aEnumType, aValue, null);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aCheckedListBox"></param>
        /// <param name="aEnumType"></param>
        /// <returns></returns>
        public static object CheckedListBoxToEnum(
            CheckedListBox aCheckedListBox, Type aEnumType)
        {
            int Index;
            string FValue;
            object FResult = null;

            FValue = "";
            // Checked items are joined in display order. Tools.Iif receives ", " with the
            // condition that more checked items follow.
            for (Index = 0; Index < aCheckedListBox.CheckedItems.Count; Index++)
                FValue += aCheckedListBox.CheckedItems[Index].ToString() +
                    Tools.Iif(Index < aCheckedListBox.CheckedItems.Count - 1, ", ");
            
            // With nothing checked there is no text to convert, so the result comes from
            // Reflection.CreateClass for the enum type.
            if (String.IsNullOrEmpty(FValue))            
                return Reflection.CreateClass(aEnumType);

            // A failed conversion returns null, which is distinct from the nothing-checked result
            // above.
            if (TypInfo.ConvertValue(aEnumType, FValue, ref FResult))
                return FResult;
            else
                return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <param name="aValue"></param>
        public static int IndexOf(ListView aListView, string aValue)
        {
            int Index;

            // Returns the index of the first item whose Text matches exactly (case-sensitive), or
            // -1 if none does.
            for (Index = 0; Index < aListView.Items.Count; Index++)
                if (aListView.Items[Index].Text.Equals(aValue))
                    return Index;

            return -1;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aNodes"></param>
        /// <param name="aText"></param>
        /// <param name="aTag"></param>
        /// <param name="aImageIndex"></param>
        /// <returns></returns>
        public static TreeNode AddTreeNode(
            TreeNodeCollection aNodes, string aText, object aTag, int aImageIndex)
        {
            TreeNode FTreeNode = new TreeNode(aText);

            FTreeNode.Tag = aTag;
            FTreeNode.ImageIndex = aImageIndex;
            // Using the same index when selected keeps the icon from changing on selection.
            FTreeNode.SelectedImageIndex = aImageIndex;

            // The node is appended at the end of the collection and returned for further setup.
            aNodes.Add(FTreeNode);

            return FTreeNode;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aNodes"></param>
        /// <param name="aText"></param>
        /// <param name="aTag"></param>
        /// <returns></returns>
        public static TreeNode AddTreeNode(
            TreeNodeCollection aNodes, string aText, object aTag)
        {
            // -1 is passed as the image index.
            return AddTreeNode(aNodes, aText, aTag, -1);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aNodes"></param>
        /// <param name="aInstance"></param>
        /// <returns></returns>
        public static TreeNode AddTreeNode(TreeNodeCollection aNodes, 
            LORVEBEX.Classes.TObject aInstance)
        {
            // The node shows the object's Name, and its Tag holds the object itself.
            return AddTreeNode(aNodes, aInstance.Name, aInstance, aInstance.ImageIndex);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <param name="aListViewGroup"></param>
        /// <param name="aText"></param>
        /// <param name="aImageIndex"></param>
        /// <param name="aTag"></param>
        /// <returns></returns>
        public static ListViewItem AddListViewItem(ListView aListView, 
            ListViewGroup aListViewGroup, string aText, int aImageIndex, object aTag)
        {
            ListViewItem FListViewItem;
            
            // Items.Add returns the newly created item.
            FListViewItem = 
                aListView.Items.Add(aText);

            // A null group leaves the item without an explicit group.
            FListViewItem.Group = aListViewGroup;  
            FListViewItem.ImageIndex = aImageIndex;
            FListViewItem.Tag = aTag;            

            return FListViewItem;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <param name="aListViewGroup"></param>
        /// <param name="aInstance"></param>
        /// <returns></returns>
        public static ListViewItem AddListViewItem(ListView aListView, 
            ListViewGroup aListViewGroup, LORVEBEX.Classes.TObject aInstance)
        {
            // The item text is ClassAlias, unlike the tree-node overload, which uses Name.
            return AddListViewItem(aListView, aListViewGroup, aInstance.ClassAlias, 
                aInstance.ImageIndex, aInstance);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTextBoxBase"></param>
        /// <param name="aLine"></param>
        /// <param name="aColumn"></param>
        /// <param name="aLength"></param>
        /// <param name="aScrollToCaret"></param>
        public static bool SelectText(TextBoxBase aTextBoxBase, int aLine, 
            int aColumn, int aLength, bool aScrollToCaret)
        {
            // Start accumulates the character offset of the first character of line aLine, which
            // is zero-based.
            int Index, Start = 0;

            // A line number beyond the text reports false without touching the selection.
            if (aLine > aTextBoxBase.Lines.Length) return false;
            
            // Each line adds its separator, one character or a CR LF pair; e.g. lines "ab","cde"
            // put line 1 at offset 3, or at 4 after a CR LF.
            for (Index = 0; Index < aLine; Index++)
            {
                Start = Start + aTextBoxBase.Lines[Index].Length + 1;
                if (String.CompareOrdinal(aTextBoxBase.Text, Start - 1, "\r\n", 0, 2) == 0) Start++;
            }

            // A column beyond the text reports false; a position exactly at the end is allowed.
            if (Start + aColumn > aTextBoxBase.TextLength) return false;            

            if (aScrollToCaret)
            {
                // Math.Min with 0 gives a zero-length selection whenever Start is within the text,
                // so this only moves the caret to the line start to scroll there first.
                aTextBoxBase.Select(Start, System.Math.Min(aTextBoxBase.TextLength - Start, 0));
                aTextBoxBase.ScrollToCaret();
            }

            Start += aColumn;
            // The length is clipped to the remaining text. For example, with TextLength 10, Start
            // 7 and aLength 5, 3 characters are selected.
            aTextBoxBase.Select(Start, System.Math.Min(aTextBoxBase.TextLength - Start, aLength));
            
            return true;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTextBoxBase"></param>
        public static void ScrollToEnd(TextBoxBase aTextBoxBase)
        {
            // A zero-length selection at the end puts the caret there, so ScrollToCaret shows the
            // last line.
            aTextBoxBase.Select(aTextBoxBase.Text.Length, 0);
            aTextBoxBase.ScrollToCaret();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTextBoxBase"></param>
        /// <param name="aMessage"></param>
        public static void LogInfoMessage(TextBoxBase aTextBoxBase, string aMessage)
        {
            // The whole text is reassigned with the message and Constants.CrLf added; the box is
            // then scrolled and Threads.ProcessMessages is called.
            aTextBoxBase.Text = aTextBoxBase.Text + aMessage + Constants.CrLf;
            ScrollToEnd(aTextBoxBase);
            Threads.ProcessMessages();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTextBoxBase"></param>
        /// <param name="aLogInfoEventArgument"></param>
        public static void LogInfoMessage(TextBoxBase aTextBoxBase, 
            LORVEBEX.Types.TLogInfoEventArgument aLogInfoEventArgument)
        {
            // Only the Message of the argument is written.
            LogInfoMessage(aTextBoxBase, aLogInfoEventArgument.Message);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aForm"></param>
        /// <returns></returns>
        public static string SerializeForm(Form aForm)
        {
            // A fresh wrapper is made for each call, so no state carries over between calls.
            TFormWrapper FFormWrapper = new TFormWrapper(aForm);

            return FFormWrapper.Serialize();
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aForm"></param>
        /// <param name="aSource"></param>
        public static void DeserializeForm(Form aForm, string aSource)
        {
            // Controls read from aSource are added after the form's existing controls.
            TFormWrapper FFormWrapper = new TFormWrapper(aForm);           
            FFormWrapper.Deserialize(aSource);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aItems"></param>
        /// <returns></returns>
        public static string ItemsToString(System.Windows.Forms.ComboBox.ObjectCollection aItems)
        {
            // Filer.WriteStrings turns the item collection into a single string.
            return Filer.WriteStrings(aItems);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aItems"></param>
        /// <param name="aSource"></param>
        public static void StringToItems(System.Windows.Forms.ComboBox.ObjectCollection aItems, string aSource)
        {
            // Clearing first means the items afterwards are exactly those read from aSource.
            aItems.Clear();
            Filer.ReadStrings(aItems, aSource);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControl"></param>
        public static void PushCursor(Control aControl)
        {
            // A null control pushes nothing; the matching PopCursor with null also pops nothing,
            // so the stack stays balanced.
            if (aControl == null) return;
            Cursors.Push(aControl.Cursor);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControl"></param>
        /// <param name="aCursor"></param>
        public static void PushAndSetCursor(Control aControl, Cursor aCursor)
        {
            if (aControl == null) return;
            PushCursor(aControl);
            // The current cursor is saved before it is replaced, so PopCursor can restore it.
            aControl.Cursor = aCursor;   
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControl"></param>
        public static void PushAndSetCursor(Control aControl)
        {
            // With no cursor given, the wait cursor is used.
            PushAndSetCursor(aControl, System.Windows.Forms.Cursors.WaitCursor);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControl"></param>
        public static void PopCursor(Control aControl)
        {
            if (aControl == null) return;
            // Pops the most recent entry whichever control pushed it. Calls that are not paired
            // last-in, first-out give a control another control's cursor, and Stack.Pop on an
            // empty stack throws InvalidOperationException.
            aControl.Cursor = (Cursor)Cursors.Pop();            
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControls"></param>
        /// <param name="aName"></param>
        /// <returns></returns>
        public static Control FindControl(Control.ControlCollection aControls, string aName)
        {
            int Index;

            // Only direct children are searched, and the first name that matches exactly
            // (case-sensitive) wins.
            for (Index = 0; Index < aControls.Count; Index++)
                if (aControls[Index].Name.Equals(aName))
                    return aControls[Index];

            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aHostControl"></param>
        /// <param name="aChildConrol"></param>
        public static void InsertControl(Control aHostControl, Control aChildConrol)
        {
            // Null arguments or a control already hosted are ignored, so repeated calls neither
            // throw nor reorder.
            if (aHostControl == null || aChildConrol == null ||
                aHostControl.Controls.Contains(aChildConrol))
                return;
                
            aHostControl.Controls.Add(aChildConrol);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aHostControl"></param>
        /// <param name="aChildConrol"></param>
        public static void RemoveControl(Control aHostControl, Control aChildConrol)
        {
            // Only a control that is actually hosted is removed; anything else is ignored.
            if (aHostControl == null || aChildConrol == null ||
                !aHostControl.Controls.Contains(aChildConrol))
                return;
                
            aHostControl.Controls.Remove(aChildConrol);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aHostControl"></param>
        public static void RemoveControls(Control aHostControl)
        {
            if (aHostControl == null) return;
            // Removing at index 0 until the collection is empty avoids the index shift a forward
            // loop would hit. Removed controls are detached, not disposed.
            while (aHostControl.Controls.Count > 0) 
                aHostControl.Controls.RemoveAt(0);    
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <param name="aMouseEventArgs"></param>
        public static void SetSelectedItem(ListView aListView, MouseEventArgs aMouseEventArgs)
        {
            ListViewItem FListViewItem;

            // Mouse event coordinates are relative to the list view's client area, which is what
            // GetItemAt expects.
            FListViewItem = aListView.GetItemAt(aMouseEventArgs.X, aMouseEventArgs.Y);
            if (FListViewItem != null)
            {
                // In MultiSelect mode, any items already selected stay selected.
                FListViewItem.Selected = true;
                FListViewItem.Focused = true;
            }
            else
                aListView.SelectedItems.Clear();
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <returns></returns>
        public static bool IsSelectedItem(ListView aListView)
        {
            // Only exactly one selected item counts; none, several, or a null list view give
            // false.
            if (aListView == null || aListView.SelectedItems.Count != 1)
                return false;

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <returns></returns>
        public static ListViewItem GetSelectedItem(ListView aListView)
        {
            // Index 0 is in range because exactly one item is selected.
            if (IsSelectedItem(aListView))
                return aListView.SelectedItems[0];
            else
                return null;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <returns></returns>
        public static object GetSelectedObject(ListView aListView)
        {
            ListViewItem FListViewItem = GetSelectedItem(aListView);

            // The selected item's Tag is returned, or null when nothing is selected.
            return FListViewItem == null ? null : FListViewItem.Tag;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <returns></returns>
        public static bool IsSelectedObject(ListView aListView)
        {
            // A selected item whose Tag is null counts as no selected object.
            return GetSelectedObject(aListView) != null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <param name="aObject"></param>
        public static void RemoveObject(ListView aListView, object aObject)
        {
            int Index;

            // A null list view is ignored.
            if (aListView == null) return;
            // Tags are compared by reference. The loop stops after the first removal, so later
            // duplicates stay and the index shift after RemoveAt does not matter.
            for (Index = 0; Index < aListView.Items.Count; Index++)
                if (aListView.Items[Index].Tag == aObject)
                { aListView.Items.RemoveAt(Index); break; }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <param name="aInstance"></param>
        /// <returns></returns>
        public static ListViewItem FindItemByObject(ListView aListView, object aInstance)
        {
            int Index;
            
            // Returns the first item whose Tag is the same reference, or null if none matches.
            for (Index = 0; Index < aListView.Items.Count; Index++)
                if (aListView.Items[Index].Tag == aInstance)
                    return aListView.Items[Index];

            return null;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTreeView"></param>
        /// <returns></returns>
        public static TreeNode GetSelectedNode(TreeView aTreeView)
        {
            // A null tree view gives null instead of throwing.
            return aTreeView == null ? null : aTreeView.SelectedNode;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTreeView"></param>
        /// <returns></returns>
        public static bool IsSelectedNode(TreeView aTreeView)
        {
            // True whenever the tree view has a selected node.
            return GetSelectedNode(aTreeView) != null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTreeNode"></param>
        /// <returns></returns>
        public static bool IsRootNode(TreeNode aTreeNode)
        {
            // A node without a parent is a top-level node of its tree view.
            return aTreeNode.Parent == null;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTreeNode"></param>
        /// <returns></returns>
        public static TreeNode GetRootNode(TreeNode aTreeNode)
        {
            // Follows Parent links upward until it reaches a node that has none.
            if (aTreeNode == null)
                return null;
            else
                if (IsRootNode(aTreeNode))
                    return aTreeNode;
                else
                    return GetRootNode(aTreeNode.Parent);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aParentTreeNode"></param>
        /// <param name="aChildTreeNode"></param>
        /// <returns></returns>
        public static bool IsChildNode(TreeNode aParentTreeNode, TreeNode aChildTreeNode)
        {
            // Reaching the top without a match means the node is not a descendant.
            if (aChildTreeNode == null) return false;
            // Any ancestor counts, not only the direct parent: a grandparent also returns true. A
            // null aParentTreeNode gives true for any non-null node, because every walk ends at a
            // node whose Parent is null.
            if (aParentTreeNode == aChildTreeNode.Parent) return true;
            return IsChildNode(aParentTreeNode, aChildTreeNode.Parent);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTreeNodes"></param>
        /// <param name="aInstance"></param>
        /// <returns></returns>
        public static TreeNode FindNodeByObject(TreeNodeCollection aTreeNodes, object aInstance)
        {
            int Index;
            TreeNode FTreeNode;

            // Depth-first search: each node is checked before its subtree, and its subtree before
            // its next sibling. Tags are compared by reference.
            for (Index = 0; Index < aTreeNodes.Count; Index++)
            {
                if (aTreeNodes[Index].Tag == aInstance) return aTreeNodes[Index];
                FTreeNode = FindNodeByObject(aTreeNodes[Index].Nodes, aInstance);
                if (FTreeNode != null) return FTreeNode;
            }

            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControl"></param>
        /// <param name="aX"></param>
        /// <param name="aY"></param>
        /// <returns></returns>
        public static Point PointToClient(Control aControl, int aX, int aY)
        {
            // Converts screen coordinates to coordinates relative to aControl's client area.
            return aControl.PointToClient(new Point(aX, aY));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTreeView"></param>
        /// <param name="aX"></param>
        /// <param name="aY"></param>
        /// <param name="aForcePointToClient"></param>
        /// <returns></returns>
        public static TreeNode GetHitNode(TreeView aTreeView, int aX, int aY,
            bool aForcePointToClient)
        {
            // Pass true for screen coordinates, such as the X and Y of DragEventArgs; pass false
            // for client coordinates, such as those from mouse events.
            if (aTreeView == null) return null;
            return aForcePointToClient ?
                aTreeView.GetNodeAt(PointToClient(aTreeView, aX, aY)) :
                aTreeView.GetNodeAt(aX, aY);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTreeView"></param>
        /// <returns></returns>
        public static object GetSelectedObject(TreeView aTreeView)
        {
            // The IsSelectedNode check comes first, so SelectedNode is never null when its Tag is
            // read.
            return IsSelectedNode(aTreeView) ? aTreeView.SelectedNode.Tag : null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aTreeView"></param>
        /// <returns></returns>
        public static bool IsSelectedObject(TreeView aTreeView)
        {
            return GetSelectedObject(aTreeView) != null;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aIDataObject"></param>
        /// <returns></returns>
        public static System.Windows.Forms.ListViewItem GetDraggedListViewItem(IDataObject aIDataObject)
        {
            // Gives null when the drag data holds no ListViewItem.
            return aIDataObject.GetData(typeof(ListViewItem)) as ListViewItem;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aIDataObject"></param>
        /// <returns></returns>
        public static System.Windows.Forms.TreeNode GetDraggedTreeNode(IDataObject aIDataObject)
        {
            // Gives null when the drag data holds no TreeNode.
            return aIDataObject.GetData(typeof(TreeNode)) as TreeNode;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListView"></param>
        /// <param name="aCollection"></param>
        public static void LoadListViewFromObjects(ListView aListView, LORVEBEX.Classes.TCollection aCollection)
        {
            int Index;
            ListViewItem FListViewItem;
            LORVEBEX.INamed FNamed;

            // The list is cleared before the null check, so a null collection leaves it empty.
            aListView.Items.Clear();

            if (aCollection == null) return;

            for (Index = 0; Index < aCollection.Count; Index++)
            {
                // Items that are not INamed get a positional caption; the third item, for example,
                // reads "Item #2".
                FNamed = aCollection[Index] as LORVEBEX.INamed;
                if (FNamed != null)
                    FListViewItem = aListView.Items.Add(FNamed.Name);
                else
                    FListViewItem = aListView.Items.Add("Item #" + Index.ToString());
                
                // The item's Tag holds the collection entry, which is what GetSelectedObject later
                // returns.
                FListViewItem.Tag = aCollection[Index];
            }            
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControl"></param>
        /// <returns></returns>
        public static bool IsRootControl(Control aControl)
        {
            // A control without a parent is at the top of its control tree.
            return aControl.Parent == null;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControl"></param>
        /// <returns></returns>
        public static Control GetRootControl(Control aControl)
        {
            // Follows Parent links up to the top-level control.
            if (aControl == null)
                return null;
            else
                if (IsRootControl(aControl))
                    return aControl;
                else
                    return GetRootControl(aControl.Parent);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aControl"></param>
        /// <param name="aForward"></param>
        /// <returns></returns>
        public static bool SelectNextControl(Control aControl, bool aForward)
        {
            // Climbs until the parent has TabStop set or is itself top-level, then asks that
            // parent to move focus past aControl, with tabStopOnly false, nested true and wrap
            // true. For example, a button inside a non-tab-stop panel inside a non-tab-stop group
            // box on a form ends as the form selecting the control after the group box.
            if ((aControl != null) && (aControl.Parent != null))
                if (aControl.Parent.TabStop || 
                    aControl.Parent.Parent == null) // root has to be focused as well
                    return aControl.Parent.SelectNextControl(aControl, 
                        aForward, false, true, true);
                else
                    return SelectNextControl(aControl.Parent, aForward);
            // A null control, or one without a parent, cannot move focus.
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static bool IsShiftPressed()
        {
            // This is a bit test, so it is also true while other modifier keys are held with
            // Shift.
            return ((Control.ModifierKeys & Keys.Shift) != 0);
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static bool IsControlPressed()
        {
            // True whenever Ctrl is among the modifier keys held.
            return ((Control.ModifierKeys & Keys.Control) != 0);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aToolStripItem"></param>
        /// <param name="aInageIndex"></param>
        public static void SetSmallImage(System.Windows.Forms.ToolStripItem aToolStripItem, int aInageIndex)
        {
            // ImageIndex is stored as given. The Image is taken from Global.SmallImageList only
            // when Tools.Between accepts the index for the range 0 to Count - 1; otherwise it is
            // cleared. For example, with 3 images, index 3 clears it.
            aToolStripItem.ImageIndex = aInageIndex;
            if (Tools.Between(aInageIndex, 0, LORVEBEX.Global.SmallImageList.Images.Count - 1))
                aToolStripItem.Image = LORVEBEX.Global.SmallImageList.Images[aInageIndex];
            else
                aToolStripItem.Image = null;
        }
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="aToolStripItem"></param>
        /// <param name="aInageIndex"></param>
        public static void SetLargeImage(System.Windows.Forms.ToolStripItem aToolStripItem, int aInageIndex)
        {
            aToolStripItem.ImageIndex = aInageIndex;
            // The image comes from Graphics.GetLargeImage for the same index.
            aToolStripItem.Image = LORVEBEX.Graphics.GetLargeImage(aInageIndex);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aListViewGroupCollection"></param>
        /// <param name="aGroupID"></param>
        /// <param name="aText"></param>
        public static ListViewGroup ForceListViewGroup(ListViewGroupCollection aListViewGroupCollection, 
            string aGroupID, string aText)
        {
            int Index;

            // Groups are matched by Name, which serves as the group's key.
            for (Index = 0; Index < aListViewGroupCollection.Count; Index++)
                if (aListViewGroupCollection[Index].Name == aGroupID)
                    return aListViewGroupCollection[Index];
                
            // Add(key, headerText) sets the new group's Name to aGroupID, so later calls find and
            // reuse it rather than adding a duplicate.
            return aListViewGroupCollection.Add(aGroupID, aText);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="aSender"></param>
        /// <param name="aEventArgs"></param>
        public static void ListViewColumnResize(object aSender, EventArgs aEventArgs)
        {
            ListView FListView = aSender as ListView;
            // The signature matches EventHandler; the first column is made exactly as wide as the
            // list view's client area.
            FListView.Columns[0].Width = FListView.ClientSize.Width;
        }

        #endregion
    }
}
