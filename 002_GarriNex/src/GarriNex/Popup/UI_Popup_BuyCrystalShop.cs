/*
 * Confirms buying a crystal shop slot's goods with the user's supply points. Show reads the slot's
 * shop record and shows the slot's guardian or, lacking one, its guardian stone, with the price
 * and the session's current points. OK sends the purchase, closes the popup whatever the outcome,
 * and on success refreshes the crystal shop's count and clears the guardian box's selection. The
 * record kept in product is what the request later uses, so Show must run before OK.
 */
using UnityEngine;
using System.Collections;

using TelteLor.MiniJSON;
using TelteLor.UI;
using GarriNex.MainUI;
using GarriNex.SandBox;

namespace GarriNex.Popup
{
    /// <summary>
    /// Asks before a crystal shop slot's goods are bought with supply points: the goods, their
    /// price and the points; yes sends the purchase (buy_guardian_point_shop_req).
    /// </summary>
    public class UI_Popup_BuyCrystalShop : PopupPanel
    {
        static UI_Popup_BuyCrystalShop _instance;
        public static UI_Popup_BuyCrystalShop instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject ui = (GameObject)Instantiate(Resources.Load("ui/UI_Popup_BuyCrystalShop", typeof(GameObject)));
                    ui.name = "UI_Popup_BuyCrystalShop";
                    _instance = ui.GetComponent<UI_Popup_BuyCrystalShop>();
                    MainUI_AttachData.AttachToCamera(_instance);
                    _instance.InitSingleton();
                }
                return _instance;
            }
        }

        public UI_Guardian_Item slot;
        public TextLabel txt_price;
        public NumberTextLabel txt_my_crystal;
        public ButtonControl btn_ok;
        public ButtonControl btn_cancel;

        /// <summary>
        /// Set by Show; OnBtnOk sends its slot_id, so the purchase always matches the slot last
        /// shown.
        /// </summary>
        RefGuardianPointShop.RefGuardianPointShop_Record product;

        void InitSingleton()
        {
            gameObject.SetActive(false);
            btn_ok.SetCallback(gameObject, "OnBtnOk");
            btn_cancel.SetCallback(gameObject, "OnBtnCancel");
        }

        public void Show(UI_Guardian_Item shop_slot)
        {
            product = shop_slot.GetCrystalShopInfo();
            if (shop_slot.GetGuardian() != null)
                slot.Setup(shop_slot.GetGuardian());
            else
                slot.Setup(shop_slot.GetGuardianStone());
            // The cast to long lets N0 add group separators, so a price of 12000 shows as "12,000"
            // under a comma culture.
            txt_price.SetText(((long)product.product_price).ToString("N0"));
            txt_my_crystal.SetValueNow(A.GameServerClient.GetInstance().GetSession().guardian_point);

            gameObject.SetActive(true);
            // Here the layer is raised on every Show, so each Show must be matched by one Hide.
            TelteLor.InputModule.LayerUp();
            BaseControl.SetInputLayer(transform, TelteLor.InputModule.layer);
            FadeIn();
        }

        void Hide()
        {
            TelteLor.InputModule.LayerDown();
            FadeOut();
        }

        void OnFadeEnd(bool is_fade_out)
        {
            if (is_fade_out)
                gameObject.SetActive(false);
        }

        void OnBtnCancel(ButtonControl b)
        {
            Hide();
        }

        IEnumerator OnBtnOk(ButtonControl b)
        {
            JsonDic jd = new JsonDic();
            yield return A.GameServerClient.GetInstance().buy_guardian_point_shop_req(product.slot_id, jd);
            // Hide runs before the result is read, so the popup closes on success and failure
            // alike, and a failure then opens the error popup.
            Hide();
            if (jd.GetString("result") != "ok")
            {
                UI_Popup.Spawn_CommonSendReqError(jd.GetString("result"));
                yield break;
            }
            // Runs only after the server accepts the purchase.
            UI_CrystalShop.instance.RefreshCrystalCount();
            UI_GuardianBoxV2.instance.ClearSelectedGuardian();
        }
    }
}
