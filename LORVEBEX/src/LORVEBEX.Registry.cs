/*
 * Reaches the Windows registry through backslash-separated paths and carries the product's
 * serial-number licensing checks, plus record types that describe registrations. The path helpers
 * walk down from a root key one segment at a time, creating keys in ForceKey and opening them in
 * GetKey and GetValue. For licensing, the CompanyName, UserName and SerialNumber values are read
 * from Global.ProductRegistryKey. The serial is split into version, hash and user ID numbers, and
 * the hash is compared with a value built from the names, the assembly's public key token and a
 * per-edition factor. The user ID range then decides the edition. TUserInfo, TProduct, TProducts
 * and TRecord read a form-encoded request string and export it as "Key: value" lines.
 */
using System;
using System.Security.Cryptography;
using Microsoft.Win32;

using LORVEBEX.Classes;

namespace LORVEBEX
{
	/// <summary>
	/// Inside the LORVEBEX namespace this class takes precedence over Microsoft.Win32.Registry from
	/// the using directive, so code there must use the qualified Microsoft.Win32 name to reach the
	/// hive roots.
	/// </summary>
	public static class Registry
	{
		/// <summary>
		///		Class for parsing system registration.
		/// </summary>
		#region public static RegistryKey ForceKey(RegistryKey, string)
		/// <summary>
		///		If the key exists, it returns it, if not, it creates the path and the key.
		/// <para/>
		/// <example>
		///		<code>
		/// static RegistryKey KeyNVIDIA = LORVEBEX.Registry.ForceKey(Registry.LocalMachine, @"Software\LORVEBEX.Net\Settings\NVIDIA");
		///		</code>
		/// </example>
		/// </summary>
		/// <param name="aRootKey"></param>
		/// <param name="aPath"></param>
		/// <returns></returns>
		public static RegistryKey ForceKey(RegistryKey aRootKey, string aPath)
		{
			// CreateSubKey opens or creates each segment in turn, so "A\\B\\C" makes three nested
			// calls and returns the key for C.
			RegistryKey	vKey	= aRootKey;
			string[] vPaths = aPath.Split('\\');
			for( int i = 0; i < vPaths.Length; i++) {
				vKey = vKey.CreateSubKey(vPaths[i]);
			}
			return vKey;
		}
		#endregion
		#region public static RegistryKey GetKey(RegistryKey, string, bool)
		/// <summary>
		/// If the key exists, return it.
		/// <para/>
		/// <example>
		///		<code>
		///try {
		///	RegistryKey k = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM");
		///	if (k != null) {
		///		string[] v = k.GetValueNames();
		///		this.mComboList.Items.Clear();
		///		for(int i = 0; i &lt; v.Length; i++) {
		///			this.mComboList.Items.Add(k.GetValue(v[i]));
		///		}
		///		k.Close();
		///	}
		///}
		///catch (Exception ex) {
		///	Application.ExceptionString(ex.Message);
		///}
		///		</code>
		/// </example>
		/// </summary>
		/// <param name="aRootKey"></param>
		/// <param name="aPath"></param>
		/// <param name="aWritable"></param>
		/// <returns></returns>
		public static RegistryKey GetKey(RegistryKey aRootKey, string aPath, bool aWritable)
		{
			RegistryKey	vKey	= aRootKey;
			string[] vPaths = aPath.Split('\\');
			for( int i = 0; i < vPaths.Length; i++) {
				// Only the last segment is opened with the requested write access; every parent on
				// the path is opened read-only. A missing key makes OpenSubKey return null, and
				// the walk stops there and returns null.
				vKey = vKey.OpenSubKey(vPaths[i], (i == vPaths.Length - 1) ? aWritable : false);
				if (vKey == null) {
					return null;
				}
			}
			return vKey;
		}
		#endregion
		#region public static RegistryKey GetKey(RegistryKey, string)
		/// <summary>
		/// Read-only form of GetKey.
		/// </summary>
		public static RegistryKey GetKey(RegistryKey aRootKey, string aPath)
		{
			return GetKey(aRootKey, aPath, false);
		}
		#endregion
		#region public static object GetValue(RegistryKey, string)
		/// <summary>
		/// If the item exists, return its value
		/// <para/>
		/// <example>
		/// <code>
		///string vProgramFolder = LORVEBEX.Registry.GetValue(
		///	LORVEBEX.Registry.GetKey(Registry.LocalMachine, @"Software\Microsoft\Windows\CurrentVersion"),
		///	"ProgramFilesDir") as string;
		///if (vProgramFolder[0] >= 'A' && vProgramFolder[0] < 'z') {
		///	return vProgramFolder;
		///}
		///return @"C:\Programs";
		///		</code>
		///		<code>
		/// static RegistryKey KeyNVIDIA = LORVEBEX.Registry.ForceKey(Registry.LocalMachine, @"Software\LORVEBEX.Net\Settings\NVIDIA");
		///		</code>
		/// </example>
		/// </summary>
		/// <param name="aRootKey"></param>
		/// <param name="aPath"></param>
		/// <returns></returns>
		public static object GetValue(RegistryKey aRootKey, string aPath)
		{
			// The last segment is a value name, not a key. For "Software\\X\\Name" the loop opens
			// Software and then X, stops at i = 2, and reads Name from X.
			string[] vPaths = aPath.Split('\\');
			if (vPaths.Length <= 0) {
				return null;
			}
			object vKey = aRootKey as object;
			int i = 0;
			for( ; i < vPaths.Length; i++) {
				// An empty segment, or a key that could not be opened, ends the call with null. A
				// single-segment path reads the value straight from the root key.
				if (vKey == null || String.IsNullOrEmpty(vPaths[i])) {
					return null;
				}
				// Breaking here keeps i at the last index for the GetValue call below.
				if (i >= vPaths.Length - 1) {
					break;
				}
				vKey = (vKey as RegistryKey).OpenSubKey(vPaths[i]);
			}
			return (vKey as RegistryKey).GetValue(vPaths[i]);
		}
		#endregion
		#region public static string[] GetStrings(RegistryKey, string)
		/// <summary>
		/// Returns an empty array rather than null when the value is missing or Tools.InheritsFrom
		/// rejects it as a string array.
		/// </summary>
		public static string[] GetStrings(RegistryKey aRootKey, string aPath)
		{
			object vValue = GetValue(aRootKey, aPath);
			if (!Tools.InheritsFrom(vValue, typeof(string[]))) {
				return new string[0];
			}
			return vValue as string[];
		}
		#endregion
		#region public static bool LoadProperties(RegistryKey, Guid, object)
		/// <summary>
		/// The value name is the Guid's string form. A missing value returns false and leaves the
		/// instance untouched; a value of a non-string registry type makes the string cast throw.
		/// </summary>
		public static bool LoadProperties(RegistryKey aRegistryKey, Guid aValueID, object aInstance)
		{
			object vValue = aRegistryKey.GetValue(aValueID.ToString());
			if (vValue == null) {
				return false;
			}

			Filer.ReadProperties(aInstance, (string)vValue);

			return true;
		}
		#endregion
		#region public static void SaveProperties(RegistryKey, Guid, object, string[])
		/// <summary>
		/// Stores the text that Filer.WriteProperties builds for the listed properties under the
		/// Guid's string form, replacing any earlier value.
		/// </summary>
		public static void SaveProperties(RegistryKey aRegistryKey, Guid aValueID, object aInstance, string[] aProperties)
		{
			string vProperties = Filer.WriteProperties(aInstance, aProperties, null);
			aRegistryKey.SetValue(aValueID.ToString(), vProperties);
		}
		#endregion
		//
		//
		//
		#region public enum EAccessModes
		public enum EAccessModes
		{
			/// <summary>
			/// Each member's integer value indexes mAccessTickets in GetAccessModeHashCode, so this
			/// order and that array's six entries must stay aligned.
			/// </summary>
			None,

