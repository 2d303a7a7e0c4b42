/*
 * Fetches a zipped asset bundle over a raw HTTP/1.1 socket, checks its MD5 against an expected
 * checksum, and unpacks it next to the target path. DoJob and DoJob_PreDownload pass the blocking
 * DownloadFile call to Loom.RunAsync, then poll the downloading flag every 0.1 seconds, so they
 * must run as Unity coroutines. Progress and success go into the shared download_result object,
 * which each job resets before it starts. DoJob_PreDownload leaves a verified file at the _z_
 * path, and a later DoJob reuses that file instead of downloading again.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using System.Net.Sockets;
using Ionic.Zip;
using System.Threading;
using System.Text.RegularExpressions;
using A;

namespace TelteLor.Scene
{
	public partial class AssetBundleDownloader : IDisposable
	{
		/// <summary>
		/// Each job sets this field. DownloadFile and CopyStream write percent and result into it,
		/// not into their own dr argument.
		/// </summary>
		private DownloadFileResult download_result;
		/// <summary>
		/// Static, so the 30720-byte receive buffer is allocated once and used by every instance.
		/// </summary>
		private static byte[] buffer = null;
		/// <summary>
		/// Set before background work starts and cleared by that work when it ends; the coroutines
		/// wait on it.
		/// </summary>
		private bool downloading = false;
		private bool uncompressing = false;

		public AssetBundleDownloader ()
		{
		}


		public void Dispose ()
		{

		}

		/// <summary>
		/// Takes the second space-separated token of the status line. For example, "HTTP/1.1 200
		/// OK" gives "200" and so OK. Any short or unparsable response maps to ServiceUnavailable.
		/// </summary>
		static System.Net.HttpStatusCode GetStatusCode (string response)
		{
			string[] items = response.Split (new char[] { ' ' });
			if (items.Length > 1) {
				string code = items [1];
				if (!string.IsNullOrEmpty (code) && code.Length > 2) {
					code = code.Substring (0, 3);
					int code_int;
					if (Int32.TryParse (code, out code_int)) {
						return (System.Net.HttpStatusCode)code_int;
					}
				}
			}
			return System.Net.HttpStatusCode.ServiceUnavailable;
		}

		/// <summary>
		/// Returns true only after a 200 response that has a Content-Length and whose full body is
		/// written to target_path. The dr argument is used only for the status text.
		/// </summary>
		public bool DownloadFile (string url, string target_path, DownloadFileResult dr)
		{
			dr.check_n_load_status = "Downloading... (" + dr.cur_index + " / " + dr.total_count + ")";
			downloading = true;
			Debug.Log ("start download file : " + url);
		
			Uri uri = new Uri (url);
			bool result = false;
			NetworkStream networkStream = null;
			FileStream fs = null;
			Socket socket = null;
			int body_size = 0;

			// Connection: close asks the server to close the socket after this one response.
			string requestToServer = 
				"GET " + uri.PathAndQuery + " HTTP/1.1\r\n" + "Host: " + uri.Host + ":" + uri.Port +
				"\r\n" + "User-Agent: undefined\r\n" + "Connection: close\r\n\r\n";
				

			try {
				
				socket = new Socket (System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
				socket.Connect (uri.Host, uri.Port);
				networkStream = new NetworkStream (socket);
				byte[] writeBuffer = System.Text.Encoding.Default.GetBytes (requestToServer);
				networkStream.Write (writeBuffer, 0, writeBuffer.Length);

				BinaryReader reader = new BinaryReader (networkStream, System.Text.Encoding.Default);

				string full_reponse = string.Empty;
				while (true) {
					string line = string.Empty;

					// Reads header characters up to '\r' and discards the next char, taken to be
					// '\n'. An empty line marks the end of the headers.
					while (true) {
						char chNext = reader.ReadChar ();
						if (chNext == '\r') {
							break;
						}
						line += chNext;
					}
						
					char ignore = reader.ReadChar ();
					full_reponse += line + "\r\n";

					if (line.Length == 0) {
						break;
					}
				}


				var status_code = GetStatusCode (full_reponse);
				if (status_code == System.Net.HttpStatusCode.OK) {
					Regex r = new Regex (@"(?<=Content-Length:\s)\d+",
						                    RegexOptions.IgnoreCase);
					// If Content-Length is missing, Parse fails on the empty match, and the catch
					// below reports failure.
					body_size = Int32.Parse (r.Match (full_reponse).Value);

				
					fs = new FileStream (target_path, FileMode.Create);

					result = true;	
				} else {

					Debug.LogError (status_code);
				}


			} catch (Exception e) {
				Debug.LogError (e.ToString ());
				result = false;
			}

			if (!result) {
				downloading = false;
				return false;
			}

			if (buffer == null) {
				buffer = new byte[30720];
			}
			int read_size = 0;
			// When no data is waiting, a readable poll means the peer closed early, which counts
			// as an error. Otherwise the loop sleeps 50 ms and tries again.
			while (read_size < body_size) {

				bool has_error = false;
				bool can_not_read = false;
			
				try {
				
					if (networkStream.DataAvailable) {
						int length = networkStream.Read (buffer, 0, buffer.Length);
						read_size += length;
						fs.Write (buffer, 0, length);
						// The long cast keeps read_size * 100 from overflowing. For example, 15360
						// of 30720 bytes gives 50.
						this.download_result.percent = (int)((long)read_size * 100 / body_size);
					} else if (socket.Poll (0, SelectMode.SelectRead) && !networkStream.DataAvailable) {
						throw new IOException ("connection closed before body completed : " + read_size + " / " + body_size);
					} else {
						can_not_read = true;
					}
					has_error = false;
				} catch (Exception e) {
					Debug.LogError (e.ToString ());
					has_error = true;
				}

				if (has_error) {
					result = false;
					break;
				} else {
					if (can_not_read) {
						Thread.Sleep (50);
					}
				}
			}
			// The file and socket are closed on both success and failure. After a failure, the
			// partial file stays on disk.
			fs.Flush ();
		
			fs.Close ();
			socket.Close ();


			Debug.Log ("download result : " + result);
			if (!result) {
				downloading = false;
				return false;
			}
		
			this.download_result.percent = 100;
		
		
			this.download_result.result = result;
		
		
			return result;
		}

		public bool TestChecksum (string file_path, string checksum)
		{
			string cur_checksum = AssetBundleManager.GetMD5 (file_path);
			if (cur_checksum != checksum) {
				Debug.LogError ("checksum fail : " + file_path + " : " + cur_checksum + " <> " + checksum);
				return false;
			}

			Debug.Log ("checksum ok : " + file_path + " : " + cur_checksum + " == " + checksum);
			return true;
		}


		/// <summary>
		/// Downloads to target_path_d_version, checks the MD5, then renames the file to
		/// target_path_z_version. For example, "b.bundle" with version 3 goes from "b.bundle_d_3"
		/// to "b.bundle_z_3". A failed checksum deletes the temp file.
		/// </summary>
		public IEnumerator DoJob_PreDownload (string url, string checksum , string target_path, int version, DownloadFileResult dr)
		{


			this.download_result = dr;
			this.download_result.result = false;
			this.download_result.percent = 0;

			string target_temp_path = target_path + "_d_" + version;
			string target_zip_path = target_path + "_z_" + version;



			downloading = true;
			Loom.RunAsync (() => {

				bool success = DownloadFile (url, target_temp_path, this.download_result);
				if (this.download_result.result) {
					//test cksum;
					if (TestChecksum (target_temp_path, checksum)) {
						this.download_result.result = true;
					} else {
						File.Delete (target_temp_path);
						this.download_result.result = false;
					}
				}

				downloading = false;
			});
			while (downloading) {
				yield return new WaitForSeconds (0.1f);
			}

			// A failed move is logged and leaves result false, so a later DoJob downloads again.
			if (this.download_result.result) {
				this.download_result.result = false;

				try {
					File.Move (target_temp_path, target_zip_path);
					this.download_result.result = true;
				} catch ( Exception e ) {
					Debug.LogError (e.ToString ());
					dr.result = false;
				}
			}
		
		}


		/// <summary>
		/// Reuses an existing _z_ file when its checksum matches; otherwise it downloads the file.
		/// It then uncompresses into the zip's own folder and stores the unpack outcome in
		/// download_result.result.
		/// </summary>
		public IEnumerator DoJob (string url, string checksum , string target_path, int version, DownloadFileResult dr,bool is_slow_unzip)
		{


			this.download_result = dr;
			this.download_result.result = false;
			this.download_result.percent = 0;

			string target_zip_path = target_path + "_z_" + version;
			string target_zip_folder = Path.GetDirectoryName (target_zip_path);


			bool use_exist = false;
			if (File.Exists (target_zip_path)) {
				if (TestChecksum (target_zip_path, checksum)) {
					use_exist = true;
				}
			}

			if (!use_exist) {
				downloading = true;
				Loom.RunAsync (() => {

					// Counts from 1 to 4, so there are at most four attempts. A null checksum
					// accepts the first complete download.
					int retry_count = 1;

					while (retry_count < 5) {
						bool success = DownloadFile (url, target_zip_path, this.download_result);
						if (this.download_result.result) {
							//test cksum;
							if (checksum != null) {
								if (TestChecksum (target_zip_path, checksum)) {
									this.download_result.result = true;
									break;
								} else {
									File.Delete (target_zip_path);
									this.download_result.result = false;
								}
							} else {
								break;
							}
						}
						retry_count++;
					}

					downloading = false;
				});
				while (downloading) {
					yield return new WaitForSeconds (0.1f);
				}

				if (!this.download_result.result) {
					yield break;
				}
			} else {
				Debug.Log ("use predownload : " + target_zip_path);
				this.download_result.percent = 100;
			}

			dr.check_n_load_status = "Uncompressing... (" + dr.cur_index + " / " + dr.total_count + ")";

		
			// Lets the frame finish after the status text changes, before unpacking begins.
			yield return new WaitForEndOfFrame ();
		
			uncompressing = true;
			Loom.RunAsync (() => {
				this.download_result.result = UncompressFile (target_zip_path, target_zip_folder);
			});
			while (uncompressing) {
				yield return new WaitForSeconds (0.1f);
			}
		
		}

		/// <summary>
		/// Copies source to destination in buffer-sized chunks until Read returns 0, reporting
		/// progress against the expected size. For example, 250 of 1000 bytes gives 25 percent. The
		/// buffer argument hides the static field of the same name.
		/// </summary>
		public void CopyStream (Stream source, Stream destination, byte[] buffer, int size)
		{
			if (source == null)
				throw new ArgumentNullException ("source");
			if (destination == null)
				throw new ArgumentNullException ("destination");
			if (buffer == null)
				throw new ArgumentNullException ("buffer");
			if (buffer.Length < 128)
				throw new ArgumentException ("Buffer is too small", "buffer");

			// Pipe the stream 
			bool copying = true;
			int total_read = 0;
			while (copying) {

				var result = source.Read (buffer, 0, buffer.Length);
				total_read += result;
				download_result.percent = (int)(100L * total_read / size);

				if (result > 0) {
					destination.Write (buffer, 0, result);
				} else {
					destination.Flush ();
					copying = false;
					download_result.percent = 100;
				}

			}
		}
	}
}
