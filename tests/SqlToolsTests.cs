/*
 * Checks how SqlTools chooses its connection. Descriptors are saved under a registry name and
 * loaded back, and the default one becomes the current connection. It also covers a default with
 * no connection string, and whether StoreText reuses its command parameter.
 */
using Xunit;

namespace LORVEBEX.Tests
{
	public class SqlToolsTests
	{
		[Fact]
		public void TheDefaultConnectionKeptInTheRegistryIsTheOneToConnectWith()
		{
			var lSaved = new SqlTools.TConnectionDescriptors();
			var lDescriptor = (SqlTools.TConnectionDescriptor)lSaved.Add();
			lDescriptor.Name = "loopback";
			lDescriptor.IsDefault = true;
			lDescriptor.ConnectionString = "Provider=SQLOLEDB;Data Source=127.0.0.1,1;User ID=sa";
			lSaved.ForceSaveToRegistry("LORVEBEX.Tests");

			var lLoaded = SqlTools.ConnectionDescriptors;
			lLoaded.Clear();
			Assert.True(lLoaded.LoadFromRegistry("LORVEBEX.Tests"));
			// Clearing the current descriptor makes the next read of CanConnectToSQL pick the
			// default one again.
			SqlTools.ConnectionDescriptor = null;
			Assert.True(SqlTools.CanConnectToSQL);
			Assert.Equal("loopback", SqlTools.ConnectionDescriptor.Name);
			using (var lConnection = SqlTools.CreateSqlConnection())
				Assert.Equal("Data Source=127.0.0.1,1;User ID=sa;Connect Timeout=300", lConnection.ConnectionString);
			lLoaded.Clear();
			SqlTools.ConnectionDescriptor = null;
		}

		[Fact]
		public void ADefaultConnectionWithoutAConnectionStringIsNotConfigured()
		{
			var lDescriptors = SqlTools.ConnectionDescriptors;
			lDescriptors.Clear();
			((SqlTools.TConnectionDescriptor)lDescriptors.Add()).IsDefault = true;
			SqlTools.ConnectionDescriptor = null;
			Assert.False(SqlTools.CanConnectToSQL);
			// OpenSqlConnection returns the TDbException instead of throwing it, while
			// CreateSqlConnection throws it.
			Assert.IsType<SqlTools.TDbException>(SqlTools.OpenSqlConnection());
			Assert.Throws<SqlTools.TDbException>(() => SqlTools.CreateSqlConnection());
			lDescriptors[0].LoadDefaultProperties("SQLEXPRESS");
			Assert.EndsWith("Data Source=" + System.Windows.Forms.SystemInformation.ComputerName + "\\SQLEXPRESS", lDescriptors[0].ConnectionString);
			lDescriptors.Clear();
			SqlTools.ConnectionDescriptor = null;
		}

		[Fact]
		public void StoreTextCanReuseItsCommand()
		{
			using (var lCommand = new System.Data.SqlClient.SqlCommand())
			{
				for (int i = 0; i < 2; i++)
					Assert.Throws<System.InvalidOperationException>(() => SqlTools.StoreText(lCommand, "UPDATE T SET C = @aText", "text" + i, false));
				Assert.Equal(1, lCommand.Parameters.Count);
				Assert.Equal("text1", lCommand.Parameters["@aText"].Value);
			}
		}
	}
}
