using System;
using System.Security.Cryptography;
using System.Text;

namespace Lokad.SafetyStock
{
	/// <summary>
	/// Protects the secrets a report stores (API key, connection string) with the user's data
	/// protection key, so that the report file does not hold them in plain text.
	/// </summary>
	public static class DBAPI
	{
		public enum KeyType : byte
		{
			Local = 1,
			Third = 2
		}

		/// <summary>
		/// Base64 text: the key type byte, then the protected UTF-8 bytes. Null stays null.
		/// </summary>
		public static string Encrypt(KeyType keyType, string text)
		{
			if (text == null)
				return null;
			var data = ProtectedData.Protect(Encoding.UTF8.GetBytes(text), GetEntropy(keyType), DataProtectionScope.CurrentUser);
			var stored = new byte[data.Length + 1];
			stored[0] = (byte) keyType;
			data.CopyTo(stored, 1);
			return Convert.ToBase64String(stored);
		}

		/// <summary>
		/// Throws <see cref="FormatException"/> for a value stored in plain text and
		/// <see cref="InvalidOperationException"/> when this user cannot decrypt it.
		/// </summary>
		public static string Decrypt(string text)
		{
			var stored = Convert.FromBase64String(text);
			if (stored.Length < 2 || !Enum.IsDefined(typeof(KeyType), stored[0]))
				throw new FormatException("Not an encrypted value.");
			var data = new byte[stored.Length - 1];
			Array.Copy(stored, 1, data, 0, data.Length);
			try
			{
				return Encoding.UTF8.GetString(ProtectedData.Unprotect(data, GetEntropy((KeyType) stored[0]), DataProtectionScope.CurrentUser));
			}
			catch (CryptographicException ex)
			{
				throw new InvalidOperationException("The value cannot be decrypted by this user.", ex);
			}
		}

		static byte[] GetEntropy(KeyType keyType)
		{
			return Encoding.UTF8.GetBytes("Lokad.SafetyStock." + keyType);
		}
	}
}
