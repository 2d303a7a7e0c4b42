using UnityEngine;
using TelteLor.UI;
using TelteLor.MiniJSON;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The way to the challenge: a badge on the Sky's building (BgManager.col_new_challenge) with
	/// the challenge's tries left, as the server's challenge mode record gives them.
	/// </summary>
	public class UI_MoveToChallenge : MonoBehaviour
	{
		private static UI_MoveToChallenge _instance;
		public static UI_MoveToChallenge instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_MoveToChallenge", typeof(GameObject)));
					obj.name = "UI_MoveToChallenge";
					_instance = obj.GetComponent<UI_MoveToChallenge>();
					obj.SetActive(false);
				}
				return _instance;
			}
		}

		public TextLabel txt_count;

		public void Show()
		{
			JsonDic mode = A.GameServerClient.GetInstance().GetSession().challenge_mode;
			txt_count.SetText(mode == null ? "0" : mode.GetInt("count").ToString());
			transform.SetParent(BgManager.instance.col_new_challenge.transform, false);
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}
	}
}
