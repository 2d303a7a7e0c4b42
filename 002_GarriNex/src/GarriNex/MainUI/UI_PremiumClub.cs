using System.Collections;
using UnityEngine;
using TelteLor;
using TelteLor.UI;
using TelteLor.MiniJSON;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The VIP (premium club) screen: the user's rank with the benefits left to use, and a board
	/// of one rank's benefits and reward, opened at the next rank, paged up to the highest rank.
	/// </summary>
	public class UI_PremiumClub : PopupPanel
	{
		static UI_PremiumClub _instance;
		public static UI_PremiumClub instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_PremiumClub", typeof(GameObject)));
					obj.name = "UI_PremiumClub";
					_instance = obj.GetComponent<UI_PremiumClub>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public TextLabel txt_rank;
		public UI_VipBenefit_Board my_benefit;
		public UI_VipBenefit_Board rank_benefit;
		public ButtonControl btn_close;

		// 등급 보상 아이콘 (0 캐시, 1 골드, 2 빛의 돌)
		public Texture[] rank_reard_icon;

		/// <summary>
		/// The highest rank of the VIP table.
		/// </summary>
		public int max_rank
		{
			get
			{
				int max = 0;
				foreach (int rank in RefVip.GetInstance().table_data.Keys)
				{
					if (rank > max)
						max = rank;
				}
				return max;
			}
		}

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		/// <summary>
		/// Asks the server for the user's VIP record, then shows it ("no data": rank 0).
		/// </summary>
		public IEnumerator Show()
		{
			JsonDic result = new JsonDic();
			yield return A.GameServerClient.GetInstance().load_user_vip_req(result);
			if (result.GetString("result") != "ok" && result.GetString("result") != "no data")
			{
				GarriNex.Popup.UI_Popup.Spawn_CommonSendReqError(result.GetString("result"));
				yield break;
			}

			ani_premium_club premium_club = A.GameServerClient.GetInstance().GetSession().premium_club;
			gameObject.SetActive(true);
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);

			txt_rank.SetText(MultiLangTable.GetString("VIP_RANK", premium_club.rank.ToString()));
			my_benefit.SetupMyBenefit();
			rank_benefit.Setup(Mathf.Min(premium_club.rank + 1, max_rank));
			FadeIn();
		}

		void OnBtnClose(ButtonControl b)
		{
			InputModule.LayerDown();
			FadeOut();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
				gameObject.SetActive(false);
		}
	}
}
