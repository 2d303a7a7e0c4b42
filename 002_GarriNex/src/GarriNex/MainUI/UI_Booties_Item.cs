using UnityEngine;

using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// One reward's slot: money (coin, ruby, friendship or premium points) as its icon and amount,
	/// or an item (a coupon's too) with its count. GetRewardInfo tells which, in PayType codes.
	/// </summary>
	public class UI_Booties_Item : MonoBehaviour
	{
		public MeshSprite		board;
		public MeshSprite		icon;
		public MeshSprite		overlap_frame;
		public MeshSprite		class_icon;
		public MeshSprite		type_icon;
		public MeshSprite		star;
		public TextLabel		stock_count;
		public Collider			col;
		public float			width = 1.0f;

		public Texture tex_coin;
		public Texture tex_ruby;
		public Texture tex_friendship_point;
		public Texture tex_premium_point;

		int			reward_type;
		long		reward_value;
		A.GameItem		item;
		A.Guardian		guardian;

		public void SetupCoin(long value)
		{
			SetupMoney(PayType.Coin, tex_coin, value);
		}

		public void SetupRuby(long value)
		{
			SetupMoney(PayType.Cash, tex_ruby, value);
		}

		public void SetupFriendshipPoint(long value)
		{
			SetupMoney(PayType.FriendshipPoint, tex_friendship_point, value);
		}

		public void SetupPremiumPoint(long value)
		{
			SetupMoney(PayType.PremiumPoint, tex_premium_point, value);
		}

		void SetupMoney(PayType type, Texture tex, long value)
		{
			reward_type = (int)type;
			reward_value = value;
			item = null;

			icon.SetTexture(tex);
			stock_count.gameObject.SetActive(true);
			stock_count.SetText(value.ToString("N0"));
			overlap_frame.gameObject.SetActive(false);
			class_icon.gameObject.SetActive(false);
			type_icon.gameObject.SetActive(false);
			star.gameObject.SetActive(false);
		}

		/// <summary>
		/// An item: the count shows only for more than one.
		/// </summary>
		public void Setup(A.GameItem gi)
		{
			reward_type = (int)PayType.Item;
			reward_value = gi.GetCount();
			item = gi;

			overlap_frame.gameObject.SetActive(true);
			if (gi.GetCount() > 1)
			{
				stock_count.gameObject.SetActive(true);
				stock_count.SetText(gi.GetCount().ToString());
			}
			else
			{
				stock_count.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// A guardian: one, with no count.
		/// </summary>
		public void Setup(A.Guardian g)
		{
			reward_type = 0;
			reward_value = 1;
			item = null;
			guardian = g;

			overlap_frame.gameObject.SetActive(true);
			stock_count.gameObject.SetActive(false);
		}

		/// <summary>
		/// The same reward as another slot's.
		/// </summary>
		public void Setup(UI_Booties_Item other)
		{
			if (other.item != null)
				Setup(other.item);
			else if (other.guardian != null)
				Setup(other.guardian);
			else if (other.reward_type == (int)PayType.Coin)
				SetupCoin(other.reward_value);
			else if (other.reward_type == (int)PayType.Cash)
				SetupRuby(other.reward_value);
			else if (other.reward_type == (int)PayType.FriendshipPoint)
				SetupFriendshipPoint(other.reward_value);
			else if (other.reward_type == (int)PayType.PremiumPoint)
				SetupPremiumPoint(other.reward_value);
		}

		/// <summary>
		/// The slot keeps its place but is not drawn (while its reward is on the way to it).
		/// </summary>
		public void SetInvisibleMode(bool invisible)
		{
			foreach (TelteLor.UI.RenderBase r in GetComponentsInChildren<TelteLor.UI.RenderBase>(true))
				r.enabled = !invisible;
		}

		public void Setup(UserCoupon coupon)
		{
			Setup(coupon.GetItem());
		}

		public void GetRewardInfo(out int type, out long value)
		{
			type = reward_type;
			value = reward_value;
		}

		public A.GameItem GetItem()
		{
			return item;
		}
	}
}
