using UnityEngine;
using System;
using System.IO;

namespace TelteLor.Scene
{
	public partial class AssetBundleDownloader : IDisposable
	{
		private WWW www;

		/// <summary>
		/// Fetches url (http:// or file://) at once; poll isDone, then read error or bytes.
		/// </summary>
		public AssetBundleDownloader (string url)
		{
			www = new WWW (url);
		}

		public bool isDone {
			get { return www.isDone; }
		}

		public float progress {
			get { return www.progress; }
		}

		public string error {
			get { return www.error; }
		}

		public byte[] bytes {
			get { return www.bytes; }
		}

		/// <summary>
		/// Extracts every entry of the zip into folder, the progress in download_result; clears
		/// uncompressing when done.
		/// </summary>
		public bool UncompressFile (string zip_path, string folder)
		{
			bool result = false;
			try {
				using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read (zip_path)) {
					if (buffer == null) {
						buffer = new byte[30720];
					}
					foreach (Ionic.Zip.ZipEntry entry in zip.Entries) {
						using (Stream src = entry.OpenReader ())
						using (FileStream dst = new FileStream (Path.Combine (folder, entry.FileName), FileMode.Create)) {
							CopyStream (src, dst, buffer, (int)Math.Max (entry.UncompressedSize, 1));
						}
					}
				}
				result = true;
			} catch (Exception e) {
				Debug.LogError (e.ToString ());
			}
			uncompressing = false;
			return result;
		}
	}
}
