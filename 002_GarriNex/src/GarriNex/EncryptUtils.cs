using System.Security.Cryptography;
using System.Text;

namespace GarriNex
{
	/// <summary>
	/// Hashes used as keys (the image notice's PlayerPrefs key and cache file name).
	/// </summary>
	public static class EncryptUtils
	{
		/// <summary>
		/// The MD5 of the text's UTF-8 bytes, as 32 lower-case hex digits.
		/// </summary>
		public static string EncryptMD5(string text)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? string.Empty));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash)
				{
					sb.Append(b.ToString("x2"));
				}
				return sb.ToString();
			}
		}
	}
}
