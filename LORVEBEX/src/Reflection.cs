/*
 * Resolves types and assemblies at run time and builds objects from them. FindType accepts either
 * a plain type name or an escaped assembly path and a type name joined by a backslash. It tries a
 * one-entry cache, Type.GetType, the entry and executing assemblies, assemblies named by leading
 * parts of the namespace, and finally every loaded assembly. Assembly loading goes through
 * Global.Libraries, which each file load registers into before its references are resolved. Other
 * helpers create instances with Activator or by SOAP deserialization, save objects as SOAP text,
 * and read manifest resources and assembly attributes.
 */
namespace LORVEBEX
{
	using BYTE = System.Byte;
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.IO;
	using System.Reflection;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Soap;
	using System.Security;
	using System.Security.Policy;
	using System.Windows.Forms;
	using Microsoft.Win32;

	public static class Reflection
	{
		#region FindType

		/// <summary>
		/// Holds the last type that FindType found in one of its searches after Type.GetType. It is
		/// shared by all callers.
		/// </summary>
		private static Type FCashedFindType = null;

		/// <summary>
		/// Stores only non-null types and hands the argument back, so callers can return through
		/// it.
		/// </summary>
		private static Type DoCash(Type aType)
		{
			if (aType != null)
				FCashedFindType = aType;
			return aType;
		}

		/// <summary>
		/// A null aRootPath gives the plain type name. An empty aRootPath gives the escaped
		/// assembly location, a backslash and the type name, which DecodeTypeName splits again. Any
		/// other aRootPath throws.
		/// </summary>
		public static string EncodeTypeName(Type aType, string aRootPath)
		{
			string _TypeName = TypInfo.GetTypeName(aType);
			if (string.IsNullOrEmpty(_TypeName))
				return _TypeName;
			if (aRootPath == null)
				return _TypeName;
			if (!string.IsNullOrEmpty(aRootPath))
				throw new ArgumentException("LORVEBEX.Reflection.EncodeTypeName", aRootPath);
			return Strings.EscapedEncode(aType.Assembly.Location) + @"\" + _TypeName;
		}

		/// <summary>
		/// Splits at the last backslash. The escape-decoded left part goes to aAssemblyName and the
		/// right part to aTypeName, and the result is true. Without a backslash the whole string is
		/// the type name, aAssemblyName is left untouched and the result is false.
		/// </summary>
		public static bool DecodeTypeName(string aEncodedTypeName, string aRootPath, out string aTypeName, ref string aAssemblyName)
		{
			int _Index = aEncodedTypeName.LastIndexOf('\\');
			if (_Index < 0)
			{
				aTypeName = aEncodedTypeName;
				return false;
			}
			aAssemblyName = Strings.EscapedDecode(aEncodedTypeName.Substring(0, _Index));
			aTypeName = aEncodedTypeName.Substring(_Index + 1);
			return true;
		}