			Express,
			Standard,
			Academic,
			Professional,
			Platinum
		}
		#endregion
		#region fields
		/// <summary>
		/// One Guid per EAccessModes member, in enum order; its hash code serves as that edition's
		/// factor.
		/// </summary>
		private static Guid[] mAccessTickets = new Guid[] {
			new Guid("00000000-0000-0000-0000-000000000001"),
			new Guid("00000000-0000-0000-0000-000000000002"),
			new Guid("00000000-0000-0000-0000-000000000003"),
			new Guid("00000000-0000-0000-0000-000000000004"),
			new Guid("00000000-0000-0000-0000-000000000005"),
			new Guid("00000000-0000-0000-0000-000000000006")
		};
		#endregion

		//
		//
		//

		#region public string FormatSerialNumber(string, string, string)
		public static string FormatSerialNumber(string aVersion, string aHashCode, string aUserID)
		{
			// Joins the three parts with hyphens, the layout that ExtractSerialNumberInfo splits
			// back apart.
			return string.Format("{0}-{1}-{2}", aVersion, aHashCode, aUserID);
		}
		#endregion
		#region public string FormatSerialNumber(uint, uint, uint, uint)
		public static string FormatSerialNumber(uint aMajorVersion, uint aMinorVersion, uint aHashCode, uint aUserID)
		{
			// The first part puts the major digit and the minor number side by side without
			// padding, so major 2 and minor 15 give "215". The user ID and hash go through their
			// ten-digit format helpers.
			return FormatSerialNumber(
				GetMajorVersionAsString(aMajorVersion) + GetMinorVersionAsString(aMinorVersion),
				GetHashCodeAsString(aHashCode),
				GetUserIDAsString(aUserID));
		}
		#endregion
		#region private static bool ExtractSerialNumberInfo(string, ref uint, ref uint, ref uint, ref uint)
		/// <summary>
		/// The out parameters list the user ID before the hash, while the serial text has the hash
		/// part before the user ID part.
		/// </summary>
		private static bool ExtractSerialNumberInfo(string aSerialNumber, ref uint aMajorVersion, ref uint aMinorVersion, ref uint aUserID, ref uint aHashCode)
		{
			string[] s = aSerialNumber.Split('-');
			// Needs at least three hyphen-separated parts of at least 3, 10 and 10 characters; any
			// extra parts are ignored.
			if (s.Length < 3 || s[0].Length < 3 || s[1].Length < 10 || s[2].Length < 10) {
				return false;
			}
			UInt64 x = 0;
			// Each part is parsed by Tools.TryStrToInt64 into a 64-bit value, and any failure
			// rejects the whole serial.
			if (!Tools.TryStrToInt64(s[0], ref x)) {
				return false;
			}
			UInt64 v = 0;
			if (!Tools.TryStrToInt64(s[1], ref v)) {
				return false;
			}
			UInt64 u = 0;
			if (!Tools.TryStrToInt64(s[2], ref u)) {
				return false;
			}

			// The version part is masked to its low 31 bits so the int casts stay non-negative,
			// then split with 100 through Tools.Div and Tools.Mod into major and minor.
			aMajorVersion = (uint)Tools.Div((int)(x & 0x000000007FFFFFFF), 100);
			aMinorVersion = (uint)Tools.Mod((int)(x & 0x000000007FFFFFFF), 100);
			// The hash and user ID keep only their low 32 bits; the third part is the user ID and
			// the second part is the hash.
			aUserID		  = (uint)(u & 0x00000000FFFFFFFF);
			aHashCode	  = (uint)(v & 0x00000000FFFFFFFF);

			return true;
		}
		#endregion
		#region private static bool ExtractSerialNumberInfo(string, ref uint)
		/// <summary>
		/// Parses only for the user ID and throws the version and hash away into locals; a
		/// malformed serial still returns false.
		/// </summary>
		private static bool ExtractSerialNumberInfo(string aSerialNumber, ref uint aUserID)
		{
			uint x = 0, y = 0, c = 0;
			return ExtractSerialNumberInfo(aSerialNumber, ref x, ref y, ref aUserID, ref c);
		}
		#endregion
		#region private static bool GetRegisteredUserInfo(RegistryKey, ref string, ref string, ref string)
		/// <summary>
		/// Reads the three values directly under the key, as single-segment paths through GetValue.
		/// If any of them is missing, false is returned and the refs stay unchanged; non-string
		/// values make the casts throw.
		/// </summary>
		private static bool GetRegisteredUserInfo(RegistryKey aRegistryKey, ref string aCompanyName, ref string aUserName, ref string aSerialNumber)
		{
			object vCompanyName		= GetValue(aRegistryKey, "CompanyName");
			object vUserName		= GetValue(aRegistryKey, "UserName");
			object vSerialNumber	= GetValue(aRegistryKey, "SerialNumber");

			if (vCompanyName == null || vUserName == null || vSerialNumber == null) {
				return false;
			}

			aCompanyName	= (string)vCompanyName;
			aUserName		= (string)vUserName;
			aSerialNumber	= (string)vSerialNumber;

			return true;
		}
		#endregion
		#region private static bool GetRegisteredUserInfo(RegistryKey, ref uint)
		/// <summary>
		/// Chains the registry read and the serial parse; both must succeed before aUserID is set.
		/// </summary>
		private static bool GetRegisteredUserInfo(RegistryKey aRegistryKey, ref uint aUserID)
		{
			string vCompanyName		= null;
			string vUserName		= null;
			string vSerialNumber	= null;

			if (!GetRegisteredUserInfo(aRegistryKey, ref vCompanyName, ref vUserName, ref vSerialNumber)) {
				return false;
			}

			return ExtractSerialNumberInfo(vSerialNumber, ref aUserID);
		}
		#endregion
		#region private static bool IsInBlackList(string, string)
		private static bool IsInBlackList(string aCompanyName, string aUserName)
		{
			return false;
		}
		#endregion
		#region public static int GetRegisteredUserHashCode(string, string, string, uint, uint, uint)
		/// <summary>
		/// Starts from a fixed Guid's hash code and multiplies in the hash codes of the product,
		/// company and user names, the major version and the user ID; int products wrap on
		/// overflow. uint.GetHashCode is the value read as an int, so major version 2 multiplies by
		/// 2, and a zero user ID makes the result 0. Null names throw.
		/// </summary>
		public static int GetRegisteredUserHashCode(string aProductName, string aCompanyName, string aUserName, uint aMajorVersion, uint aMinorVersion, uint aUserID)
		{
			int vValue = new Guid("00000000-0000-0000-0000-000000000010").GetHashCode();
			vValue *= aProductName.GetHashCode();
			vValue *= aCompanyName.GetHashCode();
			vValue *= aUserName.GetHashCode();
			vValue *= aMajorVersion.GetHashCode();
			vValue *= aUserID.GetHashCode();
			return vValue;
		}
		#endregion
		#region public static int GetAccessModeHashCode(EAccessModes, int)
		public static int GetAccessModeHashCode(EAccessModes aAccessMode, int aHashCode)
		{
			// Multiplies the given value by the edition's ticket hash. The enum value indexes
			// mAccessTickets directly, so a value outside 0 to 5 throws IndexOutOfRangeException.
			return mAccessTickets[(int)aAccessMode].GetHashCode() * aHashCode;
		}
		#endregion
		#region private static bool IsRegisteredUser(string, string, string, uint, uint, uint, uint)
		private static bool IsRegisteredUser(string aProductName, string aCompanyName, string aUserName, uint aMajorVersion, uint aMinorVersion, uint aUserID, uint aHashCode)
		{
			// A zero major version, user ID or hash is rejected before any hashing.
			if (aMajorVersion == 0 || aUserID == 0 || aHashCode == 0) {
				return false;
			}
			
			// Mixes in the executing assembly's public key token, so a serial verifies only
			// against the same signing key; an unsigned assembly has an empty token and is
			// rejected.
			byte[] v = System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken();
			if (v == null || v.Length != 8) {
				return false;
			}

			if (IsInBlackList(aCompanyName, aUserName)) {
				return false;
			}
			
			int vValue = GetRegisteredUserHashCode(aProductName, aCompanyName, aUserName, aMajorVersion, aMinorVersion, aUserID);
			vValue *= Convert.ToBase64String(v).GetHashCode();

			// The stored hash, read as an int bit pattern, is compared with the combined value for
			// each edition from Express to Platinum. Any match is accepted, and the check does not
			// look at which edition range the user ID falls in.
			if (GetAccessModeHashCode(EAccessModes.Express, vValue) == aHashCode.GetHashCode()) {
				return true;
			}
			if (GetAccessModeHashCode(EAccessModes.Standard, vValue) == aHashCode.GetHashCode()) {
				return true;
			}
			if (GetAccessModeHashCode(EAccessModes.Academic, vValue) == aHashCode.GetHashCode()) {
				return true;
			}
			if (GetAccessModeHashCode(EAccessModes.Professional, vValue) == aHashCode.GetHashCode()) {
				return true;
			}
			if (GetAccessModeHashCode(EAccessModes.Platinum, vValue) == aHashCode.GetHashCode()) {
				return true;
			}
			return false;
		}
		#endregion
		#region public static bool IsRegisteredUser(string, string, string, string)
		/// <summary>
		/// A serial that fails parsing gives false instead of reaching the hash check.
		/// </summary>
		public static bool IsRegisteredUser(string aProductName, string aCompanyName, string aUserName, string aSerialNumber)
		{
			uint x = 0, y = 0, u = 0, v = 0;
			if (!ExtractSerialNumberInfo(aSerialNumber, ref x, ref y, ref u, ref v)) {
				return false;
			}
			return IsRegisteredUser(aProductName, aCompanyName, aUserName, x, y, u, v);
		}
		#endregion
		#region private static bool IsRegisteredUser(RegistryKey, string)
		/// <summary>
		/// Pulls the company, user and serial from the given key and verifies them for the product
		/// name.
		/// </summary>
		private static bool IsRegisteredUser(RegistryKey aRegistryKey, string aProductName)
		{
			string vCompanyName		= null;
			string vUserName		= null;
			string vSerialNumber	= null;

			if (!GetRegisteredUserInfo(aRegistryKey, ref vCompanyName, ref vUserName, ref vSerialNumber)) {
				return false;
			}

			return IsRegisteredUser(aProductName, vCompanyName, vUserName, vSerialNumber);
		}
		#endregion
		#region public static bool IsRegisteredUser()
		/// <summary>
		/// Checks the values under Global.ProductRegistryKey against Global.ProductName.
		/// </summary>
		public static bool IsRegisteredUser()
		{
			return IsRegisteredUser(Global.ProductRegistryKey, Global.ProductName);
		}
		#endregion
		#region public static string GetMajorVersionAsString(uint)
		public static string GetMajorVersionAsString(uint aValue)
		{
			// Values outside Tools.Between(0, 9) throw, so the major version is one character at
			// the start of the serial's first part.
			if (!Tools.Between(aValue, 0, 9)) {
				throw new ArgumentOutOfRangeException("ArgumentOutOfRangeException: LORVEBEX.Registry.GetMajorVersionAsString: " + aValue.ToString());
			}
			return aValue.ToString();
		}
		#endregion
		#region public static string GetMinorVersionAsString(uint)
		public static string GetMinorVersionAsString(uint aValue)
		{
			// Values outside Tools.Between(0, 99) throw ArgumentOutOfRangeException.
			if (!Tools.Between(aValue, 0, 99)) {
				throw new ArgumentOutOfRangeException("ArgumentOutOfRangeException: LORVEBEX.Registry.GetMinorVersionAsString: " + aValue.ToString());
			}
			return aValue.ToString();
		}
		#endregion
		#region public static string GetUserIDAsString(uint)
		public static string GetUserIDAsString(uint aValue)
		{
			// The format pads to ten digits, so 42 becomes "0000000042", which meets the
			// 10-character minimum that ExtractSerialNumberInfo requires; uint.MaxValue already
			// has ten digits.
			return aValue.ToString("0#########");
		}
		#endregion
		#region public static string GetHashCodeAsString(uint)
		public static string GetHashCodeAsString(uint aValue)
		{
			return aValue.ToString("0#########");
		}
		#endregion
		#region public static EAccessModes GetAccessMode(uint)
		/// <summary>
		/// Each billion user IDs maps to one edition: below 1,000,000,000 is Express, then
		/// Standard, Academic and Professional, and the top 294,967,296 values are Platinum. For
		/// example, 2,500,000,000 gives Academic.
		/// </summary>
		public static EAccessModes GetAccessMode(uint aUserID)
		{
			if (aUserID < 1000000000) {
				return EAccessModes.Express;
			}
			if (aUserID < 2000000000) {
				return EAccessModes.Standard;
			}
			if (aUserID < 3000000000) {
				return EAccessModes.Academic;
			}
			if (aUserID < 4000000000) {
				return EAccessModes.Professional;
			}

			return EAccessModes.Platinum;
		}
		#endregion
		#region public static string GetAccessMode(EAccessModes)
		/// <summary>
		/// None is shown as "Lite", and any value not matched above falls through to "Platinum".
		/// </summary>
		public static string GetAccessMode(EAccessModes aAccessModes)
		{
			if (aAccessModes == EAccessModes.None) {
				return "Lite";
			}
			if (aAccessModes == EAccessModes.Express) {
				return "Express";
			}
			if (aAccessModes == EAccessModes.Standard) {
				return "Standard";
			}
			if (aAccessModes == EAccessModes.Academic) {
				return "Academic";
			}
			if (aAccessModes == EAccessModes.Professional) {
				return "Professional";
			}
			return "Platinum";
		}
		#endregion
		#region public static bool HasAccess(EAccessModes aNeedAccess)
		/// <summary>
		/// None always passes, and every other level first needs a verified registration, which
		/// alone is enough for Express. Higher levels read the user ID again and map it to an
		/// edition. Standard or Academic accept Standard, Academic or Professional, while any other
		/// requested level accepts only Professional.
		/// </summary>
		public static bool HasAccess(EAccessModes aNeedAccess)
		{
			if (aNeedAccess == EAccessModes.None) {
				return true;
			}
			if (!IsRegisteredUser()) {
				return false;
			}
			if (aNeedAccess == EAccessModes.Express) {
				return true;
			}
			uint vUserID = 0;
			if (!GetRegisteredUserID(ref vUserID)) {
				return false;
			}
			EAccessModes vHasAccess = GetAccessMode(vUserID);
			if (aNeedAccess == EAccessModes.Standard || aNeedAccess == EAccessModes.Academic) {
				return vHasAccess == EAccessModes.Standard || vHasAccess == EAccessModes.Academic || vHasAccess == EAccessModes.Professional;
			}
			return vHasAccess == EAccessModes.Professional;
		}
		#endregion
		#region public static bool GetRegisteredUserID(ref uint)
		public static bool GetRegisteredUserID(ref uint aUserID)
		{
			return GetRegisteredUserInfo(Global.ProductRegistryKey, ref aUserID);
		}
		#endregion
		#region public static uint GetNewUserID(EAccessModes)
		/// <summary>
		/// Random.Next(999999999) gives 0 through 999,999,998, and the edition's base is added to
		/// it, so the ID falls in the range that GetAccessMode maps back to that edition. None
		/// returns 0, which IsRegisteredUser rejects.
		/// </summary>
		public static uint GetNewUserID(EAccessModes aAccessMode)
		{
			if (aAccessMode == EAccessModes.None) {
				return 0;
			}
			if (aAccessMode == EAccessModes.Express) {
				return (uint)Global.Random.Next(999999999) + 0;
			}
			if (aAccessMode == EAccessModes.Standard) {
				return (uint)Global.Random.Next(999999999) + 1000000000;
			}
			if (aAccessMode == EAccessModes.Academic) {
				return (uint)Global.Random.Next(999999999) + 2000000000;
			}
			if (aAccessMode == EAccessModes.Professional) {
				// The base is larger than int can hold, so the sum is computed as long before the
				// uint cast.
				return (uint)(Global.Random.Next(999999999) + 3000000000);
			}

			// Platinum
			return (uint)(Global.Random.Next(294967295) + 4000000000);
		}
		#endregion

