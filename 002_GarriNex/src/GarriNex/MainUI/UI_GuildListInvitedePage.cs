/*
 * The guild-list page that shows the guild the user has applied to and the guilds that invited
 * them. A load coroutine reads the user's guild and switches to the guild screen if the user has
 * already joined. Otherwise it fills the board with invitations and stores the loader's invite
 * revision. Update polls the user-guild revision and the invite revision while this page holds the
 * input layer. A change to either restarts the matching load between StartShow and EndShow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarriNex.SandBox;
using TelteLor.UI;

namespace GarriNex.MainUI
{
    [RequireComponent(typeof(UI_GuildListBoard))]
    public class UI_GuildListInvitedePage : UI_TabPageBase
    {
        public UI_GuildListBoard_Item requested;

        private Dictionary<int, List<int>> dic_page_guilds = new Dictionary<int, List<int>>();
        private List<int> lst_guilds;
        private UI_GuildListBoard board;

        /// <summary>
        /// -1 never matches a loader revision, so Update triggers a load until one has started and
        /// stored the loader revision.
        /// </summary>
        private int revision_invite_req = -1;
        private int joiin_requested_guild_uid = 0;
        /// <summary>
        /// Copied from _user_guild.revision after each load, so Update can see later changes.
        /// </summary>
        private int user_guild_revision = 0;
        private int guild_revision = 0;

        private UserGuild _user_guild;
        private Guild _guild;

        private void InitControl()
        {
            board = gameObject.GetComponent<UI_GuildListBoard>();
            board.AlwaysScroll = true;
            // The empty-list label starts visible, and Show hides it once the board has items.
            board.no_list_exist.gameObject.SetActive(true);
        }

        public override void Show(bool init)
        {
            base.Show(init);

            // A first show clears the requested-guild row and the per-page guild cache.
            if (init)
            {
                requested.Init();
                dic_page_guilds.Clear();
            }

            if (board == null)
                InitControl();

            if (board.Count != 0)
                board.no_list_exist.gameObject.SetActive(false);

            StartCoroutine(load_requested_guild());
        }

        /// <summary>
        /// The revision is recorded at once, so Update does not start this coroutine again on each
        /// frame while it runs. Both guild records are reloaded only when their uids disagree.
        /// </summary>
        IEnumerator ReloadGuild()
        {
            user_guild_revision = _user_guild.revision;
            if (_guild.guild_uid != _user_guild.guild_uid)
            {
                yield return GuildData_Loader.instance.LoadSandBoxGuild(GuildData_Loader.JobType.load_userguild, true);

                yield return GuildData_Loader.instance.LoadSandBoxGuild(GuildData_Loader.JobType.load_guild, true);
            }

            _guild = UI_Guild.SandBoxGuild;
            guild_revision = _guild.revision;

            _user_guild = UI_Guild.SandBoxUserGuild;
            user_guild_revision = _user_guild.revision;

            board.CloseSelection();

            // join_state 1 with a nonzero guild uid means the user belongs to a guild, so the
            // search UI closes and the guild screen opens instead.
            if (_user_guild.guild_uid != 0 && _user_guild.join_state == 1)
            {
                board.ScrollLock(false);
                EndShow();

                UI_GuildSearch.instance.Hide();
                UI_Guild.instance.Show();
            }
            else
            {
                if (_guild.guild_uid != 0)
                {
                    requested.Setup(_guild);
                    requested.SetRequest(true);
                }
                else
                {
                    requested.Init();
                }

                EndShow();
            }
        }

        public override void Update()
        {
            base.Update();

            if (!gameObject.activeInHierarchy)
                return;

            // Nothing to compare before the first load has read the user's guild.
            if (_user_guild == null)
                return;

            if (UI_GuildSearch.instance.IsFading)
                return;

            // Reloads run only while the board's input layer is on top, so nothing reloads while a
            // popup covers the page. A user-guild change takes priority over an invite change in
            // the same frame.
            if (TelteLor.InputModule.layer == board.input_layer)
            {

                if (_user_guild.revision != user_guild_revision)
                {
                    StartShow();
                    StartCoroutine(ReloadGuild());
                }
                else if (revision_invite_req != GuildData_Loader.instance.revision_invite_req)
                {
                    StartShow();
                    StartCoroutine(load_requested_guild());
                }
            }
        }



        public override void Clear()
        {
            board.RemoveAllItems();
        }

        void StartBounced()
        {

        }

        void EndBounced()
        {
        }

        IEnumerator load_requested_guild()
        {
            board.ScrollLock(true);
            // Stored before the first yield, so Update sees matching revisions and does not start
            // a second load while this one is running.
            revision_invite_req = GuildData_Loader.instance.revision_invite_req;

            yield return GuildData_Loader.instance.LoadSandBoxGuild(GuildData_Loader.JobType.load_userguild, false);

            _user_guild = UI_Guild.SandBoxUserGuild;
            _guild = UI_Guild.SandBoxGuild;

            if (_user_guild.guild_uid != _guild.guild_uid)
            {
                yield return GuildData_Loader.instance.LoadSandBoxGuild(GuildData_Loader.JobType.load_userguild, true);

                yield return GuildData_Loader.instance.LoadSandBoxGuild(GuildData_Loader.JobType.load_guild, true);
            }
            //// uid 체크 끝

            _user_guild = UI_Guild.SandBoxUserGuild;
            user_guild_revision = _user_guild.revision;
            _guild = UI_Guild.SandBoxGuild;
            guild_revision = _guild.revision;

            // 가입된 uid가 있는 경우 .
            if (_user_guild.join_state == 1)
            {
                board.ScrollLock(false);
                EndShow();
                UI_GuildSearch.instance.Hide();
                UI_Guild.instance.Show();
                yield break;
            }

            // 신청 길드가 있는 경우
            if (_guild.guild_uid != 0)
            {
                requested.Setup(_guild);
                requested.SetRequest(true);
            }
            else
            {
                requested.Init();
            }

            board.RemoveAllItems();

            // Unlike the earlier calls, this is the only one that fetches the invitation list,
            // which the board is filled from.
            yield return GuildData_Loader.instance.LoadSandBoxGuild(GuildData_Loader.JobType.load_request_joinguild, true);

            List<Guild> inviter_guild_list = GuildData_Loader.instance.InvitedGuild;
            
            if (inviter_guild_list.Count > 0)
            {
                // Waits one fixed-update step before adding the invited guilds to the shared
                // search cache; an empty list skips both.
                yield return new WaitForFixedUpdate();
                UI_GuildSearch.guild_cach.AddGuilds(inviter_guild_list);
            }

            // Read again after loading, in case the loader's invite revision changed during the
            // yields, so Update does not reload straight away.
            revision_invite_req = GuildData_Loader.instance.revision_invite_req;
            board.SetGuilds(inviter_guild_list);
            board.ScrollLock(false);
            EndShow();
        }


        public void CloseDesc()
        {
            board.ClearSelect();
        }
    }
}