		public static Type FindType(string aTypeName, string aRootPath)
		{
			string _AssemblyName = null;
			string _TypeShortName;
			// An encoded name resolves only inside the named assembly file, which is loaded if
			// needed. If the file is missing the result is null.
			if (DecodeTypeName(aTypeName, aRootPath, out _TypeShortName, ref _AssemblyName))
			{
				Assembly _Assembly = Global.Libraries.ForceAssembly(_AssemblyName, aRootPath);
				if (_Assembly == null)
					return null;
				return _Assembly.GetType(_TypeShortName);
			}
			// -----------------
			if (string.IsNullOrEmpty(_TypeShortName))
				return null;
			// -----------------
			if ((FCashedFindType != null) && FCashedFindType.FullName.Equals(_TypeShortName))
				return FCashedFindType;
			// Type.GetType searches the calling assembly and core library, or the assembly named
			// in an assembly-qualified name. A hit here is not cached.
			Type _Type = Type.GetType(_TypeShortName);
			if (_Type != null)
				return _Type;
			// -----------------
			_Type = Assembly.GetEntryAssembly().GetType(_TypeShortName);
			if (_Type != null)
				return DoCash(_Type);
			// -----------------
			_Type = Assembly.GetExecutingAssembly().GetType(_TypeShortName);
			if (_Type != null)
				return DoCash(_Type);
			// -----------------
			string _s = _TypeShortName.Replace('+', '.');
			string[] _Names = _s.Split('.');
			// Snapshot of the loaded assemblies. Assemblies loaded inside the loop below are not
			// added to it.
			Assembly[] _Assemblies = AppDomain.CurrentDomain.GetAssemblies();
			AssemblyName[] _AssemblyNames = Assembly.GetEntryAssembly().GetReferencedAssemblies();
			int i, j, k;
			for (j = 0; j < _Names.Length - 1; j++)
			{
				_AssemblyName = _Names[0];
				for (k = 1; k < _Names.Length - j - 1; k++)
					_AssemblyName += "." + _Names[k];
				// Takes the prefix from the original name by length. '+' was replaced one
				// character for one, so the lengths match and any '+' stays.
				_AssemblyName = _TypeShortName.Substring(0, _AssemblyName.Length);
				i = IndexOf(_Assemblies, _AssemblyName);
				if (i >= 0)
				{
					_Type = _Assemblies[i].GetType(_TypeShortName);
					if (_Type != null)
						return DoCash(_Type);
				}
				i = IndexOf(_AssemblyNames, _AssemblyName);
				if (i >= 0)
				{
					// Loads a reference of the entry assembly together with that assembly's own
					// references.
					Assembly _Assembly = LoadAssembly(_AssemblyNames[i].FullName, true);
					if (_Assembly != null)
					{
						_Type = _Assembly.GetType(_TypeShortName);
						if (_Type != null)
							return DoCash(_Type);
					}
				}
			}
			// -----------------
			for (i = 0; i < _Assemblies.Length; i++)
			{
				_Type = _Assemblies[i].GetType(_TypeShortName);
				if (_Type != null)
					return DoCash(_Type);
			}
			// -----------------
			return null;
		}

		public static Type FindType(string aTypeName)
		{
			return Reflection.FindType(aTypeName, null); // NoRoot
		}

		#endregion

		#region CreateInstance

		public static object CreateClass(Type aType)
		{
			return Reflection.CreateInstance(aType, null); // No Owner
		}

		/// <summary>
		/// Activator.CreateInstance(Type) needs a public parameterless constructor. The owner is
		/// set only when one is given and the new object implements IOwned.
		/// </summary>
		public static object CreateInstance(Type aType, object aOwner)
		{
			object _Result = Activator.CreateInstance(aType);
			if (aOwner != null)
			{
				IOwned _IOwned = _Result as IOwned;
				if (_IOwned != null)
					_IOwned.Owner = aOwner;
			}
			return _Result;
		}

		/// <summary>
		/// Rewinds to the start before deserializing, so the stream must be seekable.
		/// </summary>
		public static object CreateInstance(Stream aStream)
		{
			aStream.Position = 0;
			IFormatter _Formatter = new SoapFormatter();
			return _Formatter.Deserialize(aStream);
		}

		public static object CreateInstance(string aSource)
		{
			return Reflection.CreateInstance(Files.StrToStream(aSource));
		}

		#endregion

		#region SaveProperties

		/// <summary>
		/// Truncates the stream, writes the SOAP form and rewinds, so the caller can read it at
		/// once or pass it to CreateInstance(Stream). SoapFormatter requires serializable object
		/// graphs.
		/// </summary>
		public static void SaveProperties(object aInstance, Stream aStream)
		{
			aStream.SetLength(0);
			IFormatter _Formatter = new SoapFormatter();
			_Formatter.Serialize(aStream, aInstance);
			aStream.Position = 0;
		}

