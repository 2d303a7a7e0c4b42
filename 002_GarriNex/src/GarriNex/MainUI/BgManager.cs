using System.Collections;
using UnityEngine;
using TelteLor;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The town: its sections side by side, section_width apart, in SectionPos order. A
	/// horizontal drag swipes the camera to the next or previous section; a tap on a section's
	/// building enters that section's step.
	/// </summary>
	public class BgManager : MonoBehaviour
	{
		public static BgManager instance;

		public enum Step
		{
			Swipe,
			Transition,
			Quest,
			Enchant,
			Guardian,
			Challenge,
			Pvp,
			Training,
		}

		public Transform[] sections;

		// 건물 (각 구역의 입구)
		public BoxCollider col_quest;
		public BoxCollider col_enchant;
		public BoxCollider col_guardian;
		public BoxCollider col_new_challenge;
		public BoxCollider col_pvp;
		public BoxCollider col_training;

		// 마을 카메라 (퀘스트 포즈에서 캐릭터의 액션 카메라를 따라간다)
		[System.NonSerialized]
		public TelteLor.Scene.TargetCamera main_camera;

		public float section_width = 20f;
		public float move_duration = 0.3f;

		Step step = Step.Swipe;
		SectionPos cur_section = SectionPos.Square;
		TouchData touch_down;
		float move_from_x;
		float move_start_time = -1f;

		void Awake()
		{
			instance = this;
			main_camera = Camera.main.GetComponent<TelteLor.Scene.TargetCamera>();
			if (main_camera == null)
			{
				main_camera = Camera.main.gameObject.AddComponent<TelteLor.Scene.TargetCamera>();
			}
			for (int i = 0; i < sections.Length; i++)
			{
				sections[i].localPosition = new Vector3(i * section_width, 0f, 0f);
			}
			BoxCollider[] buildings = { col_quest, col_enchant, col_guardian, col_new_challenge, col_pvp, col_training };
			SectionPos[] places = { SectionPos.Square, SectionPos.Blacksmith, SectionPos.Dock, SectionPos.Sky, SectionPos.Pub, SectionPos.House };
			for (int i = 0; i < buildings.Length; i++)
			{
				buildings[i].transform.SetParent(sections[(int)places[i]], false);
				buildings[i].size = new Vector3(4f, 4f, 1f);
			}
		}

		public Step GetStep()
		{
			return step;
		}

		public Transform GetSection(SectionPos pos)
		{
			return sections[(int)pos];
		}

		public SectionPos GetSwipeSectionPos()
		{
			return cur_section;
		}

		float SectionX(SectionPos pos)
		{
			return (int)pos * section_width;
		}

		/// <summary>
		/// Puts the camera on the section at once.
		/// </summary>
		public void ForceSwipe(SectionPos pos)
		{
			cur_section = pos;
			move_start_time = -1f;
			SetCameraX(SectionX(pos));
		}

		/// <summary>
		/// Moves the camera to the section over move_duration.
		/// </summary>
		public void MoveToTarget(SectionPos pos)
		{
			cur_section = pos;
			move_from_x = Camera.main.transform.position.x;
			move_start_time = Time.time;
		}

		public void MoveToCurrentSwipe()
		{
			MoveToTarget(cur_section);
		}

		void SetCameraX(float x)
		{
			Vector3 p = Camera.main.transform.position;
			Camera.main.transform.position = new Vector3(x, p.y, p.z);
		}

		void Update()
		{
			if (move_start_time >= 0f)
			{
				float t = Mathf.Clamp01((Time.time - move_start_time) / move_duration);
				SetCameraX(Mathf.Lerp(move_from_x, SectionX(cur_section), t));
				if (t >= 1f)
				{
					move_start_time = -1f;
				}
			}
			if (step != Step.Swipe)
			{
				return;
			}

			TouchData td = InputModule.SingleTouchDown();
			if (td != null)
			{
				touch_down = td;
			}
			td = InputModule.SingleTouchUp();
			if (td == null || touch_down == null)
			{
				return;
			}
			float dx = td.pos.x - touch_down.pos.x;
			touch_down = null;
			// A drag of an eighth of the screen's width swipes; a shorter one is a tap.
			if (Mathf.Abs(dx) >= Screen.width / 8f)
			{
				int next = (int)cur_section + (dx < 0f ? 1 : -1);
				if (next >= 0 && next < sections.Length)
				{
					MoveToTarget((SectionPos)next);
				}
				return;
			}
			// Buttons take the touches on the screens above the town.
			if (InputModule.layer != 0)
			{
				return;
			}
			Collider col = InputModule.HitCollider(td.pos);
			if (col == null || !col.enabled)
			{
				return;
			}
			if (col == col_quest)
			{
				Start_Quest();
				UI_QuestList.instance.gameObject.SetActive(true);
			}
			else if (col == col_enchant)
			{
				MoveToEnchant();
				OpenForge();
			}
			else if (col == col_guardian)
			{
				EnterSection(SectionPos.Dock, Step.Guardian);
				UI_GuardianBoxV2.instance.Show();
			}
			else if (col == col_new_challenge)
			{
				EnterSection(SectionPos.Sky, Step.Challenge);
				UI_NewChallenge.instance.Show();
			}
			else if (col == col_pvp)
			{
				EnterSection(SectionPos.Pub, Step.Pvp);
				UI_SelectPubBattle.instance.Show();
			}
			else if (col == col_training)
			{
				EnterSection(SectionPos.House, Step.Training);
				UI_SkillBox.instance.Show();
			}
		}

		/// <summary>
		/// The section's step: the camera on its section, the HUD's bottom hidden.
		/// </summary>
		public void EnterSection(SectionPos pos, Step section_step)
		{
			MoveToTarget(pos);
			step = section_step;
			HideMainHud_Bottom();
		}

		/// <summary>
		/// Back to swiping the town, with the whole HUD.
		/// </summary>
		void EndSection()
		{
			step = Step.Swipe;
			ShowMainHud();
		}

		public void Start_Transition(Step next)
		{
			step = Step.Transition;
			StartCoroutine(_Transition(next));
		}

		IEnumerator _Transition(Step next)
		{
			yield return new WaitForSeconds(move_duration);
			if (next == Step.Swipe)
			{
				EndSection();
			}
			else
			{
				step = next;
			}
		}

		/// <summary>
		/// The quest pose on the Square (the message screen opens in it); the quest building adds
		/// the quest list.
		/// </summary>
		public void Start_Quest()
		{
			EnterSection(SectionPos.Square, Step.Quest);
		}

		public void End_Quest()
		{
			EndSection();
			UI_QuestList.instance.gameObject.SetActive(false);
		}

		public void MoveToEnchant()
		{
			EnterSection(SectionPos.Blacksmith, Step.Enchant);
		}

		/// <summary>
		/// The Blacksmith's forge over the town: its whole list (type 10), from which it opens the
		/// enchant, the equipment and the decompose.
		/// </summary>
		void OpenForge()
		{
			UI_ForgeItemBox.instance.SetItemForgeBoxType(10);
			UI_ForgeItemBox.instance.Show();
		}

		public void EndEnchant()
		{
			EndSection();
		}

		public void EndPvp()
		{
			EndSection();
		}

		public void StartTrainingCharacter(int character_type, bool start)
		{
			EnterSection(SectionPos.House, Step.Training);
		}

		public void StartTrainingCharacterIdle(int character_type, bool start)
		{
			EnterSection(SectionPos.House, Step.Training);
		}

		public void End_Training()
		{
			EndSection();
		}

		/// <summary>
		/// After the camera reaches the Dock, the guardian step: the guardian box on the tab of the
		/// bag's item type (an essence, a recipe's material: the evolution board; else, or 0, the
		/// guardians), the guardian selected (0: none).
		/// </summary>
		public void MoveToGuardianDelay(long guardian_uid, int item_type)
		{
			MoveToTarget(SectionPos.Dock);
			StartCoroutine(_AfterMoveToGuardian(guardian_uid, item_type == (int)A.STOCK_TYPE.STOCK_GUARDIAN_ESSENCE ? UI_GuardianBoxV2.TAB_ISABEL : GUARDIAN_INVENTORY_TYPE.Guardian));
		}

		IEnumerator _AfterMoveToGuardian(long guardian_uid, int tab)
		{
			yield return StartCoroutine(_AfterMove(Step.Guardian));
			UI_GuardianBoxV2.instance.Show();
			UI_GuardianBoxV2.instance.SetTab(tab, false);
			A.Guardian g = GuardianManager.instance.GetGuardian(guardian_uid);
			if (g != null)
			{
				UI_GuardianBoxV2.instance.PostSelectGuardian(g);
			}
		}

		public void EndGuardian()
		{
			EndSection();
		}

		/// <summary>
		/// After the camera reaches the Blacksmith, the enchant step with the forge open on the item.
		/// </summary>
		public void MoveToEnchantDelay(long item_uid)
		{
			MoveToTarget(SectionPos.Blacksmith);
			StartCoroutine(_AfterMoveToForge(item_uid));
		}

		IEnumerator _AfterMoveToForge(long item_uid)
		{
			yield return StartCoroutine(_AfterMove(Step.Enchant));
			OpenForge();
			UI_ForgeItemBox.instance.Check_n_Refresh();
			// The grid's own rows: rows a refresh has just let go stay children until the frame ends.
			UI_ItemSlot slot = UI_ForgeItemBox.instance.FindItem(item_uid);
			if (slot != null)
				UI_ForgeItemBox.instance.OnSlotSelChanged(slot);
		}

		IEnumerator _AfterMove(Step next)
		{
			yield return new WaitForSeconds(move_duration);
			EnterSection(cur_section, next);
		}

		public void ShowBackground(bool show)
		{
			foreach (Transform section in sections)
			{
				section.gameObject.SetActive(show);
			}
		}

		public static void ShowMainHud()
		{
			UI_MoneyInfo.instance.Show();
			ShowMainHud_Bottom();
		}

		public static void HideMainHud()
		{
			UI_MoneyInfo.instance.Hide();
			HideMainHud_Bottom();
		}

		public static void ShowMainHud_Bottom()
		{
			UI_MenuShortCut.instance.Show();
		}

		public static void HideMainHud_Bottom()
		{
			UI_MenuShortCut.instance.Hide();
		}
	}
}
