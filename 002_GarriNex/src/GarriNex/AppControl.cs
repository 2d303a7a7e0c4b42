using System.Collections;
using UnityEngine;
using GarriNex.SandBox;

namespace GarriNex
{
	/// <summary>
	/// 앱 관제자. 부트 씬에 놓이는 싱글턴 MonoBehaviour입니다. 
	/// </summary>
	public class AppControl : MonoBehaviour
	{
		/// <summary>
		/// Set by Awake; null until the boot object (or PrepareSingleton) has made one.
		/// </summary>
		public static AppControl instance;

		void Awake()
		{
			// The boot object lives for the whole process; a second one (a scene that holds its
			// own copy) gives way to the first.
			if (instance != null && instance != this)
			{
				Destroy(gameObject);
				return;
			}
			instance = this;
			DontDestroyOnLoad(gameObject);
			gameObject.AddComponent<RENRELIAControl>();
		}

		/// <summary>
		/// Boot: platform init and login, then the data tables.
		/// </summary>
		IEnumerator Start()
		{
			yield return StartCoroutine(RENRELIAControl.instance.InitAndLogin());
			if (IsPlatformLoginSuccess())
			{
				Debug.Log("Platform login : member " + RENRELIACore.GetInstance().GetMemberNo() + " (" + RENRELIACore.GetInstance().GetLoginType() + ")");
				LoadRefData();
			}
		}

		void LoadRefData()
		{
			RefData ref_data = RefData.GetInstance();
			ref_data.LoadAll();
			Debug.Log("Data tables : " + ref_data.GetTableCount() + " tables, " + ref_data.GetRowCount() + " rows");
		}

		public bool IsPlatformLoginSuccess()
		{
			return RENRELIAControl.instance != null && RENRELIAControl.instance.IsLoginSuccess();
		}

		/// <summary>
		/// Makes the app object when a scene starts without the boot scene before it.
		/// </summary>
		public static void PrepareSingleton()
		{
			if (null == instance)
			{
				GameObject go = new GameObject("AppControl");
				go.AddComponent<AppControl>();
			}
		}
	}
}