		//
		//
		//
		#region public class TUserInfo : LORVEBEX.Classes.TObject
		public class TUserInfo : TObject
		{
			#region public override string Name
			[Stored()]
			public override string Name {
                get { return base.Name; }
                set { base.Name = value; }
            }
			#endregion
			#region public string Organization
			[Stored()]
			public string Organization {
                get { return mOrganization; }
                set { mOrganization = value; }
            }
			#endregion
			#region public string Email
			[Stored()]
			public string Email {
                get { return mEmail; }
                set { mEmail = value; }
            }
			#endregion
			#region fields
			private string	mOrganization	= string.Empty;
			private string	mEmail			= string.Empty;
			#endregion

			#region public TUserInfo()
			public TUserInfo()
			{
			}
			#endregion

			#region private void Export(string, ref string)
			/// <summary>
			/// Appends "Key: value", with a line break first unless the result is still empty; null
			/// or empty values add nothing.
			/// </summary>
			private void Export(string aKey, string aValue, ref string aResult)
			{
				if (string.IsNullOrEmpty(aValue)) {
					return;
				}

				if (!string.IsNullOrEmpty(aResult)) {
					aResult += Constants.CrLf;
				}

				aResult += aKey + ": " + aValue;
			}
			#endregion
			#region public string Export()
			/// <summary>
			/// Empty fields are skipped, so an info with only Email set exports one line.
			/// </summary>
			public string Export()
			{
				string vResult = string.Empty;

				Export("Name",			Name,			ref vResult);
				Export("Organization",	Organization,	ref vResult);
				Export("Email",			Email,			ref vResult);

				return vResult;
			}
			#endregion
		}
		#endregion
		#region public class TProduct : LORVEBEX.Classes.TObject
		public class TProduct : TObject
		{
			#region public override string Name
			[Stored()]
			public override string Name {
                get { return base.Name; }
                set { base.Name = value; }
            }
			#endregion
			#region public uint MajorVersion
			[Stored()]
			public uint MajorVersion {
                get { return mMajorVersion; }
                set { mMajorVersion = value; }
            }
			#endregion
			#region public uint MinorVersion
			[Stored()]
			public uint MinorVersion {
                get { return mMinorVersion; }
                set { mMinorVersion = value; }
            }
			#endregion
			#region public EAccessModes Edition
			[Stored()]
			public EAccessModes Edition {
                get { return mEdition; }
                set { mEdition = value; }
            }
			#endregion
			#region public string SerialNumber
			[Stored()]
			public string SerialNumber {
                get { return mSerialNumber; }
                set { mSerialNumber = value; }
            }
			#endregion
			#region public string Homepage
			public string Homepage {
                get { return mHomepage; }
                set { mHomepage = value; }
            }
			#endregion
			#region public string Download
			public string Download {
                get { return mDownload; }
                set { mDownload = value; }
            }
			#endregion
			#region fields
			private uint mMajorVersion;
			private uint mMinorVersion;
			private EAccessModes mEdition;
			private string mSerialNumber		= string.Empty;
			private string mHomepage			= string.Empty;
			private string mDownload			= string.Empty;
			#endregion

