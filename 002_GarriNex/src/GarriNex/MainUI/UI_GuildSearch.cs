/*
 * Runs the guild panel for a user without a guild as a singleton created on first use. Show raises
 * the input layer, fades in and opens the invited-guilds page; the close button lowers the layer
 * and fades out, and OnFadeEnd then hides the object. A static cache keeps the guilds seen in
 * lists across openings.
 */
using System.Collections.Generic;
using UnityEngine;
using TelteLor.UI;
using GarriNex.SandBox;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The guild screen of a user with no guild: the guilds that invited the user.
	/// </summary>
	public class UI_GuildSearch : PopupPanel
	{
		private static UI_GuildSearch _instance;
		public static UI_GuildSearch instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_GuildSearch", typeof(GameObject)));
					obj.name = "UI_GuildSearch";
					_instance = obj.GetComponent<UI_GuildSearch>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The guilds seen in lists, by uid.
		/// </summary>
		public class GuildCache
		{
			public Dictionary<int, Guild> guilds = new Dictionary<int, Guild>();

			public void AddGuilds(List<Guild> list)
			{
				// Stored through the indexer by guild_uid, so a guild seen again replaces its
				// older entry instead of throwing on the duplicate key.
				foreach (Guild g in list)
					guilds[g.guild_uid] = g;
			}
		}

		/// <summary>
		/// Static, so it outlives any one opening of the panel.
		/// </summary>
		public static GuildCache guild_cach = new GuildCache();

		public ButtonControl btn_close;
		public UI_GuildListInvitedePage page_invited;

		/// <summary>
		/// Exposes the base panel's fading flag to other code.
		/// </summary>
		public bool IsFading
		{
			get { return fading; }
		}

		void InitSingleton()
		{
			btn_close.SetCallback(gameObject, "OnBtnClose");
			gameObject.SetActive(false);
		}

		public void Show()
		{
			gameObject.SetActive(true);
			TelteLor.InputModule.LayerUp();
			BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer);
			FadeIn();
			page_invited.Show(true);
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
