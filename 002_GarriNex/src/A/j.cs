using System.IO;

namespace A
{
	/// <summary>
	/// The asset cache's hiding: cache file names, the zip password and the bundles' encryption.
	/// Their algorithms are not part of this program: each is a pass-through that changes nothing,
	/// so the cache holds plain bundles under their own names.
	/// </summary>
	public static class j
	{
		public static string nn(string name)
		{
			return name;
		}

		/// <summary>
		/// Where the decrypted data is written back in the cache file.
		/// </summary>
		public static int getOffset()
		{
			return 0;
		}

		public static void strDecrypt1(byte[] data)
		{
		}

		public static void strDecrypt2(byte[] data)
		{
		}

		/// <summary>
		/// Extracts the entry into output in blocks of block_size, with the password given.
		/// </summary>
		public static void ec(Ionic.Zip.ZipEntry entry, string password, int block_size, Stream output, n progress)
		{
			using(Stream input = string.IsNullOrEmpty(password) ? entry.OpenReader() : entry.OpenReader(password))
			{
				Copy(input, output, block_size, entry.UncompressedSize, progress);
			}
		}

		/// <summary>
		/// Extracts the zip stream's current entry into output in blocks of block_size.
		/// </summary>
		public static void ec(ICSharpCode.SharpZipLib.Zip.ZipInputStream entry, string password, int block_size, Stream output, n progress)
		{
			Copy(entry, output, block_size, entry.Length, progress);
		}

		static void Copy(Stream input, Stream output, int block_size, long total, n progress)
		{
			byte[] block = new byte[block_size];
			long done = 0;
			int read;
			while((read = input.Read(block, 0, block.Length)) > 0)
			{
				output.Write(block, 0, read);
				done += read;
				progress.a(done, total);
			}
		}
	}
}