			#region public TProduct()
			public TProduct()
			{
			}
			#endregion
			#region public void Import(string)
			public void Import(string aSource)
			{
				// Expects exactly three space-separated words: name, version and edition. The
				// version word must pass Strings.Like with "v" and contain a dot, or
				// ArgumentException is thrown.
				string[] vSubStrings = Strings.Split(aSource, " ");
				if (vSubStrings.Length != 3 || !Strings.Like(vSubStrings[1], "v") || vSubStrings[1].IndexOf('.') < 0) {
					throw new System.ArgumentException("ArgumentException: LORVEBEX.Registry.TProduct.Import: " + aSource);
				}

				// Drops the version word's first character and splits the rest on dots into major
				// and minor parts.
				string[] vVersion = Strings.Split(vSubStrings[1].Substring(1), ".");

				Name			= vSubStrings[0];
				MajorVersion	= uint.Parse(vVersion[0]);
				// A minor part matching "x" is stored as 99, the marker that Export writes back as
				// "x"; other minor parts go through uint.Parse, which throws on non-digits.
				if (Strings.Like(vVersion[1], "x")) {
					MinorVersion	= 99;
				}
				else {
					MinorVersion	= uint.Parse(vVersion[1]);
				}
				// Enum.Parse throws ArgumentException when the name matches no EAccessModes
				// member.
				Edition			= (EAccessModes)System.Enum.Parse(typeof(EAccessModes), vSubStrings[2]);
			}
			#endregion
			#region private void Export(string, ref string)
			private void Export(string aKey, string aValue, ref string aResult)
			{
				if (string.IsNullOrEmpty(aValue)) {
					return;
				}

				if (!string.IsNullOrEmpty(aResult)) {
					aResult += Constants.CrLf;
				}

				aResult += aKey + ": " + aValue;
			}
			#endregion
			#region public string Export()
			public string Export()
			{
				string vResult = string.Empty;

				Export("ProductName",		Name, ref vResult);
				// The version line is written only when either part is nonzero, so major 2 with
				// minor 99 exports "ProductVersion: 2.x". The edition line always appears, because
				// its ToString is never empty.
				if (MajorVersion != 0 || MinorVersion != 0) {
					Export("ProductVersion", MajorVersion.ToString() + "." + (MinorVersion == 99 ? "x" : MinorVersion.ToString()), ref vResult);
				}
				Export("ProductEdition",	Edition.ToString(), ref vResult);
				Export("SerialNumber",		SerialNumber, ref vResult);
				Export("ProductHomepage",	Homepage, ref vResult);
				Export("ProductDownload",	Download, ref vResult);

				return vResult;
			}
			#endregion
		}
		#endregion
		#region public class TProducts : LORVEBEX.Classes.TCollection
		public class TProducts : TCollection
		{
			#region public TProduct this[int]
			public TProduct this[int aIndex] {
				// The as cast returns null for any stored item that is not a TProduct.
				get { return base[aIndex] as TProduct; }
				set { base[aIndex] = value; }
			}
			#endregion

