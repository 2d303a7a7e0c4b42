/*
 * Lazily loads pictures shared by file path. PictureData moves from Unload to Loading to Load and
 * back to Unload, and bumps revision on each texture change so viewers can see it. A picture
 * visible for visible_delay_time starts a load through the manager, and the is_loading flag allows
 * one load at a time. A loaded picture hidden for more than 3 seconds reverts to the default
 * texture and counts as unloaded. Every 5 seconds the manager calls Resources.UnloadUnusedAssets
 * once more than 10 pictures have unloaded. PrepareSingleton must run before GetPictureData or
 * OnVisible, which dereference instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace TelteLor.UI
{
	public class PictureData
	{
		public enum State{
			Unload,
			Loading,
			Load
		}
		
		/// <summary>
		/// Starts at 1 while viewers start at −1, so a fresh viewer always applies the current
		/// texture.
		/// </summary>
		public int revision;
		public string file_path;
		public string url;
		public Texture tex;		// Load状態でありnullなら、デフォルト画像になる
		public State state;
		/// <summary>
		/// Zero means the visibility clock has not started. It is not reset by becoming invisible
		/// while unloaded, so the delay counts from the first visible poll.
		/// </summary>
		public float start_visible_time;
		public float last_visible_time;
		public float last_invisible_time;
		public float visible_delay_time = 3f;		// how long if keep visible, load picture.
		
		public PictureData(string u, string fp, Texture t){
			revision = 1;
			url = u;
			file_path = fp;
			tex = t;
			state = State.Unload;
			start_visible_time = 0;
		}

		public void OnLoading()
		{
			state = State.Loading;
		}
		public void OnLoad(Texture t)
		{
			state = State.Load;
			tex = t;
			revision++;
		}
		
		public void OnUnload(Texture t)
		{
			state = State.Unload;
			tex = t;
			start_visible_time = 0;
			revision++;
		}
		
		public void OnLoadFail()
		{
			// A failed load keeps tex and revision and returns to Unload. A picture that stays
			// visible retries at once, because its visibility clock is still running.
			state = State.Unload;
			start_visible_time = 0;
		}
		
		public void OnVisible()
		{
			last_visible_time = Time.time;
			last_invisible_time = 0;
			
			switch(state){
			case State.Unload:
				if (start_visible_time == 0) {
					start_visible_time = Time.time;
				}
				
				// Example: first seen at t=10 with a delay of 3. The load is requested on the
				// first poll at t≥13 while no other load is running; otherwise it is retried on a
				// later poll.
				if (last_visible_time - start_visible_time >= visible_delay_time) {
					if (!PictureDataManager.instance.IsLoading()) {
						Coroutine c = PictureDataManager.instance.LoadPicture(this);
					}
				}
				break;
			case State.Loading:
				break;
			case State.Load:
				break;
			}
		}
		
		public void OnInvisible(MeshSprite ms)
		{
			// Only loaded pictures unload; one still loading is left alone.
			if (state == State.Load) {
				if (last_invisible_time == 0) {
					last_invisible_time = Time.time;
				}

				// time out invisible : 3 second
				if (Time.time - last_invisible_time > 3) {
					OnUnload(PictureDataManager.instance.default_picture);
					PictureDataManager.instance.AddUnloadedPictureCount();
					ms.SetTexture(PictureDataManager.instance.default_picture);
				}
			}
		}
	}
	
	public class PictureDataManager : MonoBehaviour
	{
		/// <summary>
		/// Set only by PrepareSingleton. The static GetPictureData and OnVisible use it without a
		/// null check.
		/// </summary>
		public static PictureDataManager instance;
		
		public Texture default_picture;
		private bool is_loading;
		private Dictionary<string, PictureData> dicData = new Dictionary<string, PictureData>();

		private float next_check_time;
		private int unloaded_picture_count;			// unload後incrementし、一定数を超えたらUnloadUnused

		// どのSceneを開いていても、呼ぶことができる（DestroyOnLoad外す必要はあるが）
		// シングルトンの初期化
		public static void PrepareSingleton()
		{
			if (instance == null) {
				GameObject obj = new GameObject();
				obj.name = "PictureDataManager";
				instance = obj.AddComponent<PictureDataManager>();

				// sample dir make
				string path = Application.temporaryCachePath + "/picture";
				if (!Directory.Exists(path)) {
					DirectoryInfo dir = Directory.CreateDirectory(path);
				}
			}
		}
		
		private void Awake()
		{
			// The manager survives scene loads, so its dictionary keeps entries across scenes.
			DontDestroyOnLoad(gameObject);
			next_check_time = Time.time + 5;
		}

		private void Start()
		{
		}
		
		private void Update()
		{
			// garbage collection 5 second
			if (Time.time >= next_check_time) {
				// The cleanup runs on the 11th unload or later, at the next 5-second check.
				if (unloaded_picture_count > 10) {
					Resources.UnloadUnusedAssets();
					unloaded_picture_count = 0;
				}
				next_check_time = Time.time + 5;
			}
		}

		public bool IsLoading()
		{
			return is_loading;
		}

		public void AddUnloadedPictureCount()
		{
			unloaded_picture_count++;
		}
		
		private IEnumerator _LoadPicture(PictureData picData)
		{
			string myname = picData.url;
			if (!picData.url.StartsWith("http")) {
				myname = "file://"+picData.url;
			}
			using (WWW w = new WWW(myname)) {
				
				yield return w;
				
				if (w.error == null) {
					if (w.texture != null) {
						// Copies the downloaded pixels into a new texture of the same size and
						// format, without mipmaps.
						Texture2D tex2d = new Texture2D(w.texture.width, w.texture.height, w.texture.format, false);
						tex2d.SetPixels(w.texture.GetPixels(0));		// refresh width/height
						tex2d.Apply(false);
						picData.OnLoad(tex2d);
						
						is_loading = false;
					}else{
						// A missing texture still marks the picture as loaded, with the default
						// image, so it is not retried until it unloads after being hidden.
						picData.OnLoad(default_picture);
						print("no texture in w.texture:"+w.url);
					}
				} else {
					picData.OnLoadFail();
					print("WWW load error:" + myname);
				}
			}
			// Cleared after every outcome, including errors, so later pictures can start loading.
			is_loading = false;
		}
		
		// path is file path. not url
		public static string MakePictureFilePath(string p)
		{
			// Example: "a.png" maps to temporaryCachePath/picture/a.png. PrepareSingleton creates
			// that folder.
			return Application.temporaryCachePath + "/picture/" + p;
		}
		
		// path is file path, not url
		// if file exists return texture. if not exists return null.
		private Texture2D LoadTextureFromFile(string p)
		{
			string path = MakePictureFilePath(p);
			if (!File.Exists(path)) {
				Debug.LogError("can't load texture from file (not exits):" + path);
				return null;
			}
			
			byte[] data = File.ReadAllBytes(path);
			// The 256 size is only a placeholder; LoadImage resizes the texture to the image.
			Texture2D t = new Texture2D(256, 256);
			if (!t.LoadImage(data)) {
				Debug.LogError("can't load texture from file:" + path);
				return null;		// can't load
			}
			if (Application.isEditor) {
				Debug.Log(path);
			}
			Texture2D t2d = new Texture2D(t.width, t.height, t.format, false);
			t2d.SetPixels32(t.GetPixels32(0));
			t2d.Apply();
			return t2d;
		}

		// path is file path, not url
		private void SaveTextureToFile(string p, byte[] file_data)
		{
			string path = MakePictureFilePath(p);
			try {
				File.WriteAllBytes(path, file_data);
			} catch {
				Debug.LogError("picture save fail : " + path);
			}
		}

		// picData.state == State.Unloadの時しか呼べない
		public Coroutine LoadPicture(PictureData picData)
		{
			// The flag is set before the coroutine starts, so other pictures' OnVisible calls do
			// not start a second load.
			is_loading = true;
			picData.OnLoading();
			return StartCoroutine(_LoadPicture(picData));
		}
		
		// 既存ならそれを返す。受け取り側viewはthisのstateを見て、repeat secondsでテクスチャ名を確認すること。
		// 状態遷移:unload->loading->load->unload
		public static PictureData GetPictureData(string uri, string file_path)
		{
			return GetPictureData(uri, file_path, instance.default_picture);
		}
		
		public static PictureData GetPictureData(string uri, string file_path, Texture defaultTexture)
		{
			PictureData p;
			// Entries are keyed by file_path only. A later call with a different uri or default
			// texture returns the first entry unchanged.
			if (instance.dicData.TryGetValue(file_path, out p)) {
				return p;
			}
			p = new PictureData(uri, file_path, defaultTexture);
			instance.dicData.Add(file_path, p);
			return p;
		}
		
	}
}
