/*
 * Keeps a per-user, registry-backed list of SQL Server connection descriptors and picks the one
 * marked default. It runs SQL through one shared SqlConnection or through new ones. The static
 * ConnectionDescriptors and ConnectionDescriptor properties load and cache that list and its
 * default on first use. Connection strings are stored encrypted in each descriptor, and their
 * Provider entry is removed before any SqlConnection sees them. Most Execute and Get helpers catch
 * DbException and hand it back, or return null, false or -1, instead of throwing, so callers must
 * check results.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;
using LORVEBEX;
using LORVEBEX.Classes;
using LORVEBEX.Collections;
namespace LORVEBEX
{
	public static class SqlTools
	{
		/// <summary>
		/// DbException is abstract, so this concrete subclass lets the code report its own errors,
		/// such as a missing default connection, through the same DbException results as provider
		/// errors.
		/// </summary>
		public class TDbException : DbException
		{
			public TDbException()
			{
			}
			public TDbException(string aMessage) : base(aMessage)
			{
			}
			public TDbException(SerializationInfo aSerializationInfo, StreamingContext aStreamingContext) : base(aSerializationInfo, aStreamingContext)
			{
			}
			public TDbException(string aMessage, Exception aInnerException) : base(aMessage, aInnerException)
			{
			}
			public TDbException(string aMessage, int aErrorCode) : base(aMessage, aErrorCode)
			{
			}
		}
		/// <summary>
		/// Of its properties, Name, IsDefault, IsMirror and ConnectionStringData carry [Stored].
		/// The plain ConnectionString does not, and it is computed from the encrypted data on each
		/// read.
		/// </summary>
		public class TConnectionDescriptor : TObject
		{
			private string mConnectionStringData = string.Empty;
			private bool mIsDefault;
			private bool mIsMirror;
			public override string ClassAlias
			{
				get
				{
					return "Connection";
				}
			}
			[Stored]
			public override string Name
			{
				get
				{
					return base.Name;
				}
				set
				{
					base.Name = value;
				}
			}
			[Stored]
			public bool IsDefault
			{
				get
				{
					return this.mIsDefault;
				}
				set
				{
					this.mIsDefault = value;
				}
			}
			[Stored]
			public bool IsMirror
			{
				get
				{
					return this.mIsMirror;
				}
				set
				{
					this.mIsMirror = value;
				}
			}
			[Stored]
			public string ConnectionStringData
			{
				get
				{
					return this.mConnectionStringData;
				}
				set
				{
					this.mConnectionStringData = value;
				}
			}
			/// <summary>
			/// Each get decrypts and each set encrypts through Security with the CurrentUser scope,
			/// so ConnectionStringData only ever holds the encrypted text.
			/// </summary>
			public string ConnectionString
			{
				get
				{
					return Security.Decrypt(this.ConnectionStringData, DataProtectionScope.CurrentUser);
				}
				set
				{
					this.ConnectionStringData = Security.Encrypt(value, DataProtectionScope.CurrentUser);
				}
			}
			/// <summary>
			/// SqlConnection rejects the OLE DB Provider keyword, so every SqlConnection built here
			/// takes this form, which also adds a 300-second connect timeout.
			/// </summary>
			public string ConnectionStringWithoutProvider
			{
				get
				{
					return SqlTools.ExcludeProviderParameter(this.ConnectionString);
				}
			}
			/// <summary>
			/// Builds an OLE DB style string with Windows authentication and Data Source
			/// host\server, e.g. host PC1 and server SQLEXPRESS give Data Source=PC1\SQLEXPRESS.
			/// The ConnectionString setter then stores it encrypted.
			/// </summary>
			public void LoadDefaultProperties(string aHostName, string aServerName)
			{
				this.ConnectionString = string.Format("Provider=SQLOLEDB;Integrated Security=SSPI;Persist Security Info=False;Data Source={0}\\{1}", aHostName, aServerName);
			}
			public void LoadDefaultProperties(string aServerName)
			{
				this.LoadDefaultProperties(SystemInformation.ComputerName, aServerName);
			}
			/// <summary>
			/// Uses the first instance listed in the local registry, or the fixed name MSDE when
			/// none is listed, together with this computer's name.
			/// </summary>
			public void LoadDefaultProperties()
			{
				string vServerName = null;
				if (!SqlTools.GetFirstLocalSqlServerName(ref vServerName))
				{
					vServerName = "MSDE";
				}
				this.LoadDefaultProperties(vServerName);
			}
		}
		/// <summary>
		/// Typed list of TConnectionDescriptor with registry load and save. The Force variants
		/// create a missing key or value, while the plain Load variants return false instead.
		/// </summary>
		public class TConnectionDescriptors : TCollection
		{
			public new SqlTools.TConnectionDescriptor this[int aIndex]
			{
				get
				{
					return base[aIndex] as SqlTools.TConnectionDescriptor;
				}
				set
				{
					base[aIndex] = value;
				}
			}
			public TConnectionDescriptors() : base(typeof(SqlTools.TConnectionDescriptor))
			{
			}
			/// <summary>
			/// Returns the first descriptor by index with IsDefault set, so if several are flagged
			/// only the lowest index counts; returns null when none is flagged.
			/// </summary>
			public SqlTools.TConnectionDescriptor GetDefault()
			{
				SqlTools.TConnectionDescriptor result;
				for (int i = 0; i < base.Count; i++)
				{
					if (this[i].IsDefault)
					{
						result = this[i];
						return result;
					}
				}
				result = null;
				return result;
			}
			public string GetRegistryValueName()
			{
				return "Connections";
			}
			public RegistryKey ForceDefaultRegistryKey(string aSolutionValueName)
			{
				// Registry here is a class of this program, not Microsoft.Win32.Registry, hence
				// the fully qualified CurrentUser hive; keys live under SOFTWARE\A4\ plus the
				// solution name.
				return Registry.ForceKey(Microsoft.Win32.Registry.CurrentUser, "SOFTWARE\\A4\\" + aSolutionValueName);
			}
			public RegistryKey GetDefaultRegistryKey(string aSolutionValueName)
			{
				return Registry.GetKey(Microsoft.Win32.Registry.CurrentUser, "SOFTWARE\\A4\\" + aSolutionValueName);
			}
			/// <summary>
			/// When the value is missing, an empty new collection is written first and then read
			/// back. After this call the value exists and this collection is loaded from it.
			/// </summary>
			public void ForceLoadFromRegistry(RegistryKey aKey, string aConnectionValueName)
			{
				object value = aKey.GetValue(aConnectionValueName);
				if (value == null)
				{
					new SqlTools.TConnectionDescriptors().ForceSaveToRegistry(aKey, aConnectionValueName);
					value = aKey.GetValue(aConnectionValueName);
				}
				Filer.ReadProperties(this, (string)value);
			}
			public void ForceLoadFromRegistry(string aSolutionValueName, string aConnectionValueName)
			{
				// ForceDefaultRegistryKey is used so that a key exists to write an empty value
				// into; the key is disposed after loading.
				using (RegistryKey vKey = this.ForceDefaultRegistryKey(aSolutionValueName))
					this.ForceLoadFromRegistry(vKey, aConnectionValueName);
			}
			public void ForceLoadFromRegistry(string aSolutionValueName)
			{
				this.ForceLoadFromRegistry(aSolutionValueName, this.GetRegistryValueName());
			}
			/// <summary>
			/// Returns false, leaving the collection untouched, for a null key or a missing value;
			/// it never creates a key or value.
			/// </summary>
			public bool LoadFromRegistry(RegistryKey aKey, string aConnectionValueName)
			{
				bool result;
				if (aKey == null)
				{
					result = false;
				}
				else
				{
					object value = aKey.GetValue(aConnectionValueName);
					if (value == null)
					{
						result = false;
					}
					else
					{
						Filer.ReadProperties(this, (string)value);
						result = true;
					}
				}
				return result;
			}
			public bool LoadFromRegistry(string aSolutionValueName, string aConnectionValueName)
			{
				// If GetDefaultRegistryKey returns null, using still accepts it and the overload
				// above returns false.
				using (RegistryKey vKey = this.GetDefaultRegistryKey(aSolutionValueName))
					return this.LoadFromRegistry(vKey, aConnectionValueName);
			}
			public bool LoadFromRegistry(string aSolutionValueName)
			{
				return this.LoadFromRegistry(aSolutionValueName, this.GetRegistryValueName());
			}
			/// <summary>
			/// Overwrites the value with Filer's serialization of the whole collection; aKey must
			/// be opened writable or SetValue throws.
			/// </summary>
			public void ForceSaveToRegistry(RegistryKey aKey, string aConnectionValueName)
			{
				string value = Filer.WriteProperties(this);
				aKey.SetValue(aConnectionValueName, value);
			}
			public void ForceSaveToRegistry(string aSolutionValueName, string aConnectionValueName)
			{
				using (RegistryKey vKey = this.ForceDefaultRegistryKey(aSolutionValueName))
					this.ForceSaveToRegistry(vKey, aConnectionValueName);
			}
			public void ForceSaveToRegistry(string aSolutionValueName)
			{
				this.ForceSaveToRegistry(aSolutionValueName, this.GetRegistryValueName());
			}
		}
		/// <summary>
		/// Process-wide caches: the descriptor list, its chosen default and one shared
		/// SqlConnection, each created on first access of its property.
		/// </summary>
		private static SqlTools.TConnectionDescriptors mConnectionDescriptors;
		private static SqlTools.TConnectionDescriptor mConnectionDescriptor;
		private static SqlConnection mSqlConnection;
		public static SqlTools.TConnectionDescriptors ConnectionDescriptors
		{
			get
			{
				if (SqlTools.mConnectionDescriptors == null)
				{
					SqlTools.mConnectionDescriptors = new SqlTools.TConnectionDescriptors();
					// The bool result is ignored: with no registry value the list stays as
					// constructed, and it is never reloaded while cached.
					SqlTools.mConnectionDescriptors.LoadFromRegistry(Global.SolutionName);
				}
				return SqlTools.mConnectionDescriptors;
			}
		}
		public static SqlTools.TConnectionDescriptor ConnectionDescriptor
		{
			get
			{
				if (SqlTools.mConnectionDescriptor == null)
				{
					SqlTools.mConnectionDescriptor = SqlTools.ConnectionDescriptors.GetDefault();
					// A default with an empty connection string counts as no connection. The field
					// stays null, so the next get looks again.
					if (SqlTools.mConnectionDescriptor != null && string.IsNullOrEmpty(SqlTools.mConnectionDescriptor.ConnectionString))
					{
						SqlTools.mConnectionDescriptor = null;
					}
				}
				return SqlTools.mConnectionDescriptor;
			}
			set
			{
				// Only null is accepted. It drops the cached default so the next get re-reads it
				// from ConnectionDescriptors, which is itself not reloaded from the registry.
				if (value != null)
				{
					throw new InvalidOperationException("InvalidOperationException: LORVEBEX.SqlTools.set_ConnectionDescriptor");
				}
				SqlTools.mConnectionDescriptor = null;
			}
		}
		public static bool CanConnectToSQL
		{
			get
			{
				return SqlTools.ConnectionDescriptor != null;
			}
		}
		public static SqlConnection SqlConnection
		{
			get
			{
				if (SqlTools.mSqlConnection == null)
				{
					// Created without a connection string; OpenSqlConnection fills it in from the
					// default descriptor just before opening.
					SqlTools.mSqlConnection = new SqlConnection();
				}
				return SqlTools.mSqlConnection;
			}
		}
		public static bool IsSqlConnectionOpened
		{
			get
			{
				return SqlTools.GetIsSqlConnectionOpened(SqlTools.SqlConnection);
			}
		}
		public static bool GetIsSqlConnectionOpened(SqlConnection aSqlConnection)
		{
			return aSqlConnection.State == ConnectionState.Open;
		}
		/// <summary>
		/// Returns null when the connection is already open or opens now. It returns a TDbException
		/// when no default connection is configured, and the provider's DbException when Open
		/// fails; other exception types propagate.
		/// </summary>
		public static DbException OpenSqlConnection(SqlConnection aSqlConnection)
		{
			DbException result;
			if (SqlTools.GetIsSqlConnectionOpened(aSqlConnection))
			{
				result = null;
			}
			else
			{
				if (!SqlTools.CanConnectToSQL)
				{
					result = new SqlTools.TDbException(SqlTools.GetConfigurationErrorMessage());
				}
				else
				{
					try
					{
						// The connection string is set only while the connection is closed,
						// because SqlConnection refuses a change to it while open.
						aSqlConnection.ConnectionString = SqlTools.ConnectionDescriptor.ConnectionStringWithoutProvider;
						aSqlConnection.Open();
					}
					catch (DbException ex)
					{
						result = ex;
						return result;
					}
					result = null;
				}
			}
			return result;
		}
		public static DbException OpenSqlConnection()
		{
			return SqlTools.OpenSqlConnection(SqlTools.SqlConnection);
		}
		/// <summary>
		/// Returns null when the connection is already closed or closes now; a DbException thrown
		/// by Close is returned instead of raised.
		/// </summary>
		public static DbException CloseSqlConnection(SqlConnection aSqlConnection)
		{
			DbException result;
			if (!SqlTools.GetIsSqlConnectionOpened(aSqlConnection))
			{
				result = null;
			}
			else
			{
				try
				{
					aSqlConnection.Close();
				}
				catch (DbException ex)
				{
					result = ex;
					return result;
				}
				result = null;
			}
			return result;
		}
		public static DbException CloseSqlConnection()
		{
			return SqlTools.CloseSqlConnection(SqlTools.SqlConnection);
		}
		/// <summary>
		/// Unlike OpenSqlConnection, this throws when no default exists. The new connection is not
		/// opened, and the caller owns and must dispose it.
		/// </summary>
		public static SqlConnection CreateSqlConnection()
		{
			SqlConnection result;
			if (!SqlTools.CanConnectToSQL)
			{
				throw new SqlTools.TDbException(SqlTools.GetConfigurationErrorMessage());
			}
			else
			{
				result = new SqlConnection
				{
					ConnectionString = SqlTools.ConnectionDescriptor.ConnectionStringWithoutProvider
				};
			}
			return result;
		}
		public static string GetConfigurationErrorMessage()
		{
			return "The default connection not found." + Constants.CrLf + "Configure and set as the default a SQL Server connection that you wish to use.";
		}
		public static void ShowConfigurationErrorMessage()
		{
			Tools.ShowErrorDialog(SqlTools.GetConfigurationErrorMessage());
		}
		public static string GetLocalSqlServerServiceName(string aLocalSqlServerName)
		{
			return "MSSQL$" + aLocalSqlServerName;
		}
		public static string GetLocalSqlServerApplicationName(string aLocalSqlServerName)
		{
			return string.Format("Microsoft SQL Server 2005 Express Edition CTP ({0})", aLocalSqlServerName);
		}
		/// <summary>
		/// Instance names registered in the local machine hive under InstalledInstances, as read by
		/// this program's Registry.GetStrings.
		/// </summary>
		public static string[] GetLocalSqlServerList()
		{
			return Registry.GetStrings(Microsoft.Win32.Registry.LocalMachine, "SOFTWARE\\Microsoft\\Microsoft SQL Server\\InstalledInstances");
		}
		/// <summary>
		/// Returns false and leaves aName unchanged when the list is empty or its first entry is
		/// null or empty; later entries are not tried.
		/// </summary>
		public static bool GetFirstLocalSqlServerName(ref string aName)
		{
			string[] localSqlServerList = SqlTools.GetLocalSqlServerList();
			bool result;
			if (localSqlServerList.Length <= 0)
			{
				result = false;
			}
			else
			{
				if (string.IsNullOrEmpty(localSqlServerList[0]))
				{
					result = false;
				}
				else
				{
					aName = localSqlServerList[0];
					result = true;
				}
			}
			return result;
		}
		/// <summary>
		/// string.Equals compares ordinally and case-sensitively, so SQLEXPRESS and sqlexpress
		/// count as different names.
		/// </summary>
		public static bool IsLocalSqlServerExists(string aName)
		{
			string[] localSqlServerList = SqlTools.GetLocalSqlServerList();
			for (int i = 0; i < localSqlServerList.Length; i++)
			{
				if (localSqlServerList[i].Equals(aName))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Splits on ; and = into name/value pairs, drops the entry named Provider if present,
		/// rejoins the rest and appends Connect Timeout=300. For example, Provider=SQLOLEDB;Data
		/// Source=PC1\X becomes the Data Source pair followed by ;Connect Timeout=300.
		/// </summary>
		public static string ExcludeProviderParameter(string aConnectionString)
		{
			TParameters tParameters = new TParameters();
			tParameters.Import(aConnectionString, ';', '=');
			int vProviderIndex = tParameters.IndexByName("Provider");
			if (vProviderIndex >= 0)
			{
				tParameters.Remove(vProviderIndex);
			}
			return tParameters.Export(";", "=") + ";Connect Timeout=300";
		}
		/// <summary>
		/// Returns null on success or the DbException raised; other exceptions, such as for a
		/// closed connection, propagate.
		/// </summary>
		public static DbException ExecuteNonQuery(SqlCommand aSqlCommand)
		{
			DbException result;
			try
			{
				aSqlCommand.ExecuteNonQuery();
				result = null;
			}
			catch (DbException ex)
			{
				result = ex;
			}
			return result;
		}
		/// <summary>
		/// Loads the reader's rows into aDataTable and disposes the reader before returning; null
		/// means success.
		/// </summary>
		public static DbException ExecuteDataTable(SqlCommand aSqlCommand, DataTable aDataTable)
		{
			DbException result;
			try
			{
				using (SqlDataReader sqlDataReader = aSqlCommand.ExecuteReader())
				{
					aDataTable.Load(sqlDataReader);
				}
				result = null;
			}
			catch (DbException ex)
			{
				result = ex;
			}
			return result;
		}
		/// <summary>
		/// On a DbException, aResult keeps its previous value and false is returned, after an error
		/// dialog if aShowErrorMessage is set. A query with no rows still succeeds, with aResult
		/// null.
		/// </summary>
		public static bool ExecuteScalar(SqlCommand aSqlCommand, bool aShowErrorMessage, ref object aResult)
		{
			bool result;
			try
			{
				aResult = aSqlCommand.ExecuteScalar();
				result = true;
			}
			catch (DbException ex)
			{
				if (aShowErrorMessage)
				{
					Tools.ShowErrorDialog(ex);
				}
				result = false;
			}
			return result;
		}
		/// <summary>
		/// Same as above but hands the DbException back instead of showing it.
		/// </summary>
		public static DbException ExecuteScalar(SqlCommand aSqlCommand, ref object aResult)
		{
			DbException result;
			try
			{
				aResult = aSqlCommand.ExecuteScalar();
				result = null;
			}
			catch (DbException ex)
			{
				result = ex;
			}
			return result;
		}
		/// <summary>
		/// Overwrites CommandText but keeps CommandType and Parameters from earlier use. On success
		/// the caller must dispose the returned open reader; on a DbException it gets null.
		/// </summary>
		public static SqlDataReader ExecuteReader(SqlCommand aSqlCommand, CommandBehavior aCommandBehavior, string aSqlScript, bool aShowErrorMessage)
		{
			SqlDataReader result;
			try
			{
				aSqlCommand.CommandText = aSqlScript;
				result = aSqlCommand.ExecuteReader(aCommandBehavior);
			}
			catch (DbException ex)
			{
				if (aShowErrorMessage)
				{
					Tools.ShowErrorDialog(ex);
				}
				result = null;
			}
			return result;
		}
		public static SqlDataReader ExecuteReader(SqlCommand aSqlCommand, string aSqlScript, bool aShowErrorMessage)
		{
			return SqlTools.ExecuteReader(aSqlCommand, CommandBehavior.Default, aSqlScript, aShowErrorMessage);
		}
		/// <summary>
		/// Consumes one row: returns column 0 of the next row as a string, or null for a null
		/// reader, no further row or a database NULL.
		/// </summary>
		public static string ReadText(SqlDataReader aReader)
		{
			string result;
			if (aReader == null)
			{
				result = null;
			}
			else
			{
				if (!aReader.Read())
				{
					result = null;
				}
				else
				{
					if (aReader.IsDBNull(0))
					{
						result = null;
					}
					else
					{
						result = aReader.GetString(0);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Reads column 0 of the next row in 8192-byte chunks at rising offsets, as
		/// SequentialAccess readers require. For example, 20000 bytes come as 8192, 8192 and 3616,
		/// and the short last chunk ends the loop.
		/// </summary>
		public static byte[] ReadBlob(SqlDataReader aSqlDataReader)
		{
			byte[] result;
			if (aSqlDataReader == null || !aSqlDataReader.Read())
			{
				result = null;
			}
			else
			{
				MemoryStream memoryStream = new MemoryStream();
				int vReadCount = 0;
				// A database NULL gives an empty array, while a null reader or no row gives null.
				if (!aSqlDataReader.IsDBNull(0))
				{
					long vOffset = 0L;
					int vChunkSize = 8192;
					byte[] vBuffer = new byte[vChunkSize];
					vReadCount = (int)aSqlDataReader.GetBytes(0, vOffset, vBuffer, 0, vChunkSize);
					while (vReadCount == vChunkSize)
					{
						memoryStream.Write(vBuffer, 0, vReadCount);
						vOffset += vReadCount;
						vReadCount = (int)aSqlDataReader.GetBytes(0, vOffset, vBuffer, 0, vChunkSize);
					}
					// Writes the final partial chunk; when the length is an exact multiple of
					// 8192, this chunk is 0 bytes.
					memoryStream.Write(vBuffer, 0, vReadCount);
				}
				result = memoryStream.ToArray();
			}
			return result;
		}
		public static byte[] ExecuteBlob(SqlCommand aSqlCommand, string aSqlScript)
		{
			byte[] result;
			// ExecuteReader is told not to show errors. When it returns null, using skips disposal
			// and ReadBlob returns null.
			using (SqlDataReader sqlDataReader = SqlTools.ExecuteReader(aSqlCommand, CommandBehavior.SequentialAccess, aSqlScript, false))
			{
				try
				{
					result = SqlTools.ReadBlob(sqlDataReader);
				}
				catch (DbException)
				{
					result = null;
				}
			}
			return result;
		}
		/// <summary>
		/// Returns the row count reported by ExecuteNonQuery, or -1 after a DbException.
		/// </summary>
		public static int StoreText(SqlCommand aSqlCommand, string aCommand, string aText, bool aShowErrorMessage)
		{
			int result;
			try
			{
				aSqlCommand.CommandText = aCommand;
				// The @aText of an earlier call on the same command is replaced; other parameters stay.
				if (aSqlCommand.Parameters.Contains("@aText"))
					aSqlCommand.Parameters.RemoveAt("@aText");
				aSqlCommand.Parameters.Add(new SqlParameter("@aText", aText));
				result = aSqlCommand.ExecuteNonQuery();
			}
			catch (DbException ex)
			{
				if (aShowErrorMessage)
				{
					Tools.ShowErrorDialog(ex);
				}
				result = -1;
			}
			return result;
		}
		/// <summary>
		/// Reuses aSqlCommand for query text, so it resets CommandType and clears parameters left
		/// by GetDatabases or StoreText. aResult is cleared before reading, so it can hold a
		/// partial list if reading fails.
		/// </summary>
		private static DbException GetTablesOrViews(SqlCommand aSqlCommand, string aCatalog, string aObjectType, TStringList aResult)
		{
			DbException result;
			try
			{
				aSqlCommand.CommandType = CommandType.Text;
				// The catalog is bracket-quoted with ] doubled, so a]b becomes [a]]b], and null is
				// treated as empty. Column 3, read as index 2, is TABLE_NAME, so names come sorted
				// but without schema and may repeat across schemas.
				aSqlCommand.CommandText = string.Format("SELECT * FROM [{0}].[INFORMATION_SCHEMA].[{1}] ORDER BY 3", (aCatalog ?? string.Empty).Replace("]", "]]"), aObjectType);
				aSqlCommand.Parameters.Clear();
				aResult.Clear();
				using (SqlDataReader sqlDataReader = aSqlCommand.ExecuteReader())
				{
					while (sqlDataReader.Read())
					{
						aResult.Add(sqlDataReader.GetString(2));
					}
				}
				result = null;
			}
			catch (DbException ex)
			{
				result = ex;
			}
			return result;
		}
		public static DbException GetViews(SqlCommand aSqlCommand, string aCatalog, TStringList aResult)
		{
			return SqlTools.GetTablesOrViews(aSqlCommand, aCatalog, "VIEWS", aResult);
		}
		public static DbException GetTables(SqlCommand aSqlCommand, string aCatalog, TStringList aResult)
		{
			return SqlTools.GetTablesOrViews(aSqlCommand, aCatalog, "TABLES", aResult);
		}
		/// <summary>
		/// Exact, case-sensitive match against the four built-in database names.
		/// </summary>
		public static bool IsSystemDatabase(string aDatabase)
		{
			return aDatabase == "master" || aDatabase == "msdb" || aDatabase == "tempdb" || aDatabase == "model";
		}
		/// <summary>
		/// Calls sp_tables with empty name and owner and a % qualifier, which makes it list
		/// databases; column 0 holds each database name, and system databases are skipped.
		/// Afterwards the command is left as a stored procedure with these parameters.
		/// </summary>
		public static DbException GetDatabases(SqlCommand aSqlCommand, TStringList aResult)
		{
			DbException result;
			try
			{
				// Cleared before anything can fail, so on error aResult is empty or partial, never
				// left over from an earlier call.
				aResult.Clear();
				aSqlCommand.CommandType = CommandType.StoredProcedure;
				aSqlCommand.CommandText = "[master].[dbo].[sp_tables]";
				aSqlCommand.Parameters.Clear();
				aSqlCommand.Parameters.Add(new SqlParameter("@table_name", string.Empty));
				aSqlCommand.Parameters.Add(new SqlParameter("@table_owner", string.Empty));
				aSqlCommand.Parameters.Add(new SqlParameter("@table_qualifier", "%"));
				using (SqlDataReader sqlDataReader = aSqlCommand.ExecuteReader())
				{
					while (sqlDataReader.Read())
					{
						string vDatabase = sqlDataReader.GetString(0);
						if (!SqlTools.IsSystemDatabase(vDatabase))
						{
							aResult.Add(vDatabase);
						}
					}
				}
			}
			catch (DbException ex)
			{
				result = ex;
				return result;
			}
			result = null;
			return result;
		}
	}
}