		/// <summary>
		/// Text form of the SOAP stream. CreateInstance(string) turns it back into an object.
		/// </summary>
		public static string SaveProperties(object aInstance)
		{
			using (MemoryStream _Stream = new MemoryStream())
			{
				SaveProperties(aInstance, _Stream);
				return Files.StreamToStr(_Stream);
			}
		}

		#endregion

		#region Others

		/// <summary>
		/// Case-sensitive match on the simple name. Gives the first index, or -1.
		/// </summary>
		public static int IndexOf(AssemblyName[] aAssemblyNames, string aName)
		{
			for (int i = 0; i < aAssemblyNames.Length; i++)
				if (aAssemblyNames[i].Name.Equals(aName))
					return i;
			return -1;
		}

		public static int IndexOf(Assembly[] aAssemblies, string aName)
		{
			for (int i = 0; i < aAssemblies.Length; i++)
				if (aAssemblies[i].GetName().Name.Equals(aName))
					return i;
			return -1;
		}

		public static void EnumEvidence(Evidence aEvidence)
		{
			IEnumerator _e = aEvidence.GetAssemblyEnumerator();
			while (_e.MoveNext())
			{
				object _Current = _e.Current;
			}
		}

		/// <summary>
		/// For each reference, the candidate file is "&lt;Name&gt;.dll" in the folder of aAssembly.
		/// A path already in Global.Libraries is reused. Otherwise the file is loaded with its own
		/// references when it exists, or the assembly is loaded by name. Each resolved assembly is
		/// added to the evidence of aAssembly, and a reference that resolves to null makes the
		/// result false.
		/// </summary>
		public static bool LoadReferencedAssemblies(Assembly aAssembly, string aRootPath)
		{
			bool Result = true;
			AssemblyName[] _AssemblyNames = aAssembly.GetReferencedAssemblies();
			for (int i = 0; i < _AssemblyNames.Length; i++)
			{
				string _FileName = Files.ForceFilePath(_AssemblyNames[i].Name + ".dll", Path.GetDirectoryName(aAssembly.Location));
				Assembly _Assembly = Global.Libraries.AssemblyByName(_FileName);
				if (_Assembly == null)
				{
					if (File.Exists(_FileName))
						_Assembly = Reflection.LoadAssemblyFromFile(_FileName, true, aRootPath);
					else
						_Assembly = Assembly.Load(_AssemblyNames[i]);
				}
				if (_Assembly != null)
					aAssembly.Evidence.AddAssembly(_Assembly);
				else
					Result = false;
			}
			return Result;
		}

		public static Assembly LoadAssembly(string aDisplayName, bool aWithReferences)
		{
			// Loads by display name into the current app domain. References are resolved with a
			// null root path.
			Assembly Result = AppDomain.CurrentDomain.Load(aDisplayName);
			if (aWithReferences)
				Reflection.LoadReferencedAssemblies(Result, null); // NoRoot
			return Result;
		}

		/// <summary>
		/// Checks Global.Libraries by path first. The new assembly is registered before its
		/// references are loaded, so a reference chain that leads back to this file finds it there
		/// instead of recursing.
		/// </summary>
		public static Assembly LoadAssemblyFromFile(string aFileName, bool aWithReferences, string aRootPath)
		{
			Assembly Result;
			Result = Global.Libraries.AssemblyByName(aFileName);
			if (Result != null)
				return Result;
			Result = Assembly.LoadFrom(aFileName);
			Global.Libraries.Add(Result);
			if (aWithReferences)
				Reflection.LoadReferencedAssemblies(Result, aRootPath);
			return Result;
		}

		#endregion

		#region AssemblyInfo

		public static Stream GetResourceAsStream(Assembly aStreamAssemly, string aName)
		{
			// The resource name is the assembly's simple name with '-' turned into '_', then a dot
			// and aName. For example, "my-lib" and "img.png" give "my_lib.img.png".
			// GetManifestResourceStream returns null when no such resource exists.
			return aStreamAssemly.GetManifestResourceStream(aStreamAssemly.GetName().Name.Replace('-', '_') + "." + aName);
		}

