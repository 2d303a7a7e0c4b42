/*
 * Keeps downloaded asset bundles in a folder under Application.persistentDataPath, together with a
 * version table saved as a JsonDic with encrypt_key. DownloadFile and PreDownloadFile are
 * coroutines that fetch a zip from the URL AssetManager builds and report through a shared
 * DownloadFileResult. They extract the zip to the cache path, then copy the bytes after the first
 * 512 and pass them through A.j.strDecrypt1 and A.j.strDecrypt2. The result is written back into
 * the same file at A.j.getOffset(). LoadFromFile later opens that file with
 * AssetBundle.CreateFromFile. InitSingleton must run first, because the coroutines use the static
 * instance.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using UnityEngine;
using TelteLor.MiniJSON;

namespace TelteLor.Scene
{
    /// <summary>
    /// A caller holds this while a download coroutine runs. percent and check_n_load_status show
    /// progress, cur_index and total_count are only read here into the status text, and result
    /// turns true only when the coroutine reaches its end.
    /// </summary>
    public class DownloadFileResult
    {
        public int percent;
        public string check_n_load_status;
        public int cur_index;
        public int total_count;
        public bool result;
    }

    public class AssetBundleCache : UnityEngine.Object
    {
        public static AssetBundleCache instance;
        public static string encrypt_key;
        /// <summary>
        /// Only the first call creates the instance and stores the key; later calls change nothing.
        /// </summary>
        public static void InitSingleton(string key)
        {
            if (instance == null)
            {
                encrypt_key = key;
                instance = new AssetBundleCache();
                instance.Init();
            }
        }

        /// <summary>
        /// Maps AssetType names to version numbers; it may be null, which GetVersion and
        /// SaveSingleVersion both check.
        /// </summary>
        private JsonDic version_table;

        public string GetCacheRoot()
        {
            return Application.persistentDataPath + "/res_caches";
        }

        /// <summary>
        /// The cache folder must exist before the version table is read from it.
        /// </summary>
        public void Init()
        {
            if (!Directory.Exists(GetCacheRoot()))
            {
                DirectoryInfo di = Directory.CreateDirectory(GetCacheRoot());
            }

            LoadVersionTable();
        }

        private string GetVersionTableFileName()
        {
            return GetCacheRoot() + "/" + A.j.nn("ab_ver.json");
        }

        private void LoadVersionTable()
        {
            version_table = JsonDic.ReadFromFile(GetVersionTableFileName(),encrypt_key);
        }

        public void SaveVersionTable(JsonDic new_version_table)
        {
            version_table = new_version_table;
            version_table.WriteToFile(GetVersionTableFileName(), encrypt_key);
            Debug.Log("save version table : " + GetVersionTableFileName());
        }

        /// <summary>
        /// The key is type.ToString(), so every hash_index of one type reports the same version; -1
        /// when no table is loaded.
        /// </summary>
        public int GetVersion(AssetType type, int hash_index)
        {
            if (version_table == null) { return -1; }
            return version_table.GetInt(type.ToString());
        }

        public bool IsCached(AssetType type, int hash_index, int version)
        {
            int match_ver = GetVersion(type, hash_index);
            if (match_ver != version) { return false; }
            return true;
        }

        public void SaveSingleVersion(AssetType type, int version)
        {
            if (version_table == null)
            {
                version_table = new JsonDic();
            }
            string key = type.ToString();
            // Remove then Add replaces the entry. The version is stored as a double, like JSON
            // numbers, and the whole table is written to disk on every call.
            if (version_table.ContainsKey(key))
            {
                version_table.Remove(key);
            }
            version_table.Add(key, (double)version);
            SaveVersionTable(version_table);
        }

        public System.Collections.IEnumerator DownloadFile(AssetType type, int hash_index, int version,DownloadFileResult dr, bool is_slow_unzip)
        {
            {
                // result stays false on every early exit, so the caller can tell a failed run from
                // a finished one.
                dr.result = false;
                string url = AssetManager.GetInstance().MakeAssetUrl(type, hash_index);
                using (AssetBundleDownloader down = new AssetBundleDownloader(url))
                {
                    while (!down.isDone)
                    {
                        // Download progress covers 0 to 49, and 50 is set once the download ends.
                        dr.percent = (int)(down.progress * 50);
                        dr.check_n_load_status = "download " + dr.cur_index + "/" + dr.total_count;
                        yield return null;
                    }

                    // On error the coroutine stops with the message in check_n_load_status, before
                    // anything is written to the cache.
                    if (!string.IsNullOrEmpty(down.error))
                    {
                        dr.check_n_load_status = "httpdonwload error " + down.error + " on " + url;
                        Debug.LogError(dr.check_n_load_status);
                        yield break;
                    }

                    dr.percent = 50;
                    dr.check_n_load_status = "unzip file: " + url;
                    yield return null;

                    string full_path = AssetBundleCache.instance.GetCacheRoot() + "/" + A.j.nn(AssetManager.GetInstance().MakeAssetName(type, hash_index));
                    // is_slow_unzip chooses SharpZipLib's ZipInputStream over Ionic's ZipFile;
                    // both pass each entry to A.j.ec with 1024 * 128 and an A.n built from dr.
                    if (!is_slow_unzip)
                    {
                        using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(new MemoryStream(down.bytes))) //zip is 50%
                        {
                            foreach (Ionic.Zip.ZipEntry ze in zip.Entries)
                            {
                                // Each entry is written to the same full_path with
                                // FileMode.Create, replacing earlier content, and is
                                // post-processed inside the loop.
                                using (FileStream sw = new FileStream(full_path, FileMode.Create, FileAccess.Write, FileShare.None))
                                {
                                    A.j.ec(ze, null, 1024 * 128, sw, new A.n(dr));
                                }

                                // The extracted file is read back whole so that the bytes after
                                // the first 512 can be copied out.
                                byte[] data;
                                {
                                    FileStream sw = new FileStream(full_path, FileMode.Open, FileAccess.Read, FileShare.None);
                                    BinaryReader br = new BinaryReader(sw);
                                    data = br.ReadBytes((int)sw.Length);
                                    br.Close();
                                    sw.Close();
                                }

                                // The file must be at least 512 bytes long here; e.g. a
                                // 10,512-byte file gives a 10,000-byte array.
                                byte[] unzip_data = new byte[data.Length - 512];
                                {
                                    BufferedStream stream;
                                    // OpenOrCreate does not truncate, so the write covers bytes
                                    // from the seek position onward, and anything past the written
                                    // range stays in the file.
                                    using (stream = new BufferedStream(new FileStream(full_path, FileMode.OpenOrCreate, FileAccess.Write), 1024 * 64))
                                    {
                                        Array.Copy(data, 512, unzip_data, 0, unzip_data.Length);
                                        stream.Seek(A.j.getOffset(), SeekOrigin.Begin);
                                        A.j.strDecrypt1(unzip_data);
                                        A.j.strDecrypt2(unzip_data);
                                        stream.Write(unzip_data, 0, unzip_data.Length);
                                        stream.Close();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        using (FileStream sw = new FileStream(full_path, FileMode.Create, FileAccess.Write, FileShare.None))
                        {
                            using (ZipInputStream uc = new ZipInputStream(new MemoryStream(down.bytes)))
                            {
                                // Keeps the MemoryStream open when the ZipInputStream is disposed.
                                uc.IsStreamOwner = false;
                                ZipEntry de;
                                while ((de = uc.GetNextEntry()) != null)
                                {
                                    // Here the zip stream itself and its Password go to A.j.ec
                                    // instead of an entry object.
                                    A.j.ec(uc, uc.Password, 1024 * 128, sw, new A.n(dr));
                                }
                            }
                        }

                        // The same post-processing as the other branch, run once after all entries
                        // instead of once per entry.
                        byte[] data;
                        {
                            FileStream sw = new FileStream(full_path, FileMode.Open, FileAccess.Read, FileShare.None);
                            BinaryReader br = new BinaryReader(sw);
                            data = br.ReadBytes((int)sw.Length);
                            br.Close();
                            sw.Close();
                        }

                        byte[] unzip_data = new byte[data.Length - 512];
                        {
                            BufferedStream stream;
                            using (stream = new BufferedStream(new FileStream(full_path, FileMode.OpenOrCreate, FileAccess.Write), 1024 * 64))
                            {
                                Array.Copy(data, 512, unzip_data, 0, unzip_data.Length);
                                stream.Seek(A.j.getOffset(), SeekOrigin.Begin);
                                A.j.strDecrypt1(unzip_data);
                                A.j.strDecrypt2(unzip_data);
                                stream.Write(unzip_data, 0, unzip_data.Length);
                                stream.Close();
                            }
                        }
                    }

                    dr.percent = 100;
                    yield return null;
                    
                }
            }
            dr.result = true;
        }

        /// <summary>
        /// Follows DownloadFile's default path with its own status text, except that all entries go
        /// through one FileStream opened before the loop and the post-processing runs once
        /// afterward.
        /// </summary>
        public System.Collections.IEnumerator PreDownloadFile(AssetType type, int hash_index, int version, DownloadFileResult dr)
        {
            {
                dr.result = false;
                string url = AssetManager.GetInstance().MakeAssetUrl(type, hash_index);
                using (AssetBundleDownloader down = new AssetBundleDownloader(url))
                {
                    while (!down.isDone)
                    {
                        dr.percent = (int)(down.progress * 50);
                        dr.check_n_load_status = "pre download " + dr.cur_index + "/" + dr.total_count;
                        yield return null;
                    }

                    if (!string.IsNullOrEmpty(down.error))
                    {
                        dr.check_n_load_status = "httpdonwload error " + down.error + " on " + url;
                        Debug.LogError(dr.check_n_load_status);
                        yield break;
                    }
                    dr.percent = 50;
                    dr.check_n_load_status = "unzip file: " + url;
                    yield return null;
                    string full_path = AssetBundleCache.instance.GetCacheRoot() + "/" + A.j.nn(AssetManager.GetInstance().MakeAssetName(type, hash_index));
                    using (FileStream sw = new FileStream(full_path, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        using (Ionic.Zip.ZipFile zip = Ionic.Zip.ZipFile.Read(new MemoryStream(down.bytes)))
                        {
                            foreach (Ionic.Zip.ZipEntry ze in zip.Entries)
                            {
                                A.j.ec(ze, null, 1024*128, sw, new A.n(dr));
                            }
                        }

                        sw.Close();
                    }

                    byte[] data;
                    {
                        FileStream sw = new FileStream(full_path, FileMode.Open, FileAccess.Read, FileShare.None);
                        BinaryReader br = new BinaryReader(sw);
                        data = br.ReadBytes((int)sw.Length);
                        br.Close();
                        sw.Close();
                    }

                    byte[] unzip_data = new byte[data.Length - 512];
                    {
                        BufferedStream stream;
                        using (stream = new BufferedStream(new FileStream(full_path, FileMode.OpenOrCreate, FileAccess.Write), 1024*64))
                        {
                            Array.Copy(data, 512, unzip_data, 0, unzip_data.Length);
                            stream.Seek(A.j.getOffset(), SeekOrigin.Begin);
                            A.j.strDecrypt1(unzip_data);
                            A.j.strDecrypt2(unzip_data);
                            stream.Write(unzip_data, 0, unzip_data.Length);
                            stream.Close();
                        }
                    }

                    dr.percent = 100;
                    yield return null;

                }
            }
            dr.result = true;
        }

        /// <summary>
        /// Opens the bundle straight from the cache file without consulting the version table; when
        /// CreateFromFile gives null, an error is logged and null is returned.
        /// </summary>
        public AssetBundle LoadFromFile(AssetType type, int hash_index)
        {
            string full_path = GetCacheRoot() + "/" + A.j.nn(AssetManager.GetInstance().MakeAssetName(type, hash_index));
            AssetBundle bundle = AssetBundle.CreateFromFile(full_path);
            if(bundle != null)
            {
                Debug.Log("AssetBundle.CreateFromFile:" + type + "_" + hash_index + ":" + full_path);
            }
            else
            {
                Debug.LogError("AssetBundle.CreateFromFile Fail:" + type + "_" + hash_index + ":" + full_path);
            }
            return bundle;
        }
       
    }

}
