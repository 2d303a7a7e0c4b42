using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// What an opened chest gave: the chest of its tier, the items in slots and the gold, cash and
	/// friendship points; the close button takes it away.
	/// </summary>
	public class UI_OpenChest : PopupPanel
	{
		private static UI_OpenChest _instance;
		public static UI_OpenChest instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_OpenChest", typeof(GameObject)));
					obj.name = "UI_OpenChest";
					_instance = obj.GetComponent<UI_OpenChest>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		// 티어별 상자
		public MeshSprite[] chests;
		public UI_ItemSlot[] item_slots;
		public TextLabel txt_gold;
		public TextLabel txt_cash;
		public TextLabel txt_friendship_point;
		public ButtonControl btn_close;

		void InitSingleton()
		{
			gameObject.SetActive(false);
			btn_close.SetCallback(gameObject, "OnBtnClose");
		}

		public void Show(int tier)
		{
			for (int i = 0; i < chests.Length; ++i)
				chests[i].gameObject.SetActive(i == tier - 1);
			foreach (UI_ItemSlot slot in item_slots)
				slot.gameObject.SetActive(false);
			txt_gold.gameObject.SetActive(false);
			txt_cash.gameObject.SetActive(false);
			txt_friendship_point.gameObject.SetActive(false);

			bool shown = gameObject.activeSelf;
			gameObject.SetActive(true);
			FadeIn();
			if (!shown)
				StartCoroutine(TakeInputLayer());
		}

		// 호출자(가방의 열기)가 이 프레임에 잡은 레이어를 내린 뒤, 다음 프레임에 올린다
		System.Collections.IEnumerator TakeInputLayer()
		{
			yield return null;
			InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, InputModule.layer);
		}

		public void SetItem(A.GameItem item)
		{
			SetItem(0, 0, 0, 0, new A.GameItem[] { item });
		}

		// 금액이 0 이면 그 줄은 숨긴다
		public void SetItem(int gold, int cash, int friendship_point, int arena_release, A.GameItem[] items)
		{
			for (int i = 0; i < item_slots.Length; ++i)
			{
				item_slots[i].gameObject.SetActive(i < items.Length);
				if (i < items.Length)
					item_slots[i].Setup(items[i]);
			}
			SetMoney(txt_gold, gold);
			SetMoney(txt_cash, cash);
			SetMoney(txt_friendship_point, friendship_point);
		}

		void SetMoney(TextLabel label, int value)
		{
			label.gameObject.SetActive(value != 0);
			label.SetText(value.ToString("N0"));
		}

		/// <summary>
		/// The chest's presentation ends: the inventory and the money bar, held since the chest was
		/// opened, show the new state.
		/// </summary>
		void OnBtnClose(ButtonControl b)
		{
			if (UI_Inventory.IsVisible())
				UI_Inventory.instance.SetUpdateLock(false);
			UI_MoneyInfo.instance.coin.Unlock();
			UI_MoneyInfo.instance.cash.Unlock();
			UI_MoneyInfo.instance.friendship_point.Unlock();
			UI_MoneyInfo.instance.SetVipRankUpdateLock(false);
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
