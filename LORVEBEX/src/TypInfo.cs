/*
 * Reflection helpers that read and write properties by name, resolve dotted property paths and
 * convert values to and from strings with TypeDescriptor converters. Most accessors first run
 * CheckAndStrip, which, when asked to, walks a path such as "A.B.C" through class-typed properties
 * to the object that owns the last segment. Properties are split into value types plus string
 * versus other classes. Conversions try Globalization.InvariantCulture first; after a failure they
 * pass the error to Tools.ShowErrorDialog and retry with the current culture. Two nested types
 * make a designer expose Name as a plain browsable string property.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Reflection;
using System.Collections;

using System;

namespace LORVEBEX
{
	public static class TypInfo
	{
		public static object GetProperty(object aInstance, string aPropertyName)
		{
			// InvokeMember resolves the member at run time, so a missing member or bad arguments
			// raise an exception rather than returning null.
			return aInstance.GetType().InvokeMember(aPropertyName, BindingFlags.GetProperty, null, aInstance, null, Globalization.InvariantCulture);
		}
		
		public static void SetProperty(object aInstance, string aPropertyName, params object[] aValues)
		{
			// For SetProperty, the last element of aValues is the new value; any earlier elements
			// are index arguments for an indexed property.
			aInstance.GetType().InvokeMember(aPropertyName, BindingFlags.SetProperty, null, aInstance, aValues, Globalization.InvariantCulture);
		}
		
		public static object InvokeMethod(object aInstance, string aMethodName, params object[] aArguments)
		{
			return aInstance.GetType().InvokeMember(aMethodName, BindingFlags.InvokeMethod, null, aInstance, aArguments, Globalization.InvariantCulture);
		}
		
		public static PropertyInfo GetPropInfo(Type aType, string aPropName)
		{
			// Null means there is no public property of that name. A name declared more than once
			// in the hierarchy makes Type.GetProperty throw.
			PropertyInfo LResult = aType.GetProperty(aPropName);
			if (LResult != null)
				return LResult;
			return null;
		}
		
		public static PropertyInfo GetPropInfo(object aInstance, string aPropName, bool aStripPropName)
		{
			if (aInstance == null)
				return null;
			string LPropName = aPropName;
			object LInstance = aInstance;
			// With stripping on, CheckAndStrip replaces LInstance with the object that owns the
			// last path segment and LPropName with that segment. A failed check returns null.
			if ((aStripPropName) && (!CheckAndStrip(ref LInstance, ref LPropName, true)))
				return null;
			return GetPropInfo(LInstance.GetType(), LPropName);
		}

		public static PropertyInfo GetPropInfo(object aInstance, string aPropName)
		{
			return GetPropInfo(aInstance, aPropName, false);
		}
		
		/// <summary>
		/// Resolves a property path in place. aInstance and aPropName are ref parameters that are
		/// rewritten as the walk descends, which is why callers pass copies. Returns whether LShort
		/// names a property on the final instance.
		/// </summary>
		public static bool CheckAndStrip(ref object aInstance, ref string aPropName, bool aStripPropName)
		{
			string LShort;
			int LPos;
			// A null instance or an empty name fails at once and leaves both ref arguments
			// untouched.
			if ((aInstance == null) || (string.IsNullOrEmpty(aPropName)))
				return false;
			LShort = aPropName;
			// Example: for X and "Owner.Address.City", where Owner and Address hold non-null
			// objects, aInstance becomes X.Owner and then X.Owner.Address, and aPropName shrinks
			// to "Address.City" and then "City". The result is whether Address has a City
			// property.
			if (aStripPropName)
				while (true)
				{
					LPos = aPropName.IndexOf('.');
					if (LPos < 0)
					{
						LShort = aPropName;
						break;
					}
					LShort = aPropName.Substring(0, LPos);
					// This succeeds only for a non-string class property with a non-null value,
					// and it moves aInstance to that value. Otherwise the loop stops with
					// aPropName still dotted and LShort set to the segment just tested, so the
					// result then reflects only that segment.
					if (IsClassProp(aInstance, LShort, ref aInstance, false))
						aPropName = aPropName.Substring(LPos + 1);
					else
						break;
				}
			return GetPropInfo(aInstance, LShort) != null;
		}

		//----------------------------------------------------------//
		public static string GetTypeName(Type aType)
		{
			return (aType != null) ? aType.FullName : "";
		}
		//----------------------------------------------------------//
		public static string GetTypeName(object aInstance)
		{
			return (aInstance != null) ? GetTypeName(aInstance.GetType()) : "";
		}
		//----------------------------------------------------------//
		public static bool IsPropExists(object aInstance, string aPropName, bool aStripPropName)
		{
			string LPropName = aPropName;
			object LInstance = aInstance;
			if (!CheckAndStrip(ref LInstance, ref LPropName, aStripPropName))
				return false;
			PropertyInfo LPropInfo = GetPropInfo(LInstance, LPropName);
			return (LPropInfo != null);
		}
		//----------------------------------------------------------//
		public static bool IsPropExists(object aInstance, string aPropName)
		{
			return IsPropExists(aInstance, aPropName, false);
		}
		//----------------------------------------------------------//
		public static bool IsValueType(Type aType)
		{
			// Strings count as value types here, alongside structs, enums and primitives, matching
			// IsValueProp below.
			return (aType != null) && (aType.IsValueType || (aType == typeof(string)));
		}
		//----------------------------------------------------------//
		public static bool IsValueType(object aInstance)
		{
			return (aInstance != null) && (IsValueType(aInstance.GetType()));
		}
		//----------------------------------------------------------//
		public static bool IsValueProp(PropertyInfo aPropInfo)
		{
			if (aPropInfo == null)
				return false;
			if (aPropInfo.PropertyType.IsValueType)
				return true;
			if (aPropInfo.PropertyType == typeof(string))
				return true;
			return false;
		}
		//----------------------------------------------------------//
		public static bool IsClassProp(PropertyInfo aPropInfo)
		{
			// A property typed as an interface is not a class property, because Type.IsClass is
			// false for interfaces; arrays and delegates do count.
			if (aPropInfo == null)
				return false;
			if (!aPropInfo.PropertyType.IsClass)
				return false;
			return aPropInfo.PropertyType != typeof(string);
		}
		//----------------------------------------------------------//
		public static bool IsClassProp(object aInstance, string aPropName, ref object aProperty, bool aStripPropName)
		{
			// A class property whose current value is null counts as absent, and aProperty then
			// keeps its incoming value.
			object LProperty = GetClassProp(aInstance, aPropName, aStripPropName);
			bool LResult = LProperty != null;
			if (LResult)
				aProperty = LProperty;
			return LResult;
		}
		//----------------------------------------------------------//
		public static bool IsClassProp(object aInstance, string aPropName, ref object aProperty)
		{
			return IsClassProp(aInstance, aPropName, ref aProperty, false);
		}
		//----------------------------------------------------------//
		public static bool IsClassProp(object aInstance, string aPropName, bool aStripPropName)
		{
			object LProperty = null;
			return IsClassProp(aInstance, aPropName, ref LProperty, aStripPropName);
		}
		//----------------------------------------------------------//
		public static bool IsClassProp(object aInstance, string aPropName)
		{
			return IsClassProp(aInstance, aPropName, false);
		}
		//----------------------------------------------------------//
		public static bool GetEnumAsString(Type aEnumType, object aValue, ref string aResult)
		{
			// An enum's converter writes a flags combination as names joined by ", ", which
			// GetEnumValues splits apart.
			TypeConverter LTypeConverter = TypeDescriptor.GetConverter(aEnumType);
			if (!LTypeConverter.CanConvertTo(typeof(string)))
				return false;
			aResult = (string)LTypeConverter.ConvertTo(null, Globalization.InvariantCulture, aValue, typeof(string));
			return true;
		}
		//----------------------------------------------------------//
		public static string GetEnumAsString(Type aEnumType, object aValue)
		{
			string LResult = null;
			if (!GetEnumAsString(aEnumType, aValue, ref LResult))
				return null;
			return LResult;
		}
		//----------------------------------------------------------//
		public static string[] GetAllEnumItems(Type aEnumType)
		{
			return Enum.GetNames(aEnumType);
		}
		//----------------------------------------------------------//
		public static string[] GetEnumValues(Type aEnumType, object aValue)
		{
			string LValue = GetEnumAsString(aEnumType, aValue);
			if (LValue == null)
				return null;
			// Example: "Read, Write" splits into "Read" and " Write", and Trim removes the space,
			// giving {"Read", "Write"}. A single value gives a one-item array.
			string[] LResult = LValue.Split(',');
			for (int i = 0; i < LResult.Length; i ++)
				LResult[i] = LResult[i].Trim();
			return LResult;
		}
		//----------------------------------------------------------//
		public static int GetEnumValueIndex(Type aEnumType, object aValue)
		{
			// Indexes are positions in Enum.GetNames, which sorts names by underlying value. A
			// combined flags string such as "Read, Write" matches no single name and yields -1.
			string LValue = GetEnumAsString(aEnumType, aValue);
			if (LValue == null)
				return -1;
			string[] LAll = GetAllEnumItems(aEnumType);
			for (int i = 0; i < LAll.Length; i++)
			{
				if (LAll[i] == LValue)
					return i;
			}
			return -1;
		}
		//----------------------------------------------------------//
		public static object GetEnumValueByIndex(Type aEnumType, int aIndex)
		{
			object LResult = null;
			LResult = null;
			string[] LValues = GetAllEnumItems(aEnumType);
			// When aIndex fails the Tools.Between check against 0 and Length-1, LResult stays
			// null. Otherwise ConvertValue turns the name back into an enum value through the
			// type's converter.
			if (Tools.Between(aIndex, 0, LValues.Length - 1))
				ConvertValue(aEnumType, LValues[aIndex], ref LResult);
			return LResult;
		}
		//----------------------------------------------------------//
		public static bool GetPropValueAsString(PropertyInfo aPropInfo, object aValue, ref string aResult)
		{
			TypeConverter LTypeConverter = TypeDescriptor.GetConverter(aPropInfo.PropertyType);
			if (!LTypeConverter.CanConvertTo(typeof(string)))
				return false;
			aResult = (string)LTypeConverter.ConvertTo(null, Globalization.InvariantCulture, aValue, typeof(string));
			return true;
		}
		//----------------------------------------------------------//
		public static bool GetPropValue(PropertyInfo aPropInfo, object aInstance, ref object aResult, bool aPreferString)
		{
			if ((aPropInfo == null) || (aInstance == null))
				return false;
			// Without aPreferString, the raw value, possibly null, is returned as a success. With
			// it, the value must convert to string, or false is returned and aResult is left
			// unchanged.
			if (!aPreferString)
			{
				aResult = aPropInfo.GetValue(aInstance, null);
				return true;
			}
			string LResult = null;
			if (!GetPropValueAsString(aPropInfo, aPropInfo.GetValue(aInstance, null), ref LResult))
				return false;
			aResult = LResult;
			return true;
		}
		//----------------------------------------------------------//
		public static bool ConvertValue(Type aToType, object aValue, ref object aResult)
		{
			if ((aToType == null) || (aValue == null))
				return false;
			// A value that is already of the target type, a subclass included, is passed through
			// with no conversion.
			if (aToType.IsInstanceOfType(aValue))
			{
				aResult = aValue;
				return true;
			}
			TypeConverter LTypeConverter;
			LTypeConverter = TypeDescriptor.GetConverter(aToType);
			if (!LTypeConverter.CanConvertFrom(aValue.GetType()))
				return false;
			// The invariant culture is tried first. If it throws, the exception goes to
			// Tools.ShowErrorDialog and a second attempt under the current culture follows, and
			// that attempt's exceptions are not caught. Example: "1,5" to double fails under the
			// invariant culture but gives 1.5 under a culture with a decimal comma.
			try
			{
				aResult = LTypeConverter.ConvertFrom(null, Globalization.InvariantCulture, aValue);
				return true;
			}
			catch (System.Exception E)
			{
				Tools.ShowErrorDialog(E);
			}
			aResult = LTypeConverter.ConvertFrom(null, Globalization.CurrentCulture, aValue);
			return true;
		}
		//----------------------------------------------------------//
		public static bool SetPropValue(PropertyInfo aPropInfo, object aInstance, object aValue)
		{
			if ((aPropInfo == null) || (aInstance == null))
				return false;
			// Direct assignment covers values of the property type or a subtype, and null for
			// reference-type properties. Null for any value-typed property, Nullable<T> included,
			// reaches the next check and returns false.
			if (aPropInfo.PropertyType.IsInstanceOfType(aValue) || ((aValue == null) && !aPropInfo.PropertyType.IsValueType))
			{
				aPropInfo.SetValue(aInstance, aValue, null);
				return true;
			}
			TypeConverter LTypeConverter = TypeDescriptor.GetConverter(aPropInfo.PropertyType);
			if ((aValue == null) || !LTypeConverter.CanConvertFrom(aValue.GetType()))
				return false;
			// Same fallback as ConvertValue: after an invariant-culture failure goes to
			// Tools.ShowErrorDialog, the value is converted again under the current culture and
			// set, and any exception from that attempt propagates.
			try
			{
				aPropInfo.SetValue(aInstance, LTypeConverter.ConvertFrom(null, Globalization.InvariantCulture, aValue), null);
				return true;
			}
			catch (System.Exception E)
			{
				Tools.ShowErrorDialog(E);
			}
			aPropInfo.SetValue(aInstance, LTypeConverter.ConvertFrom(null, Globalization.CurrentCulture, aValue), null);
			return true;
		}
		//----------------------------------------------------------//
		public static bool SetValueProp(object aInstance, string aPropName, object aValue, bool aStripPropName)
		{
			object LInstance;
			PropertyInfo LPropInfo;
			LInstance = aInstance;
			string LPropName = aPropName;
			if (!CheckAndStrip(ref LInstance, ref LPropName, aStripPropName))
				return false;
			LPropInfo = GetPropInfo(LInstance, LPropName);
			// Only value-type or string properties are written here; a class-typed property makes
			// this return false even when the value would fit.
			if (!IsValueProp(LPropInfo))
				return false;
			return SetPropValue(LPropInfo, LInstance, aValue);
		}
		//----------------------------------------------------------//
		public static bool SetValueProp(object aInstance, string aPropName, object aValue)
		{
			return SetValueProp(aInstance, aPropName, aValue, false);
		}
		//----------------------------------------------------------//
		public static bool GetValueProp(object aInstance, string aPropName, ref object aValue, bool aStripPropName, bool aPreferString)
		{
			PropertyInfo LPropInfo;
			object LInstance;
			LInstance = aInstance;
			string LPropName = aPropName;
			if (!CheckAndStrip(ref LInstance, ref LPropName, aStripPropName))
				return false;
			bool LResult;
			LPropInfo = GetPropInfo(LInstance, LPropName);
			LResult = IsValueProp(LPropInfo);
			if (LResult)
				LResult = GetPropValue(LPropInfo, LInstance, ref aValue, aPreferString);
			return LResult;
		}
		//----------------------------------------------------------//
		public static bool GetValueProp(object aInstance, string aPropName, ref string aValue, bool aStripPropName)
		{
			object LValue = null;
			if (GetValueProp(aInstance, aPropName, ref LValue, aStripPropName, true))
			{
				aValue = LValue.ToString();
				return true;
			}
			else
				return false;
		}
		//----------------------------------------------------------//
		public static bool GetValueProp(object aInstance, string aPropName, ref object aValue, bool aPreferString)
		{
			return GetValueProp(aInstance, aPropName, ref aValue, false, aPreferString);
		}
		//----------------------------------------------------------//
		public static object GetValueProp(object aInstance, string aPropName, bool aStripPropName, bool aPreferString)
		{
			object LResult = null;
			// The bool result is dropped, so a failure and a property whose value is null both
			// come back as null.
			GetValueProp(aInstance, aPropName, ref LResult, aStripPropName, aPreferString);
			return LResult;
		}
		//----------------------------------------------------------//
		public static object GetValueProp(object aInstance, string aPropName, bool aPreferString)
		{
			return GetValueProp(aInstance, aPropName, false, aPreferString);
		}
		//----------------------------------------------------------//
		public static object GetClassProp(object aInstance, string aPropName, bool aStripPropName)
		{
			string LPropName;
			object LValue;
			PropertyInfo LPropInfo;
			object LInstance;
			LInstance = aInstance;
			LPropName = aPropName;
			if (!CheckAndStrip(ref LInstance, ref LPropName, aStripPropName))
				return null;
			LPropInfo = GetPropInfo(LInstance, LPropName);
			// Value-type and string properties give null here, as do class properties whose value
			// is null.
			if (!IsClassProp(LPropInfo))
				return null;
			LValue = null;
			GetPropValue(LPropInfo, LInstance, ref LValue, false);
			return LValue;
		}
		//----------------------------------------------------------//
		public static object GetClassProp(object aInstance, string aPropName)
		{
			return GetClassProp(aInstance, aPropName, false);
		}
		//----------------------------------------------------------//
		public class TControlNamePropertyDescriptor : PropertyDescriptor
		{
			/// <summary>
			/// Describes Control.Name as an ordinary string property named "Name" that is writable
			/// and browsable, and is never reset or serialized. GetValue and SetValue cast the
			/// component to Control, so other component types throw InvalidCastException.
			/// </summary>
			public static string NamePropertyName
			{
				get
				{
					return "Name";
				}
			}

			//----------------------------------------------------------//
			public override System.Type ComponentType
			{
				get
				{
					return typeof(Control);
				}
			}

			//----------------------------------------------------------//
			public override bool IsReadOnly
			{
				get
				{
					return false;
				}
			}

			//----------------------------------------------------------//
			public override System.Type PropertyType
			{
				get
				{
					return typeof(string);
				}
			}
			
			//----------------------------------------------------------//
			public override bool IsBrowsable
			{
				get
				{
					return true;
				}
			}

			//----------------------------------------------------------//
			public TControlNamePropertyDescriptor()
				: base(NamePropertyName, null)
			{
			}

			//----------------------------------------------------------//
			public override bool Equals(object aOther)
			{
				// Equality goes by descriptor type and name, and every instance is named "Name",
				// so any two instances are equal.
				return (
					(aOther is TControlNamePropertyDescriptor)
						&&
					(((TControlNamePropertyDescriptor)aOther).Name == Name)
				);
			}

			//----------------------------------------------------------//
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			//----------------------------------------------------------//
			public override bool CanResetValue(object component)
			{
				return false;
			}

			//----------------------------------------------------------//
			public override object GetValue(object aInstance)
			{
				return ((Control)aInstance).Name;
			}

			//----------------------------------------------------------//
			public override void ResetValue(object aInstance)
			{
				throw new InvalidOperationException();
			}

			//----------------------------------------------------------//
			public override void SetValue(object aInstance, object aValue)
			{
				((Control)aInstance).Name = (string)aValue;
			}

			//----------------------------------------------------------//
			public override bool ShouldSerializeValue(object aInstance)
			{
				// Returning false tells designer serialization not to persist the value through
				// this descriptor.
				return false;
			}
		}

		//----------------------------------------------------------//
		public class TControlNamePropertyTypeDescriptorFilter : Container, ITypeDescriptorFilterService
		{
			//----------------------------------------------------------//
			protected override object GetService(System.Type aServiceType)
			{
				// Components sited in this container send their service requests here. Answering
				// ITypeDescriptorFilterService with this object makes TypeDescriptor consult the
				// filter for those components.
				if (aServiceType == typeof(ITypeDescriptorFilterService))
					return this;
				return base.GetService(aServiceType);
			}

			//----------------------------------------------------------//
			bool ITypeDescriptorFilterService.FilterAttributes(IComponent aInstance, IDictionary attributes)
			{
				// Returning true marks the filtered result as cacheable; attributes and events
				// pass through unchanged.
				return true;
			}
			
			//----------------------------------------------------------//
			bool ITypeDescriptorFilterService.FilterEvents(IComponent aInstance, IDictionary events)
			{
				return true;
			}
			
			//----------------------------------------------------------//
			bool ITypeDescriptorFilterService.FilterProperties(IComponent aInstance, IDictionary aProperties)
			{
				// Overwrites any existing "Name" entry with a fresh
				// TControlNamePropertyDescriptor, so Name is read and written directly through
				// Control.Name for components this filter sees.
				aProperties[TControlNamePropertyDescriptor.NamePropertyName] = new TControlNamePropertyDescriptor();
				return true;
			}
		}
	}
}
