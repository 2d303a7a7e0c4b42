using System.IO;
using System.IO.Compression;

namespace GarriNex.SandBox
{
	public static class Util
	{
		/// <summary>
		/// Inflates a zlib buffer, as the server compresses its snapshots.
		/// </summary>
		public static byte[] Uncompress(byte[] zip_bytes)
		{
			using(MemoryStream result = new MemoryStream())
			{
				using(ZLibStream zlib = new ZLibStream(new MemoryStream(zip_bytes), CompressionMode.Decompress))
				{
					zlib.CopyTo(result);
				}
				return result.ToArray();
			}
		}
	}
}
