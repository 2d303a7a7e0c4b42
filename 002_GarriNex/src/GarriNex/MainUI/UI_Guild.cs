using System.Collections;
using UnityEngine;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The guild screen: the user's guild, loaded afresh on Show, with its grade settings page.
	/// </summary>
	public class UI_Guild : PopupPanel
	{
		private static UI_Guild _instance;
		public static UI_Guild instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_Guild", typeof(GameObject)));
					obj.name = "UI_Guild";
					_instance = obj.GetComponent<UI_Guild>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		public static SandBox.Guild SandBoxGuild { get { return GuildData_Manager.instance.guild; } }
		public static SandBox.UserGuild SandBoxUserGuild { get { return GuildData_Manager.instance.userguild; } }

		/// <summary>
		/// The percent the guild's buff on equipment enchants takes off their cost; 0 without one.
		/// </summary>
		public static int GetEquipEnchantCostDiscountPercent()
		{
			SandBox.RefGuildBuff.RefGuildBuff_Record r = SandBoxGuild.GetGuildBuffActiveRef(SandBox.eGuildBuffType.EquipEnchantCostDiscount, 0);
			return r != null ? r.attr_param1 : 0;
		}

		public ButtonControl btn_close;
		public UI_GuildSettingPage_Grade page_grade;

		void InitSingleton()
		{
			btn_close.SetCallback(gameObject, "OnBtnClose");
			gameObject.SetActive(false);
		}

		public void Show()
		{
			gameObject.SetActive(true);
			page_grade.gameObject.SetActive(false);
			TelteLor.InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer);
			FadeIn();
			StartCoroutine(Load());
		}

		IEnumerator Load()
		{
			GuildData_Loader loader = GuildData_Loader.instance;
			yield return loader.LoadSandBoxGuild(GuildData_Loader.JobType.load_userguild, true);
			yield return loader.LoadSandBoxGuild(GuildData_Loader.JobType.load_guild, true);
			if (SandBoxUserGuild.guild_uid == 0 || SandBoxUserGuild.join_state != 1)
			{
				// No guild: the guilds that invited the user instead. Their page asks for the user's
				// guild unforced (served by the next run of that job): the run forced here serves it.
				Hide();
				UI_GuildSearch.instance.Show();
				loader.LoadSandBoxGuild(GuildData_Loader.JobType.load_userguild, true);
				yield break;
			}
			yield return loader.LoadSandBoxGuild(GuildData_Loader.JobType.load_guild_permission, true);
			page_grade.Show(true);
		}

		public void Hide()
		{
			TelteLor.InputModule.LayerDown();
			FadeOut();
		}

		void OnBtnClose(ButtonControl b)
		{
			Hide();
		}

		void OnFadeEnd(bool is_fade_out)
		{
			if (is_fade_out)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
