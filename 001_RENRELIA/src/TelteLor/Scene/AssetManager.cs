/*
 * Loads game assets from AssetBundles that are kept per AssetType and hash slot, and runs the
 * coroutines that check, download and prefetch those bundles. PrepareSingleton creates the single
 * instance, which owns the bundle dictionaries. The static Load helpers start coroutines on that
 * instance; these call _LoadBlocked, which maps an asset name to a slot through MakeHashIndex and
 * opens the bundle through PrepareBundle and AssetBundleCache. Check_n_Load reads the version
 * table, counts every slot for progress, then checks each type in enum order, downloading missing
 * slots and opening non-dynamic ones right away. Fields such as check_result, start_download and
 * download_result carry the progress to callers through the state accessors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using TelteLor;
using TelteLor.MiniJSON;

namespace TelteLor.Scene
{
    //! 에셋 매니저 class
    /*!
     에셋을 관리하는 대표 매니저 클래스. 
     * 
     * 에셋 번들이 존재하는 폴더는 /StreamingAssets/asset_bundles/

    */
    public class AssetManager : MonoBehaviour {
        //!< 에셋 로딩 완료 callback 함수
        public delegate void OnLoadComplete(Object res_obj, string name, System.Type t, AssetType asste_type);

        public static string service_type = "1";

        public static string patch_version = "5";

        //! 에셋 다운로드 서버 루트 (설정값)
        /*!
         기본값은 이 기기의 로컬 폴더 (file://).
        */
        public static string download_root = "file://" + Application.persistentDataPath + "/asset_server/AOS100";

        //! hash 계산에 사용될 상수값
        /*!
         상수 값이 변경되면, 에셋 압축 파일의 파일 명이 변경되기 때문에
         특별한 경우가 아닌 경우에는 수정이 불가능한 값.
        */
        public static int asset_hash_count = 10;

        //! 분할 여부
        /*!
         \li true - 분할되는 종류
         \li false - 분할이 안되는 종류
        */
        public static bool[] is_divided = new bool[] {
            false, //! cutscene
		    false, //! effect
		    true, //! guardian
		    false, //! mainui
		    false, //! misc
		    false, //! monster
		    true, //! scene
            true, //! ollection cutscene
		    true, //! movie cutscene
		    false //! etc
        };

        //! 로딩 방식
        /*!
         \li true - 사용 시점에 AssetBundle을 파일에서 로드함.
         \li false - 에셋 체크 및 다운로드 시점에 AssetBundle을 미리 로드하여 보관함.
        */
        public static bool[] is_dynamic = new bool[] {
            true, //! cutscene
            false, //! effect
            true, //! guardian
            true, //! mainui
            true, //! misc
            true, //! monster
            true, //! scene
            true, //! ollection cutscene
            true, //! movie
            false //! etc
        };

        //! 각각의 Asset(종류 별)에 대한 AssetBundle 보관 dictionary 
        public Dictionary<AssetType, Dictionary<int, AssetBundle>> dic_assets = new Dictionary<AssetType, Dictionary<int, AssetBundle>>();
        
        //! 다운로드 결과 보관 object
        DownloadFileResult download_result = new DownloadFileResult();
        
        /// <summary>
        /// Set true only when Check_n_Load(bool) finishes every type without a failed check;
        /// GetCheckResult reports it.
        /// </summary>
        bool check_result = false;
        /// <summary>
        /// True while no prefetch is running; _PreDownload_AssetBundles clears it on start and sets
        /// it back on every exit path, so a second prefetch started in the meantime returns at
        /// once.
        /// </summary>
        bool predownload_complete = true;
        bool load_complete = false;

        /// <summary>
        /// Running slot counter across all types during one check pass; it rises for every slot,
        /// including slots skipped because they are cached or already open, and it is copied into
        /// download_result as the current index.
        /// </summary>
        int cur_down_asset_index = 0;
        /// <summary>
        /// Outcome of the most recent per-type Check_n_Load; callers read it right after awaiting
        /// that coroutine.
        /// </summary>
        bool single_check_n_load_result = false;
        /// <summary>
        /// Total slot count for the pass: asset_hash_count for each divided type plus one for each
        /// other type, which gives 4 × 10 + 6 = 46 with the arrays above.
        /// </summary>
        int total_asset_count = 0;
        /// <summary>
        /// Set by Load_VersionTable; it stays false after a failed request, and version_table then
        /// keeps whatever it held before.
        /// </summary>
        bool version_table_read_result = false;
        /// <summary>
        /// Parsed ab_ver.json; GetVersion answers 1 for every type while this is null, and
        /// Check_n_Load(bool) sets it to null at both its start and its end.
        /// </summary>
        TelteLor.MiniJSON.JsonDic version_table;
        bool checksum_table_read_result = false;
        TelteLor.MiniJSON.JsonDic checksum_table;
        /// <summary>
        /// Base URL for MakeURL; when it is null or empty, paths resolve under the StreamingAssets
        /// asset_bundles folder instead.
        /// </summary>
        string download_url= null;

        bool asset_bundle_prepared = false;
        /// <summary>
        /// Set when Check_n_Load starts its first real download, so IsDownloadStart can tell a pure
        /// cache check from an update.
        /// </summary>
        bool start_download = false;
        /// <summary>
        /// Set when a movie bundle was downloaded during the pass.
        /// </summary>
        bool updated_movie_asset = false;
        /// <summary>
        /// Single instance; it is null until PrepareSingleton runs, and every static loading helper
        /// dereferences it, so PrepareSingleton must run first.
        /// </summary>
        static AssetManager instance = null;
        /// <summary>
        /// Cancel request that the prefetch loop polls before each download; the loop clears it
        /// when it stops.
        /// </summary>
        bool cancel_predownload = false;

        //! AssetType에 대한 AssetBundle Dictionary를 얻음
        /*!
         \param t AssetType
        */
        public Dictionary<int, AssetBundle> GetBundleDic(AssetType t)
        {
            Dictionary<int, AssetBundle> dic = null;
            // Creates and registers an empty dictionary the first time a type is requested, so
            // callers always get a live map they can add bundles to.
            if (dic_assets.TryGetValue(t, out dic) == false)
            {
                dic = new Dictionary<int, AssetBundle>();
                dic_assets.Add(t, dic);
            }

            return dic;
        }

        //! Asset File Download URL 조합
        /*!
         URL을 받아서, URI(Unique Resource Identifier)를 조합하여 리턴.
         \param path URL 조합에 사용될 Path
        */
        public string MakeURL(string path)
        {
            // Without a download URL, files come from the app's StreamingAssets/asset_bundles
            // folder; otherwise the path is appended after a slash.
            if (string.IsNullOrEmpty(download_url))
                return Application.streamingAssetsPath + "/asset_bundles/" + path;

            return download_url + "/" + path;
        }

        //! AssetBundle 파일의 Download URL 조합
        /*!
         \param type AssetType
         \param hash_index hash index
        */
        public string MakeAssetUrl(AssetType type, int hash_index)
        {
            // For guardian slot 3 this passes "asset_bundles/guardian_android.dlu_3" to MakeURL.
            return MakeURL("asset_bundles/" + MakeAssetName(type, hash_index));
        }

        //! Asset File Download URL 설정
        /*!
         Asset Downloading 시 사용 할 URL 설정 (URL은 HTTP를 사용함).
         \param url Download URL
        */
        public void SetDownloadUrl(string url)
        {
            download_url = url;
        }

        //! Asset File Download URL 획득
        /*!
         현재 설정된 Asset Downloading 시 사용 할 URL 획득 (URL은 HTTP를 사용함)
        */
        public string GetDownloadUrl()
        {
            return download_url;
        }

        //! AssetManager의 singleton 접근 제공 method
        public static AssetManager GetInstance()
        {
            return instance;
        }

        //! AssetManager의 singleton 준비 및 필요 데이터 준비
        /*!
         AssetManager의 singleton 준비.
         Asset Download 시 사용 할 URL 설정 및 AssetBundleCache 초기화
         
         \param encrypt_key AssetBundleCache 매니저의 configFile 암호화 Key
         
        */
        public static void PrepareSingleton(string encrypt_key)
        {
            // Only the first call builds the instance; later calls, and the encrypt_key they pass,
            // have no effect.
            if (instance == null)
            {
                // The manager lives on its own new GameObject so that coroutines can run on it.
                instance = (new GameObject()).AddComponent<AssetManager>();
                instance.name = "AssetManager";
                // Kept across scene loads so the opened bundles in dic_assets and any running
                // coroutines survive scene changes.
                DontDestroyOnLoad(instance.gameObject);

                string download_url = string.Empty;
                // download_root is read only here, so changing it later has no effect unless
                // SetDownloadUrl is called.
                download_url = download_root;

                instance.SetDownloadUrl(download_url);

                // The cache is initialised here because PrepareBundle, Check_n_Load and the
                // prefetch all go through AssetBundleCache.instance.
                AssetBundleCache.InitSingleton(encrypt_key);
            }
        }

        //! Character Class Type들에 대응하는 AssetType으로 변환
        /*!
         \param class_type 변환 할 캐릭터 타입값
       
        */
        public static AssetType CharClassToAssetType(int class_type)
        {
            AssetType t = AssetType.char_warrior;
            // Class types 3 and 4 both map to the wizard type; any other value keeps the warrior
            // default.
            switch (class_type)
            {
                case 1: t = AssetType.char_warrior; break;
                case 2: t = AssetType.char_archer; break;
                case 3:
                case 4: t = AssetType.char_wizard; break;
            }

            return t;
        }

        //! AssetName과 종류에대한 에셋 로딩 함수
        /*!
         \param name 에셋 명
         \param asset_type 에셋 종류 지정을 위한 AssetType
         \param r 로딩 후 결과 수신 AssetLoadResult

        */
        public static Coroutine Load_n_Clone(string name, AssetType asset_type,
            AssetLoadResult r)
        {
            // The returned Coroutine lets a caller yield on it until the clone is in r.obj_result.
            return GetInstance().StartCoroutine(_Load_n_Clone(name, asset_type, r));
        }

        //! AssetName과 종류에대한 에셋 로딩 함수
        /*!
         \param name 에셋 명
         \param asset_type 에셋 종류 지정을 위한 AssetType
         \param r 로딩 후 결과 수신 AssetLoadResult

        */
        public static IEnumerator _Load_n_Clone(string name, AssetType asset_type, 
            AssetLoadResult r)
        {
            // Waits for the load coroutine; afterwards r.obj_result holds the loaded object or
            // null.
            yield return Load(name, typeof(GameObject), asset_type, r);

            if (r.obj_result == null) yield break;
            GameObject go = r.obj_result as GameObject;
            // If the loaded object is not a GameObject, the coroutine ends and leaves that object
            // in r.obj_result uncloned.
            if (go == null) yield break;
            // The loaded asset is replaced by a new instance, so the caller receives the clone and
            // the bundle asset itself is left untouched.
            r.obj_result = GameObject.Instantiate(go);
        }


        #region character
        //! 캐릭터 데이터 로딩 함수
        /*!
         종속성을 갖는 캐릭터 에셋의 로딩함수
         \param name 캐릭터 속성을 제외한 에셋 명
         \param class_type 캐릭터 타입값
         \param r 로딩 후 결과 수신 AssetLoadResult
        */
        public static Coroutine LoadCharData(string name, int class_type, 
            AssetLoadResult r)
        {
            // Picks the bundle type from the class type and loads a GameObject under the name
            // exactly as given.
            return GetInstance().StartCoroutine(_Load(name, typeof(GameObject), CharClassToAssetType(class_type), r));
        }

        //! 캐릭터 효과 데이터 로딩 함수
        /*!
         LoadCharData 함수를 래핑하여 효과용 이름으로 설정한 함수
         \param name 캐릭터 속성을 제외한 에셋 명
         \param class_type 캐릭터 타입값
         \param r 로딩 후 결과 수신 AssetLoadResult
        */
        public static Coroutine LoadCharEffectData(string name, int class_type, 
            AssetLoadResult r)
        {
            // Performs the same load as LoadCharData; only the name the caller passes differs.
            return LoadCharData(name, class_type, r);
        }

        //! 캐릭터 애니메이션 데이터 로딩 함수
        /*!
         캐릭터 애니메이션 에셋의 로딩함수
         \param name 캐릭터 속성을 제외한 에셋 명
         \param class_type 캐릭터 타입값
         \param r 로딩 후 결과 수신 AssetLoadResult
        */
        public static Coroutine LoadCharAnimationData(string name, int class_type, 
           AssetLoadResult r)
        {
            return GetInstance().StartCoroutine(_LoadCharAnimationData(name, class_type, r));
        }

        //! 캐릭터 데이터 로딩 함수 (Type 지정)
        /*!
         \param name 캐릭터 속성을 제외한 에셋 명
         \param class_type 캐릭터 타입값
         \param t 로딩 data type
         \param r 로딩 후 결과 수신 AssetLoadResult
        */
        public static Coroutine LoadCharData(string name, int class_type, 
            System.Type t, AssetLoadResult r)
        {
            return GetInstance().StartCoroutine(_Load(name, t, CharClassToAssetType(class_type), r));
        }

        //! 에셋 로딩 함수
        /*!
         \param name 에셋 명
         \param t Type
         \param asset_type AssetType
         \param r AssetLoadResult
        */
        public static Coroutine Load(string name, System.Type t, 
            AssetType asset_type, AssetLoadResult r)
        {
            return GetInstance().StartCoroutine(_Load(name, t, asset_type, r));
        }

        //! 캐릭터 애니메이션 데이터 읽어들이는 코루틴
        public static IEnumerator _LoadCharAnimationData(string name, int class_type,
            AssetLoadResult r)
        {
            // Cleared first so that an empty name or any failure below leaves null.
            r.obj_result = null; //! reset obj_result

            //! character의 애니매이션 데이터 이기 때문에 AssetName을 변경 후 load 함수 호출
            if (string.IsNullOrEmpty(name))
                yield break;
            // Only the file part of a path is used, so "anim/run" becomes "run".
            if (name.Contains("/"))
            {
                string tmp = Path.GetFileName(name);
                name = tmp;
            }

            string asset_name = string.Empty;
            // The prefix selects the class's animation asset: archer with "run" gives
            // "archer@run". A class type that matches none of these leaves no prefix.
            if (class_type == (int)CharacterType.Type.WARRIOR)
                asset_name = "warrior@";
            else
                if (class_type == (int)CharacterType.Type.ARCHER)
                    asset_name = "archer@";
                else
                    if (class_type == (int)CharacterType.Type.SORCERESS)
                        asset_name = "sorceress@";

            yield return LoadCharData(asset_name + name, class_type, r);

            if (r.obj_result == null) yield break;
            GameObject go = (GameObject)r.obj_result;
            // The asset must carry a legacy Animation component with a default clip; otherwise the
            // result is set to null.
            if (go.animation == null)
            {
                r.obj_result = null;
                yield break;
            }
            if (go.animation.clip == null)
            {
                r.obj_result = null;
                yield break;
            }
            // The result changes from the GameObject to its AnimationClip.
            r.obj_result = go.animation.clip;
        }

        #endregion

        //! 동기식 에셋 Blocking Loading 함수
        /*!
         \param name 에셋 명
         \param t Type
         \param asset_type AssetType
         \param r AssetLoadResult
        */
        public static void LoadBlocked(string name, System.Type t, 
            AssetType asset_type, AssetLoadResult r)
        {
            _LoadBlocked(name, t, asset_type, r);
        }

        //! AssetBundle에서 에셋 객체를 가져오는 코루틴 함수
        /*!
         \param name 에셋 명
         \param t Type
         \param asset_type AssetType
         \param r AssetLoadResult
        */
        public static IEnumerator _Load(string name, System.Type t, 
            AssetType asset_type, AssetLoadResult r)
        {
            // The asset is fetched synchronously; the yield only delays the caller by one frame.
            _LoadBlocked(name, t, asset_type, r); //! AssetBundle에서 에셋 객체를 가져옴
            yield return 0 ; //! wait for loading effect
        }


        //! AssetBundle에서 에셋 객체를 가져오는 Blocking Loading 함수
        /* 
         \param name 에셋 명
         \param t Type
         \param asset_type AssetType
         \param r AssetLoadResult
        */
        public static void _LoadBlocked(string name, System.Type t, 
            AssetType asset_type, AssetLoadResult r)
        {
             
            //! Reset result
            r.obj_result = null;

            //! 번들 종류가 아닌 AssetType은 Resources에서 로딩
            if ((int)asset_type >= is_divided.Length)
            {
                // Types whose value is at least is_divided.Length (10) have no bundle and are
                // loaded from Resources under the full name.
                r.obj_result = Resources.Load(name, t);
                return;
            }


            //! Allow shortened names
            if (name.Contains("/"))
            {
                // Bundle assets are looked up by file name only, so "ui/icon" and "icon" load the
                // same entry.
                string filename = Path.GetFileName(name);
                name = filename;
            }

            //! 분할되지 않는 종류는 hash index 0
            int hash_index = 0;

            // Divided types pick one of asset_hash_count bundles based on the name; all other
            // types always use slot 0.
            if (is_divided[(int)asset_type])
            {
                hash_index = MakeHashIndex(name, asset_type);
            }

            // Opens the bundle on demand and caches it in dic_assets, so later loads from the same
            // slot reuse it.
            AssetBundle bundle = instance.PrepareBundle(asset_type, hash_index);

            if (bundle == null)
            {
                // The result stays null when no bundle can be opened.
                Debug.LogError("cannot load AssetBundle : " + asset_type + "_" + hash_index);
                return;
            }

            //! Load에서 지정한 Type 방식과 Name으로 AssetBundle에 있는 에셋을 추출해냄
            r.obj_result = bundle.Load(name, t);
        }

        //! Monobehaviour class의 인스턴스가 활성화 되었을때 한번만 호출 되는 함수
        /*!
         Monobehaviour class의 인스턴스가 활성화 되었을때 한번만 호출 되는 함수
        */
        void Start () {
	
	    }

        //!  Monobehaviour class의 인스턴스가 매 프레임 마다 호출되는 함수
        /*!
         Monobehaviour class의 인스턴스가 매 프레임 마다 호출 되는 함수
        */
        void Update () {
	
	    }

        //! Type의 hash_index로 이루어진 AssetBundle의 Name으로 조합해주는 함수
        public string MakeAssetName(AssetType type, int hash_index)
        {
            // Scene slot 3 gives "scene_android.dlu_3"; the same name keys the checksum table and
            // forms the download path.
            return type.ToString() + "_android.dlu_" + hash_index.ToString();
        }


        //! version_table (ab_ver.json)을 load
        public IEnumerator Load_VersionTable()
        {
            // Cleared before the request so that a failed download leaves it false.
            version_table_read_result = false;
            string url = MakeURL("ab_ver.json");
            WWW w = new WWW(url);
            yield return w;

            // On error, version_table keeps its previous value.
            if (w.error != null)
            {
                Debug.LogError("load version table fail : " + url);
                yield break;
            }

            Debug.Log("load version table:" + w.text);
            // A reply that is not a JSON object yields null, and GetVersion then answers 1.
            version_table = Json.Deserialize(w.text) as JsonDic;
            version_table_read_result = true;
        }

        //! checksum_table (checksum.json)을 load
        public IEnumerator Load_ChecksumTable()
        {
            checksum_table_read_result = false;

            string url = MakeURL("checksum.json");
            WWW w = new WWW(url);
            yield return w;

            if (w.error != null)
            {
                Debug.LogError("load checksum table fail : " + url);
                yield break;
            }
            Debug.Log("load checksum table: " + w.text);
            checksum_table = Json.Deserialize(w.text) as JsonDic;
            checksum_table_read_result = true;
        }

        //! AssetBundle의 AssetType의 이름으로 된 버전 정보 얻기
        public int GetVersion(string name)
        {
            // Version 1 is assumed for every type until a table has been read.
            if (version_table == null)
                return 1;

            int version = version_table.GetInt(name);

            return version;
        }

        //! AssetBundle의 checksum 정보 얻기
        public string GetChecksum(AssetType type, int hash_index)
        {
            string name = MakeAssetName(type, hash_index);

            // Returns an empty string when no checksum table has been read.
            if (checksum_table == null)
                return string.Empty;

            return checksum_table.GetString(name);
        }

        //! 에셋 업데이트 사항을 확인하기 위한 코루틴 함수
        public IEnumerator Check_AssetUpdate()
        {
            // Unlike Check_n_Load(bool), this pass also reads the checksum table and does not
            // reset version_table first. After a failed type it logs and continues with the next
            // one, and it never sets check_result or load_complete.
            start_download = false;
            updated_movie_asset = false;
            
            yield return Load_VersionTable();
            yield return Load_ChecksumTable();

            cur_down_asset_index = 0;
            total_asset_count = 0;

        //! AssetType별로 AssetBundle들을 검사 함
        for (AssetType t = AssetType.cutscene; t <= AssetType.etc; t++)
            {
            
            //! 해당 AssetType에 대한 개수를 구함
                if (is_divided[(int)t] == true)
                    total_asset_count += asset_hash_count;
                else
                    total_asset_count += 1;
            }


            //! AssetType별로 AssetBundle들을 검사 함
        for (AssetType t = AssetType.cutscene; t <= AssetType.etc; t++)
            {
                // Passes false for is_slow_unzip.
                yield return Check_n_Load(t, false);
                if (single_check_n_load_result == false)
                {
                    Debug.LogError("fail to check and update:" + t);
                }
            }
        }

        //! 에셋 업데이트 코루틴 함수
        public IEnumerator Check_n_Load(bool is_slow_unzip)
        {
            // The table is dropped first, so a failed read makes GetVersion fall back to 1 instead
            // of using an older table.
            version_table = null;
            version_table_read_result = false;
            yield return Load_VersionTable();

            check_result = false;

            cur_down_asset_index = 0;
            total_asset_count = 0;

        //! AssetType별로 AssetBundle들을 검사 함
        for (AssetType t = AssetType.cutscene; t <= AssetType.etc; t++)
            {

            //! 해당 AssetType에 대한 개수를 구함
                if (is_divided[(int)t] == true)
                    total_asset_count += asset_hash_count;
                else
                    total_asset_count += 1;
            }

            //! AssetType별로 AssetBundle들을 검사 함
        for (AssetType t = AssetType.cutscene; t <= AssetType.etc; t++)
            {
                // Types run in enum order from cutscene to etc; the first failing type stops the
                // pass and leaves check_result and load_complete unchanged.
                yield return Check_n_Load(t, is_slow_unzip);
                if (single_check_n_load_result == false)
                {
                    Debug.LogError("fail to check and update:" + t);
                    yield break;
                }
            }

            // Cleared after the pass, so later GetVersion calls answer 1 until the table is read
            // again.
            version_table = null;

            load_complete = true;

            check_result = true;
        }

        //! 에셋 미리 다운로드 코루틴 함수
        IEnumerator _PreDownload_AssetBundles()
        {
            // Waits one frame before checking the prefetch state.
            yield return 0;


            // Only one prefetch runs at a time; a call made while one is active returns here.
            if (predownload_complete == false) yield break;
            predownload_complete = false;
        //! predownloading 취소 처리가 끝나기를 기다림
            while (cancel_predownload)
                yield return new WaitForSeconds(0.1f);

            // A fresh table is read so that IsCached compares each slot against the current
            // version.
            yield return StartCoroutine(Load_VersionTable());

        //! AssetType별로 AssetBundle들을 검사 함
            for (AssetType t = AssetType.cutscene; t <= AssetType.etc; t++)
            {

            //! 해당 AssetType에 대한 개수를 구함
                if (is_divided[(int)t] == false)
                    continue;

                // Only divided types get this far, so hash_count always ends up as
                // asset_hash_count.
                int hash_count = 0;
                if (is_divided[(int)t] == true)
                    hash_count = asset_hash_count;
                else
                    hash_count = 1;

                Dictionary<int, AssetBundle> dic = GetBundleDic(t);

                for (int hash_index = 0; hash_index < hash_count; hash_index++)
                {
                    // Slots that are already open in memory, or already cached at the current
                    // version, are skipped.
                    if (dic.ContainsKey(hash_index))
                        continue;

                    string name = MakeAssetName(t, hash_index);

                    int version = GetVersion(t.ToString());

                    if (AssetBundleCache.instance.IsCached(t, hash_index, version))
                    {
                        continue;
                    }

            //! predownloading 취소 명령을 확인 함
                    if (cancel_predownload == true) {
                        // Cancellation is honoured only between downloads. Both flags are reset so
                        // that _Cancel_PreDownload_AssetBundles can stop waiting and a new
                        // prefetch may start.
                        cancel_predownload = false;
                        predownload_complete = true;
                        yield break;
                    }

                    string url = MakeURL("asset_bundles/" + name);

                    WWW www = null;
                    // A failing WWW constructor is logged and the slot is skipped without ending
                    // the prefetch.
                    try {
			            www = new WWW(url);
                    } catch (System.Exception e) {
                        Debug.LogError("can't load:" + url +" reason:" + e.Message);
                    }

                    if (www != null) {
						// The request is awaited and then disposed; its bundle is not stored in
						// dic_assets.
						yield return www;

			            www.Dispose();
                    }
                }
            }

            // Also reset on normal completion, so a cancel request that arrives after the last
            // check does not linger into the next prefetch.
            cancel_predownload = false;
            predownload_complete = true;
        }

        //! 미리 다운로드중인 에셋을 취소하는 코루틴 함수
        IEnumerator _Cancel_PreDownload_AssetBundles()
        {
            // The flag is set only while a prefetch is running, so cancelling while idle completes
            // at once.
            if (!predownload_complete)
                cancel_predownload = true;
            download_result.check_n_load_status = "Checking...";

            // Polls every 0.1 seconds until the prefetch loop reaches its next cancellation check
            // or finishes.
            while (!predownload_complete)
                yield return new WaitForSeconds(0.1f);
        }
        
        //! 에셋 미리 다운로드를 시작하는 함수
        public void Start_PreDonwload_AssetBundles()
        {
            Coroutine co = StartCoroutine(_PreDownload_AssetBundles());
        }

        //! 미리 다운로드중인 에셋 다운로드를 취소하는 코루틴 함수
        public Coroutine Stop_PreDownload_AssetBundles()
        {
            // Callers can yield on the returned Coroutine to continue only after the prefetch has
            // stopped.
            return StartCoroutine(_Cancel_PreDownload_AssetBundles());
        }

        //! 필드 씬에 대한 AssetBundle 얻기
        public AssetBundle PrepareFieldScene(string scene_name)
        {
            // Uses the scene hashing rules, so variant names such as "_night" land in the same
            // slot as their base scene.
            int hash_index = MakeHashIndex(scene_name, AssetType.scene);

            return PrepareBundle(AssetType.scene, hash_index);
        }

        //! AssetType과 hash_index로 AssetBundle얻기
        public AssetBundle PrepareBundle(AssetType type, int hash_index)
        {
            //! AssetType별로 AssetBundle들을 보관하는 dictionary 얻기
            Dictionary<int, AssetBundle> dic = GetBundleDic(type);

            //! AssetType별로 AssetBundle들을 보관하는 dictionary의 hash_index에 해당되는 AssetBundle 얻기 시도
            AssetBundle b;
            // A bundle that is already open is returned without touching the disk.
            if (dic.TryGetValue(hash_index, out b))
            {
                return b;
            }
            Debug.Log("load asset bundle : " + type + "_" + hash_index);

        //! cache된 AssetBundle중 hash_index를 읽어들임
            b = AssetBundleCache.instance.LoadFromFile(type, hash_index);

            // Only successful loads are remembered; a null result is tried again on the next call.
            if (b != null)//! load된 AssetBundle이 있다면
            {
                dic.Add(hash_index, b); //! AssetType별로 AssetBundle들을 보관하는 dictionary 
            }

            return b;
        }

        //! 해당 AssetType에 대한 Asset Update(다운로드)를 위한 코루틴 함수
        public IEnumerator Check_n_Load(AssetType type, bool is_slow_unzip)
        {
            // Starts as false, so any early exit below reports failure.
            single_check_n_load_result = false;

            int hash_count = 0;
            if (is_divided[(int)type] == true)
            {
                hash_count = asset_hash_count;
            }
            else
            {
                hash_count = 1;
            }
            
            Dictionary<int, AssetBundle> dic = GetBundleDic(type);

            bool was_update = false;

            download_result.check_n_load_status = "Checking...";

            // A divided type visits slots 0 to 9; any other type visits only slot 0.
            for (int hash_index = 0; hash_index < hash_count; ++hash_index)
            {
                // Incremented before the skips so the index counts every slot in the pass.
                cur_down_asset_index++;

                if (dic.ContainsKey(hash_index))
                    continue;

                // All slots of one type share the version stored under the type's name.
                int version = GetVersion(type.ToString());

                if (AssetBundleCache.instance.IsCached(type, hash_index, version))
                {
                    // Non-dynamic types (effect and etc in is_dynamic) are opened now and kept;
                    // dynamic types are opened later by PrepareBundle on first use.
                    if (is_dynamic[(int)type] == false)
                    {
                        AssetBundle b = AssetBundleCache.instance.LoadFromFile(type, hash_index);
                        if (b != null) 
                            dic.Add(hash_index, b);
                    }
                    continue;
                }

                // Progress fields are filled before the download so a display can show, for
                // example, slot 12 of 46.
                download_result.cur_index = cur_down_asset_index;
                download_result.total_count = total_asset_count;
                start_download = true;
                YieldInstruction co = StartCoroutine(
                    AssetBundleCache.instance.DownloadFile(type, hash_index,
                    version, download_result, is_slow_unzip));

                // DownloadFile fills download_result; a false result ends this type with
                // single_check_n_load_result still false.
                yield return co;


                if(download_result.result == false)
                {
                    yield break;
                }

                if (type == AssetType.movie)
                {
                    updated_movie_asset = true;
                }

                if (is_dynamic[(int)type] == false)
                {
                    AssetBundle b = AssetBundleCache.instance.LoadFromFile(type, hash_index);
                    if (b != null)
                    {
                        dic.Add(hash_index, b);
                    }
                }

                was_update = true;

                download_result.check_n_load_status = "Checking...";
            }

            // The version is saved once per type, and only after at least one slot was downloaded;
            // if any slot fails first, nothing is saved for that type.
            if (was_update == true)
            {
                AssetBundleCache.instance.SaveSingleVersion(type, GetVersion(type.ToString()));
            }

            single_check_n_load_result = true;
        }

        //! AssetManager에 대한 상태 및 질의 함수 
        #region States access
        #region asset_manager_states_access
        //! 에셋 체크 결과 획득
        /*!
         에셋 체크 결과 획득
         \return bool 타입 값.
        */
        public bool GetCheckResult()
        {
            return check_result;
        }

        //! 완료 여부 획득
        /*!
         완료 여부 획득
         \return bool 타입 값.
        */
        public bool IsComplete()
        {
            return load_complete;
        }

        //! Downloading 시작 여부 획득
        /*!
         Downloading 시작 여부 획득
         \return bool 타입 값.
        */
        public bool IsDownloadStart()
        {
            return start_download;
        }

        //! 무비 에셋의 updating 여부 획득
        /*!
         무비 에셋의 updating 여부 획득
         \return bool 타입 값.
        */
        public bool IsUpdatedMovieAsset()
        {
            return updated_movie_asset;
        }

        //! Loading 진행율 획득
        /*!
         Loading 진행율 획득
         \return float 타입 값.
        */
        public float GetCurrentProgress()
        {
            if (download_result == null)
                return 0;

            // Returns the percent value that the download fills into download_result.
            return download_result.percent;            
        }

        //! Loading detail 정보 획득
        /*!
         Loading detail 정보 획득
         \return string 타입 값.
        */
        public string GetCurrentDownloadDetail()
        {
            return string.Empty;
        }

        //! Loading 관련 정보 획득
        /*!
         Loading 관련 정보(Description) 획득
         \return string 타입 값.
        */
        public string GetCurrentDownloadDesc()
        {
            // Returns the status text, which the check and cancel coroutines set to "Checking...".
            return download_result.check_n_load_status;
        }
        #endregion
        #endregion
        //! 문자열에 대한 Hash Index 계산 함수
        /*!
         * 에셋 파일명과 연관된 hash 값 계산 규칙이므로 변경하면 안됨.
         \param str 문자열
        */
        public static int MakeHashIndex(string str)
        {
            // Sums the UTF-16 code values and takes the remainder: "ab" gives 97 + 98 = 195, and
            // 195 % 10 = 5. An empty string gives 0.
            int hash_index = 0;

            foreach (char c in str)
            {
                hash_index += (c);
            }

            // Changing asset_hash_count or this sum moves names into other bundle files, because
            // MakeAssetName embeds the index.
            return hash_index % asset_hash_count;
        }
        
        //! 문자열에 대한 Hash Index 계산 함수
        /*!
         * 에셋 파일명과 연관된 hash 값 계산 규칙이므로 변경하면 안됨.
         \param str 문자열
         \param asset_type AssetType
        */
        public static int MakeHashIndex(string str, AssetType asset_type)
        {
            // Per-type normalisation lets related names share one bundle slot.
            if (asset_type == AssetType.guardian)
            {
                //! 가디언 문자열에서 "mainui_" 와 "field_" 제거하고, 마지막 두 글자 제거

                //! "mainui_" 제거 연산
                str = str.Replace("mainui_", string.Empty);

            
                //! "field_" 제거 연산
                str = str.Replace("field_", string.Empty);

                //! 마지막 두 글자 제거 연산
                str = str.Substring(0, str.Length - 2);
            }
            else
            {
                if (asset_type == AssetType.monster)
                {
                    // "slime_boss" hashes like "slime", so a boss shares its base monster's
                    // bundle.
                    str = str.Replace("_boss", string.Empty); //! monster의 변형 종류인 boss 에셋 문자열은 제거후 처리 함                
                }
                else
                {
                    // These types always hash to slot 0, whatever the name.
                    if (asset_type == AssetType.etc)
                        return 0;
                    if (asset_type == AssetType.cutscene)
                        return 0;
                    if (asset_type == AssetType.movie)
                        return 0;


                    if (asset_type == AssetType.char_archer || asset_type == AssetType.char_warrior || asset_type == AssetType.char_wizard)
                    {
                        return 0;
                    }

                    //! 씬 이름에서 변형 suffix를 제외한 문자열로 계산
                    if (asset_type == AssetType.scene)
                    {
                        // Replace removes each suffix wherever it appears, not only at the end.
                        // "_a" runs last, so "town_night_a" reduces to "town", and a name like
                        // "cave_area" also loses its "_a".
                        str = str.Replace("_night", string.Empty);
                        str = str.Replace("_ice", string.Empty);
                        str = str.Replace("_blue", string.Empty);
                        str = str.Replace("_rain", string.Empty);
                        str = str.Replace("_sunset", string.Empty);
                        str = str.Replace("_red", string.Empty);
                        str = str.Replace("_Raid", string.Empty);
                        str = str.Replace("_burn", string.Empty);
                        str = str.Replace("_a", string.Empty);
                    }
                }
            }

            return MakeHashIndex(str);
        }
    }


}