			#region public TProducts()
			public TProducts()
				: base(typeof(TProduct)) {
			}
			#endregion
			#region public string Export()
			/// <summary>
			/// Joins the non-empty product exports with a blank line between them.
			/// </summary>
			public string Export()
			{
				string vResult = string.Empty;

				for (int i = 0; i < Count; i++) {
					string vValue = this[i].Export();
					if (!string.IsNullOrEmpty(vValue)) {
						if (!string.IsNullOrEmpty(vResult)) {
							vResult += Constants.CrLf + Constants.CrLf;
						}
						vResult += vValue;
					}
				}

				return vResult;
			}
			#endregion
		}
		#endregion

		//
		//
		//

		#region public class TRecord
		public class TRecord
		{
			#region public TUserInfo UserInfo
			[Stored()]
			public TUserInfo UserInfo {
                get { return mUserInfo; }
            }
			#endregion
			#region public string Requested
			[Stored()]
			public string Requested {
                get { return mRequested; }
                set { mRequested = value; }
            }
			#endregion
			#region public DateTime Registered
			[Stored()]
			public DateTime Registered {
                get { return mRegistered; }
                set { mRegistered = value; }
            }
			#endregion
			#region public TProducts Products
			[Stored()]
			public TProducts Products {
                get { return mProducts; }
            }
			#endregion
			#region fields
			private TUserInfo	mUserInfo						= new TUserInfo();
			private string		mRequested						= string.Empty;
			/// <summary>
			/// DateTime.MinValue marks an unset date, and Export leaves out the Registered line for
			/// it.
			/// </summary>
			private DateTime	mRegistered						= DateTime.MinValue;
			private TProducts	mProducts						= new TProducts();
			#endregion

