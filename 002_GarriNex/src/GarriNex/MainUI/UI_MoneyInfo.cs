using UnityEngine;
using TelteLor.MiniJSON;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The HUD's money bar: the session's gold, cash and friendship points, and the VIP rank.
	/// The numbers follow the session as it changes unless a screen locks them while it plays
	/// its own count-up.
	/// </summary>
	public class UI_MoneyInfo : MonoBehaviour
	{
		private static UI_MoneyInfo _instance;
		public static UI_MoneyInfo instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_MoneyInfo", typeof(GameObject)));
					obj.name = "UI_MoneyInfo";
					_instance = obj.GetComponent<UI_MoneyInfo>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public enum EnergyType
		{
			COMMON,
			RP,
		}

		public NumberTextLabel coin;
		public NumberTextLabel cash;
		public NumberTextLabel friendship_point;
		public TextLabel friend_point;
		public TextLabel vip_rank;
		public MeshSprite icon_coin;
		public MeshSprite icon_cash;
		public MeshSprite icon_friendship;
		public Transform energy_effect_pivot;
		public Transform rp_effect_pivot;

		bool update_lock;
		bool vip_rank_update_lock;

		/// <summary>
		/// The values shown; a change in the session's values moves the numbers to them.
		/// </summary>
		long shown_gold = -1, shown_cash = -1, shown_friendship_point = -1;
		int shown_vip_level = -1;

		void InitSingleton()
		{
			gameObject.SetActive(false);
		}

		public void Show()
		{
			gameObject.SetActive(true);
			ResetRevision();
			Update();
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void SetUpdateLock(bool b)
		{
			update_lock = b;
		}

		public void SetVipRankUpdateLock(bool b)
		{
			vip_rank_update_lock = b;
		}

		/// <summary>
		/// The next update sets the numbers at once, without counting up.
		/// </summary>
		public void ResetRevision()
		{
			shown_gold = shown_cash = shown_friendship_point = -1;
			shown_vip_level = -1;
		}

		void Update()
		{
			A.GameSession user = A.GameServerClient.GetInstance().GetSession();
			if (!update_lock)
			{
				Follow(coin, user.GetGold(), ref shown_gold);
				Follow(cash, user.cash, ref shown_cash);
				if (Follow(friendship_point, user.friendship_point, ref shown_friendship_point))
				{
					friend_point.SetText(user.friendship_point.ToString("N0"));
				}
			}
			if (!vip_rank_update_lock && user.premium_club.rank != shown_vip_level)
			{
				shown_vip_level = user.premium_club.rank;
				vip_rank.SetText(shown_vip_level.ToString());
			}
		}

		static bool Follow(NumberTextLabel label, long value, ref long shown)
		{
			if (value == shown)
			{
				return false;
			}
			if (shown < 0)
			{
				label.SetValueNow(value);
			}
			else
			{
				label.SetValue(value);
			}
			shown = value;
			return true;
		}

		/// <summary>
		/// The charge effect over the energy (COMMON) or RP gauge.
		/// </summary>
		public void ShowEnergyEffect(int energy_type)
		{
			Transform pivot = energy_type == (int)EnergyType.RP ? rp_effect_pivot : energy_effect_pivot;
			GarriNex.Effect.Effect_BasicParam.Spawn("ui_energy_charge", TelteLor.Scene.AssetType.Prefab, pivot, pivot, null);
		}
	}
}
