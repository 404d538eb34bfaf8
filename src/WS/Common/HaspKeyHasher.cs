using System.Security.Cryptography;
using System.Text;

namespace Dalnerix.LORDAVEL.Internet.WS.Common
{
	/// <summary>
	/// The library service receives the key number's SHA-256, in hex, in place of the key.
	/// </summary>
	internal static class HaspKeyHasher
	{
		public static string Hash(string key)
		{
			using (SHA256 sha = SHA256.Create())
			{
				StringBuilder hex = new StringBuilder();
				foreach (byte b in sha.ComputeHash(Encoding.UTF8.GetBytes(key)))
					hex.Append(b.ToString("x2"));
				return hex.ToString();
			}
		}
	}
}
