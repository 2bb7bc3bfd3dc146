/*
 * Checks Security's DPAPI encryption round trip, a fixed hash value, the password handling of
 * TLogin, and that damaged ciphertext decrypts to null.
 */
using System;
using System.Security.Cryptography;
using Xunit;

namespace LORVEBEX.Tests
{
	public class SecurityTests
	{
		[Fact]
		public void EncryptsHashesAndKeepsALoginsPassword()
		{
			string lCode = Security.Encrypt("päss", DataProtectionScope.CurrentUser);
			// Two encryptions of the same text differ, so ciphertexts cannot be compared directly,
			// yet decryption still restores the text.
			Assert.NotEqual(lCode, Security.Encrypt("päss", DataProtectionScope.CurrentUser));
			Assert.Equal("päss", Security.Decrypt(lCode, DataProtectionScope.CurrentUser));
			Assert.Equal("72B83EE07C15FBA304479D5F269CF3D5", Strings.ToHexString(Security.GetHash("p", "äss")));

			Security.TLogin lLogin = new Security.TLogin("user", "secret"), lCopy = new Security.TLogin();
			// PasswordData is expected not to contain the plain password, yet Assign carries the
			// readable password over.
			Assert.DoesNotContain("secret", lLogin.PasswordData);
			lCopy.Assign(lLogin);
			Assert.Equal("user", lCopy.Username);
			Assert.Equal("secret", lCopy.Password);
		}

		[Fact]
		public void DecryptGivesNullForDamagedData()
		{
			string lCode = Security.Encrypt("secret", DataProtectionScope.CurrentUser);
			Assert.Null(Security.Decrypt("not base64!", DataProtectionScope.CurrentUser));
			Assert.Null(Security.Decrypt("AAAA", DataProtectionScope.CurrentUser));
			// Replacing the tail of valid ciphertext keeps it valid Base64 but breaks decryption,
			// which is also expected to give null.
			Assert.Null(Security.Decrypt(lCode.Substring(0, lCode.Length - 8) + "AAAAAAA=", DataProtectionScope.CurrentUser));
		}
	}
}
