/*
 * Works under a fresh random key below the current user's Software key, which the finally block
 * deletes. The test reads and writes values by path, stores and reloads user details under a GUID,
 * exports a parsed registration record, formats a serial number and checks that registration is
 * refused.
 */
using System;
using Xunit;

namespace LORVEBEX.Tests
{
	public class RegistryTests
	{
		[Fact]
		public void KeepsSettingsAndExportsARegistrationButNeverRegistersAnUnsignedBuild()
		{
			string lPath = @"Software\LORVEBEX.Tests\" + Guid.NewGuid().ToString("N");
			var lKey = Registry.ForceKey(Microsoft.Win32.Registry.CurrentUser, lPath + @"\Settings");
			try
			{
				lKey.SetValue("CompanyName", "Acme");
				Assert.Equal("Acme", Registry.GetValue(Microsoft.Win32.Registry.CurrentUser, lPath + @"\Settings\CompanyName"));
				// A path through a missing key gives null rather than an exception.
				Assert.Null(Registry.GetValue(Microsoft.Win32.Registry.CurrentUser, lPath + @"\Missing\CompanyName"));

				var lRecord = new Registry.TRecord();
				// The form-encoded text uses + for spaces and %40 escapes. Its product field is
				// split into name, version and edition, as the export below shows.
				lRecord.Import("Username=John+Sample&Organization=Acme&Email=john%40mail.example&Product1=Editor+v2.x+Professional", new DateTime(2020, 1, 2, 3, 4, 5));
				Guid lID = Guid.NewGuid();
				Registry.SaveProperties(lKey, lID, lRecord.UserInfo, new[] { "Name", "Organization", "Email" });
				var lUserInfo = new Registry.TUserInfo();
				Assert.True(Registry.LoadProperties(lKey, lID, lUserInfo));
				Assert.Equal(lRecord.UserInfo.Export(), lUserInfo.Export());
				// An ID that was never saved finds nothing, so LoadProperties returns false.
				Assert.False(Registry.LoadProperties(lKey, Guid.NewGuid(), lUserInfo));

				string n = Environment.NewLine;
				Assert.Equal("Name: John Sample" + n + "Organization: Acme" + n + "Email: john@mail.example" + n + "Registered: 2020.01.02 03:04:05" + n + n
					+ "ProductName: Editor" + n + "ProductVersion: 2.x" + n + "ProductEdition: Professional", lRecord.Export());
				Assert.Throws<ArgumentException>(() => new Registry.TProduct().Import("Editor 2.1 Professional"));

				string lSerial = Registry.FormatSerialNumber(2, 10, 1234567890, 1234567890);
				// The parts are joined with hyphens: 2 and 10 run together as 210, followed by the
				// two numbers.
				Assert.Equal("210-1234567890-1234567890", lSerial);
				Assert.False(Registry.IsRegisteredUser("Editor", "Acme", "John Sample", lSerial));
			}
			finally
			{
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(lPath);
			}
		}
	}
}