		public static Stream GetResourceAsStream(object aObjectOfAssemly, string aName)
		{
			return Reflection.GetResourceAsStream(aObjectOfAssemly.GetType().Assembly, aName);
		}

		public static string GetResourceAsString(object aObjectOfAssemly, string aName)
		{
			return Files.StreamToStr(Reflection.GetResourceAsStream(aObjectOfAssemly, aName));
		}

		public static string GetResourceAsString(Assembly aAssemly, string aName)
		{
			return Files.StreamToStr(Reflection.GetResourceAsStream(aAssemly, aName));
		}

		/// <summary>
		/// Returns the first matching attribute, with inherit set to true, or null for a null
		/// assembly or no match.
		/// </summary>
		public static Attribute GetAttribute(Assembly aAssembly, Type aAttribyteType)
		{
			if (aAssembly == null)
				return null;
			object[] attributes = aAssembly.GetCustomAttributes(aAttribyteType, true);
			if (attributes.Length <= 0)
				return null;
			return attributes[0] as Attribute;
		}

		/// <summary>
		/// These getters each return null when the assembly or its attribute is missing.
		/// </summary>
		public static string GetTitle(Assembly aAssembly)
		{
			AssemblyTitleAttribute _TitleAttribute = Reflection.GetAttribute(aAssembly,
				typeof(AssemblyTitleAttribute)) as AssemblyTitleAttribute;
			if (_TitleAttribute == null)
				return null;
			return _TitleAttribute.Title;
		}

		public static string GetDescription(Assembly aAssembly)
		{
			AssemblyDescriptionAttribute _DescriptionAttribute = Reflection.GetAttribute(aAssembly,
				typeof(AssemblyDescriptionAttribute)) as AssemblyDescriptionAttribute;
			if (_DescriptionAttribute == null)
				return null;
			return _DescriptionAttribute.Description;
		}

		public static string GetConfiguration(Assembly aAssembly)
		{
			AssemblyConfigurationAttribute _ConfigurationAttribute = Reflection.GetAttribute(aAssembly,
				typeof(AssemblyConfigurationAttribute)) as AssemblyConfigurationAttribute;
			if (_ConfigurationAttribute == null)
				return null;
			return _ConfigurationAttribute.Configuration;
		}

		public static string GetCompany(Assembly aAssembly)
		{
			AssemblyCompanyAttribute _CompanyAttribute = Reflection.GetAttribute(aAssembly,
				typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
			if (_CompanyAttribute == null)
				return null;
			return _CompanyAttribute.Company;
		}

		public static string GetProduct(Assembly aAssembly)
		{
			AssemblyProductAttribute _ProductAttribute = Reflection.GetAttribute(aAssembly,
				typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
			if (_ProductAttribute == null)
				return null;
			return _ProductAttribute.Product;
		}

		public static string GetCopyright(Assembly aAssembly)
		{
			AssemblyCopyrightAttribute _CopyrightAttribute = Reflection.GetAttribute(aAssembly,
				typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute;
			if (_CopyrightAttribute == null)
				return null;
			return _CopyrightAttribute.Copyright;
		}

		public static string GetTrademark(Assembly aAssembly)
		{
			AssemblyTrademarkAttribute _TrademarkAttribute = Reflection.GetAttribute(aAssembly,
				typeof(AssemblyTrademarkAttribute)) as AssemblyTrademarkAttribute;
			if (_TrademarkAttribute == null)
				return null;
			return _TrademarkAttribute.Trademark;
		}

		public static string GetCulture(Assembly aAssembly)
		{
			AssemblyCultureAttribute _CultureAttribute = Reflection.GetAttribute(aAssembly,
				typeof(AssemblyCultureAttribute)) as AssemblyCultureAttribute;
			if (_CultureAttribute == null)
				return null;
			return _CultureAttribute.Culture;
		}

		#endregion
	}
}
