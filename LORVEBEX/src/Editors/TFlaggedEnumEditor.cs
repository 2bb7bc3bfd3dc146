/*
 * Lets a property grid edit an enum-typed property through a drop-down list of check boxes.
 * EditValue builds a borderless CheckedListBox, fills and checks it from the current value with
 * StdCtrls.EnumToCheckedListBox, and shows it through the editor service. It then rebuilds the
 * value from the checked items with StdCtrls.CheckedListBoxToEnum. GetEditStyle reports DropDown
 * whenever the context has an instance, which makes the grid offer the drop-down that calls
 * EditValue.
 */
namespace LORVEBEX.Editors {
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Windows.Forms.Design;

	public class TFlaggedEnumEditor:UITypeEditor {

		public override object EditValue(ITypeDescriptorContext aITypeDescriptorContext, IServiceProvider aIServiceProvider, object	aValue) {
			int vHeight;
			Type vEnumType = null;

			// Without a context, an instance, a property descriptor or a service provider, the
			// value comes back unchanged.
			if (aITypeDescriptorContext == null
				|| aITypeDescriptorContext.Instance == null
				|| aITypeDescriptorContext.PropertyDescriptor == null
				|| aIServiceProvider == null
			) {
				return aValue;
			}
			
			vEnumType = aITypeDescriptorContext.PropertyDescriptor.PropertyType;
			// A property type that is not an enum is returned as is, with no list shown.
			if (!vEnumType.IsEnum) {
				return aValue;
			}

			CheckedListBox vCheckedListBox = new CheckedListBox();
			vCheckedListBox.CheckOnClick = true;
			vCheckedListBox.BorderStyle = BorderStyle.None;
	   	
			StdCtrls.EnumToCheckedListBox(vCheckedListBox, vEnumType, aValue);
	   	
			// The height in rows is the item count clamped to 3..12, at 15 pixels per row: 2 items
			// give 45 pixels and 20 items give 180.
			vHeight = vCheckedListBox.Items.Count;
			if (vHeight < 3) {
				vHeight = 3;
			} else if (vCheckedListBox.Items.Count > 12) {
				vHeight = 12;
			}
			vCheckedListBox.ClientSize = new Size(vCheckedListBox.ClientSize.Width, vHeight * 15);
	   	
			IWindowsFormsEditorService vIWindowsFormsEditorService = (IWindowsFormsEditorService) aIServiceProvider.GetService(typeof(IWindowsFormsEditorService));
			// DropDownControl returns only when the drop-down closes, so the next line reads the
			// user's final checks.
			vIWindowsFormsEditorService.DropDownControl(vCheckedListBox);
			aValue = StdCtrls.CheckedListBoxToEnum(vCheckedListBox, vEnumType);

			return aValue;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext aITypeDescriptorContext) {
			if (aITypeDescriptorContext == null	|| aITypeDescriptorContext.Instance == null) {
				return base.GetEditStyle(aITypeDescriptorContext);
			}
			return UITypeEditorEditStyle.DropDown;
		}

	}

}
