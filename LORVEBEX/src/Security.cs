/*
 * Provides salted MD5 hashing of credentials, Windows data-protection encryption of strings, and
 * [Stored] holders for password changes and logins. Encrypt puts 16 random entropy bytes in front
 * of the protected bytes and Base64-encodes the whole. Decrypt splits that prefix off and passes
 * it back as entropy, so the two methods must stay in step. TLogin keeps only the encrypted
 * PasswordData and decrypts it under the current user's scope on each Password read.
 */
using System.Security.Cryptography;
using System.Text;

using System;
using LORVEBEX.Classes;

namespace LORVEBEX
{
	public static class Security
	{
		//----------------------------------------------------------//
		public static byte[] GetHash(string aSource)
		{
			byte[] Result;
			using (MD5CryptoServiceProvider MD5Obj = new MD5CryptoServiceProvider())
			{
				// A fixed string prefix is added before hashing, so every hash depends on it, and
				// stored hashes stop matching if it changes.
				Result = MD5Obj.ComputeHash(Encoding.UTF8.GetBytes("05EF1F73-3100-4e36-9AE8-F5C549F948DD" + aSource));
			}
			return Result;
		}
		//----------------------------------------------------------//
		public static byte[] GetHash(string aUsername, string Password)
		{
			// The two parts are joined with no separator, so ("ab","c") and ("a","bc") give the
			// same hash.
			return GetHash(aUsername + Password);
		}
		//----------------------------------------------------------//
		public static string Encrypt(string aSource, DataProtectionScope aDataProtectionScope)
		{
			if (aSource == null)
				return null;
			byte[] Entropy = new byte[16];
			RNGCryptoServiceProvider.Create().GetBytes(Entropy);
			byte[] Buffer;
			Buffer = Encoding.UTF8.GetBytes(aSource);
			Buffer = ProtectedData.Protect(Buffer, Entropy, aDataProtectionScope);
			return Convert.ToBase64String(Arrays.Merge(Entropy, Buffer));
		}
		//----------------------------------------------------------//
		public static string Decrypt(string aSource, DataProtectionScope aDataProtectionScope)
		{
			if (aSource == null)
				return null;
			try
			{
				Byte[] Buffer = Convert.FromBase64String(aSource);
				Byte[] Entropy = new Byte[16];
				// Fewer than 16 bytes cannot hold the entropy prefix. Any other failure, such as
				// bad Base64 or data protected under another user or scope, also ends in null
				// through the catch.
				if (Buffer.Length < Entropy.Length)
					return null;
				Arrays.CopyTo(Buffer, 0, Entropy, 0, Entropy.Length);
				Byte[] Buffer2 = new Byte[Buffer.Length - Entropy.Length];
				Arrays.CopyTo(Buffer, Entropy.Length, Buffer2, 0, Buffer2.Length);
				return Encoding.UTF8.GetString(ProtectedData.Unprotect(Buffer2, Entropy, aDataProtectionScope));
			}
			catch (System.Exception)
			{
				return null;
			}
		}
		//----------------------------------------------------------//
		public class TPasswordDescriptor : TObject
		{
			private string mOldPassword = string.Empty;
			private string mNewPassword = string.Empty;
			
			[Stored]
			public string OldPassword
			{
			    get
			    {
			        return mOldPassword;
			    }
			    set
			    {
			        mOldPassword = value;
			    }
			}

			[Stored]
			public string NewPassword
			{
			    get
			    {
			        return mNewPassword;
			    }
			    set
			    {
			        mNewPassword = value;
			    }
			}
		}
		//----------------------------------------------------------//
		public class TLogin : TMarshalByRefObject, IAssigned, ILogin
		{
			private string mUsername = string.Empty;
			private string mPasswordData = string.Empty;

			[Stored]
			public string Username
			{
				get
				{
				    return mUsername;
				}
				set
				{
				    mUsername = value;
				}
			}

			[Stored]
			public string PasswordData
			{
			    get
			    {
					return mPasswordData;
			    }
			    set
			    {
					mPasswordData = value;
				}
			}
			
			public string Password
			{
			    get
			    {
					return Decrypt(PasswordData, DataProtectionScope.CurrentUser);
			    }
			    set
			    {
					// Each set draws new entropy, so assigning the same password twice gives
					// different PasswordData.
					PasswordData = Encrypt(value, DataProtectionScope.CurrentUser);
			    }
			}
			
			public TLogin()
			{
			}

			public TLogin(string aUsername)
			{
			    Username = aUsername;
			}

			public TLogin(string aUsername, string aPassword)
			{
			    Username = aUsername;
			    Password = aPassword;
			}

			public void Assign(object aSource)
			{
				// Copying from another TLogin takes PasswordData as it is, with no decrypt and
				// re-encrypt. Other ILogin sources go through Password, and anything else throws
				// ArgumentException.
				if (aSource is TLogin)
				{
				    TLogin LSource = (TLogin)(aSource);
				    Username = LSource.Username;
				    PasswordData = LSource.PasswordData;
				    return;
				}
				else if (aSource is ILogin)
				{
				    ILogin LSource = (ILogin)(aSource);
				    Username = LSource.Username;
				    Password = LSource.Password;
				    return;
				}
				else
				    throw new ArgumentException();
			}
		};
	}
}
