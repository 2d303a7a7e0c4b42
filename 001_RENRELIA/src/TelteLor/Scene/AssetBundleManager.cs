using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TelteLor.Scene
{
	public class AssetBundleManager
	{
		/// <summary>
		/// The forms a guardian's icon is drawn in (A.Guardian.GetBoardTexture).
		/// </summary>
		public enum GuardianIconForm
		{
			Normal,
		}

		/// <summary>
		/// The file's MD5 as lower-case hex, the form checksum.json holds.
		/// </summary>
		public static string GetMD5(string path)
		{
			using(FileStream fs = File.OpenRead(path))
			using(MD5 md5 = MD5.Create())
			{
				StringBuilder sb = new StringBuilder();
				foreach(byte b in md5.ComputeHash(fs))
					sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}
	}
}
