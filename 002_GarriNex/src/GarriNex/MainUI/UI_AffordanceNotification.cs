using System.Collections.Generic;
using UnityEngine;
using TelteLor;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The town HUD's notices of where to go next (a shop ticket used, a way to grow stronger
	/// after a defeat): SetReservedMove lists the notice and reserves the move, made once the
	/// town is up with no screen over it; a tap on a notice moves there again, and the screen it
	/// leads to takes its notice away (DeleteItem) when it opens.
	/// </summary>
	public class UI_AffordanceNotification : MonoBehaviour
	{
		static UI_AffordanceNotification _instance;
		public static UI_AffordanceNotification instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_AffordanceNotification", typeof(GameObject)));
					obj.name = "UI_AffordanceNotification";
					_instance = obj.GetComponent<UI_AffordanceNotification>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public UI_AffordanceNotification_slot slot_source;
		public Transform slot_root;
		public float slot_gap = 1.2f;
		// 목적지별 아이콘 (MoveToDest 순서)
		public Texture[] tx_icons;

		List<UI_AffordanceNotification_slot> slots = new List<UI_AffordanceNotification_slot>();
		// 씬이 바뀌어도 남는 예약 이동
		static bool reserved;
		static UI_AffordanceNotification_slot.MoveToDest reserved_dest;
		static int reserved_param;
		UI_Tutorial_Actor tutorial_callback;

		void InitSingleton()
		{
			slot_source.gameObject.SetActive(false);
		}

		void OnDestroy()
		{
			if (_instance == this)
			{
				_instance = null;
			}
		}

		public void SetReservedMove(UI_AffordanceNotification_slot.MoveToDest dest)
		{
			SetReservedMove(dest, 0);
		}

		public void SetReservedMove(UI_AffordanceNotification_slot.MoveToDest dest, int param)
		{
			AddItem(dest, param);
			reserved = true;
			reserved_dest = dest;
			reserved_param = param;
		}

		void AddItem(UI_AffordanceNotification_slot.MoveToDest dest, int param)
		{
			if (FindSectionNotifyItem(dest) == null)
			{
				UI_AffordanceNotification_slot slot = Instantiate(slot_source) as UI_AffordanceNotification_slot;
				slot.transform.parent = slot_root;
				slot.gameObject.SetActive(true);
				slot.Setup(dest, param, (int)dest < tx_icons.Length ? tx_icons[(int)dest] : null);
				slots.Add(slot);
				Arrange();
			}
		}

		/// <summary>
		/// The notices of the equipment the checker found: a better one than the worn one (to the
		/// character), a worn one with enchant materials at hand (to the forge).
		/// </summary>
		public void builded_equipable_items()
		{
			if (AffordanceChecker.instance.GetUpperGradeEquipExistCount() > 0)
			{
				AddItem(UI_AffordanceNotification_slot.MoveToDest.character, 0);
			}
			if (AffordanceChecker.instance.CheckCanEnchantableCount() > 0)
			{
				AddItem(UI_AffordanceNotification_slot.MoveToDest.enchant, 0);
			}
		}

		/// <summary>
		/// The tutorial's actor is told (once) when a notice is followed.
		/// </summary>
		public void SetTutrialCallBack(UI_Tutorial_Actor tc)
		{
			tutorial_callback = tc;
		}

		/// <summary>
		/// The notice that leads there, else null.
		/// </summary>
		public UI_AffordanceNotification_slot FindSectionNotifyItem(UI_AffordanceNotification_slot.MoveToDest dest)
		{
			return slots.Find(s => s.dest == dest);
		}

		public void DeleteItem(UI_AffordanceNotification_slot slot)
		{
			slots.Remove(slot);
			Destroy(slot.gameObject);
			Arrange();
		}

		void Arrange()
		{
			for (int i = 0; i < slots.Count; i++)
			{
				slots[i].transform.localPosition = new Vector3(0, -slot_gap * i, 0);
			}
		}

		/// <summary>
		/// Opens the screen the notice leads to; a place whose screen this version has not is
		/// only logged.
		/// </summary>
		public void Move(UI_AffordanceNotification_slot.MoveToDest dest, int param)
		{
			switch (dest)
			{
			case UI_AffordanceNotification_slot.MoveToDest.shop:
				UI_Shop.instance.Show();
				break;
			case UI_AffordanceNotification_slot.MoveToDest.enchant:
				// 대장간 건물처럼: 전체 목록
				UI_ForgeItemBox.instance.SetItemForgeBoxType(10);
				UI_ForgeItemBox.instance.Show();
				break;
			case UI_AffordanceNotification_slot.MoveToDest.skill:
				UI_SkillBox.instance.Show();
				break;
			case UI_AffordanceNotification_slot.MoveToDest.sub_quest:
				UI_SubQuest.instance.Show(false);
				break;
			default:
				Debug.Log("affordance notification : no screen for " + dest);
				break;
			}
			if (tutorial_callback != null)
			{
				tutorial_callback.TutorialCallback(0);
				tutorial_callback = null;
			}
		}

		void Update()
		{
			// 마을에서, 위에 열린 화면이 없을 때
			if (reserved && MainControl.instance != null && InputModule.layer == 0)
			{
				reserved = false;
				Move(reserved_dest, reserved_param);
			}
		}
	}
}