			#region public TRecord()
			public TRecord()
			{
				this.Products.Owner	= this;
			}
			#endregion

			#region public void Import(string)
			public void Import(string aSource)
			{
				// Splits on "&" and decodes each piece with Strings.FromHtml before splitting it
				// on "=". A piece that does not give exactly two parts throws with its index.
				string[] vStrings = Strings.Split(aSource, "&");
				for (int i = 0; i < vStrings.Length; i++) {
					string vString = Strings.FromHtml(vStrings[i]);
					string[] vStrs = Strings.Split(vString, "=");
					if (vStrs.Length != 2) {
						throw new ArgumentException("ArgumentException: Invalid entry #" + i.ToString());
					}
					// Username, Organization, Email and Requested fill fields, so a later
					// duplicate overwrites an earlier one. Each key matching "Product" through
					// Strings.Like with a non-empty value adds a new TProduct, and all other keys
					// are ignored.
					if (vStrs[0] == "Username") {
						this.UserInfo.Name = vStrs[1];
					}
					else if (vStrs[0] == "Organization") {
						this.UserInfo.Organization = vStrs[1];
					}
					else if (vStrs[0] == "Email") {
						this.UserInfo.Email = vStrs[1];
					}
					else if (vStrs[0] == "Requested") {
						this.Requested = vStrs[1];
					}
					else if (Strings.Like(vStrs[0], "Product") && !string.IsNullOrEmpty(vStrs[1])) {
						TProduct vProduct = new TProduct();
						vProduct.Import(vStrs[1]);
						this.Products.Add(vProduct);
					}
				}
			}
			#endregion
			#region public void Import(string, DateTime)
			/// <summary>
			/// Registered is set only after Import returns; if parsing throws, the date stays as it
			/// was, though fields parsed before the failure keep their new values.
			/// </summary>
			public void Import(string aSource, DateTime aRegistered)
			{
				Import(aSource);
				this.Registered = aRegistered;
			}
			#endregion

			#region private void Export(string, ref string)
			/// <summary>
			/// Like the key/value helpers elsewhere, but appends a ready-made line with no key.
			/// </summary>
			private void Export(string aValue, ref string aResult)
			{
				if (string.IsNullOrEmpty(aValue)) {
					return;
				}

				if (!string.IsNullOrEmpty(aResult)) {
					aResult += Constants.CrLf;
				}

				aResult += aValue;
			}
			#endregion
			#region public string Export()
			public string Export()
			{
				string vResult = string.Empty;

				// Sections come out as user info, then Requested and Registered when set, then
				// products.
				Export(this.UserInfo.Export(),								ref vResult);
				Export(string.IsNullOrEmpty(this.Requested)
					? string.Empty : "Requested: " + this.Requested,		ref vResult);
				Export(this.Registered == DateTime.MinValue
					? string.Empty : "Registered: " + Times.DateTimeToLogString(this.Registered),			ref vResult);

				string vProductInfo = this.Products.Export();
				// The extra line break leaves a blank line between the products block and whatever
				// came before it.
				Export((string.IsNullOrEmpty(vResult) ? string.Empty : Constants.CrLf) + vProductInfo, ref vResult);

				return vResult;
			}
			#endregion
		}
		#endregion
	}
}
