/*
 * Loads the list of players who attacked the user from the game server and shows each as a pooled
 * ranking row in a scroll board. Setup may run many times: it wires the revenge button once, stops
 * any load still running and starts a fresh one. The load clears the old rows, blocks input behind
 * the loading indicator while waiting, then builds one row per attacker and hands the array to the
 * board. Rows go back to the pool when the board deletes them, not destroyed.
 */
namespace GarriNex.MainUI
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using TelteLor;
    using TelteLor.Scene;
    using TelteLor.UI;
    using TelteLor.MiniJSON;

    /// <summary>
    /// The lobby's revenge tab: the players who attacked the user, the latest first, in the
    /// ranking's rows (rank, points, name; the row's info button shows the deck). The revenge
    /// button takes the selected one to the deck pick, as the opponent of the next battle.
    /// </summary>
    public class UI_PvP_Revenge : ScrollBoardControl
    {
        public UI_PvP_Ranking_Item item_source;
        public UI_LoadingIndicator loading;
        public ButtonControl btn_revenge;

        /// <summary>
        /// Guards the one-time button wiring, since Setup runs on every visit to the tab.
        /// </summary>
        private bool callback_set = false;

        //================================================================================	
        public void Setup()
        {
            if (!callback_set)
            {
                btn_revenge.SetCallback(gameObject, "OnBtnRevenge");
                callback_set = true;
            }
            this.always_scroll = true;
            // Stopping the earlier load first keeps two loads from both adding rows to the board.
            StopAllCoroutines();
            StartCoroutine(LoadAttackers());
        }

        //-----------------------------------------------------------------------------	
        private IEnumerator LoadAttackers()
        {
            // Old rows are removed before the request, so a failed request leaves the tab empty,
            // not stale.
            RemoveAllItems();
            loading.gameObject.SetActive(true);
            InputModule.LayerUp();

            JsonDic jd = new JsonDic();
            yield return DS.GameServer.GetInstance().d_pvp_revenge_list(jd);

            // Input and the indicator are restored before the result is checked, so neither is
            // left on after a failure.
            InputModule.LayerDown();
            loading.gameObject.SetActive(false);
            if (jd.GetString("result") != "ok")
            {
                // On failure the method ends silently with no error popup, leaving the board with
                // no rows.
                yield break;
            }

            List<UI_PvP_Ranking_Item> ri = new List<UI_PvP_Ranking_Item>();
            foreach (JsonDic attacker in jd.GetArray("list"))
            {
                UI_PvP_Ranking_Item ritem = MakeItem();
                ritem.Setup(new PvpRankerInfo(attacker));
                ri.Add(ritem);
            }
            // The board reads its rows from items, and PostBuildItemList runs only after they are
            // set.
            this.items = ri.ToArray();

            PostBuildItemList();
        }

        //-----------------------------------------------------------------------------	
        private UI_PvP_Ranking_Item MakeItem()
        {
            // Rows come from the pool and may carry an earlier player's icon and picture, which
            // the next two calls reset before Setup fills them.
            Transform t = Pool.Spawn(item_source.transform);
            t.gameObject.SetActive(true);
            UI_PvP_Ranking_Item b = t.GetComponent<UI_PvP_Ranking_Item>();
            b.icon_char.DiscardTexture();
            b.picture.Setup((PictureData)null);
            b.owner = this;

            ChildAttachData.AttachToParent(this.scroll_root, b.transform);

            return b;
        }

        //------------------------------------------------------------	
        public override void DeleteItem(ScrollBoardItem item)
        {
            // Pairs with Pool.Spawn in MakeItem, so each deleted row can be reused by the next
            // load.
            Pool.Despawn(item.transform);
        }

        //------------------------------------------------------------	
        /// <summary>
        /// Nothing happens until a row is selected.
        /// </summary>
        private void OnBtnRevenge(ButtonControl b)
        {
            UI_PvP_Ranking_Item selected = selected_item as UI_PvP_Ranking_Item;
            if (selected == null || selected.rank_data == null)
                return;

            // The attacker is identified to the deck pick by account id and type, carried from the
            // row's ranker info.
            UI_Stage_Deck_Select.instance.ShowPvpBattle(DS.NetworkProtocol.PVP, selected.rank_data._account_id, selected.rank_data._account_type);
        }
    }
}
