using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EVDANO.Renrelia;
using TelteLor.UI;

namespace GarriNex.MainUI
{
	/// <summary>
	/// The cash shop. Its products' prices are the platform store's, loaded once.
	/// </summary>
	public class UI_PremiumShop : PopupPanel, RENRELIAPayment.RENRELIAProductInfosCB
	{
		private static UI_PremiumShop _instance;
		public static UI_PremiumShop instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject obj = (GameObject)Instantiate(Resources.Load("ui/UI_PremiumShop", typeof(GameObject)));
					obj.name = "UI_PremiumShop";
					_instance = obj.GetComponent<UI_PremiumShop>();
					MainUI_AttachData.AttachToCamera(_instance);
					_instance.InitSingleton();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The store's price of each product, by product id.
		/// </summary>
		public Dictionary<string, double> prices = new Dictionary<string, double>();

		bool price_info_loaded;
		bool price_info_answered;

		void InitSingleton()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Loads the store's prices unless they are loaded; waits for the store's answer.
		/// </summary>
		public IEnumerator Check_n_Update_RENRELIA_PriceInfo()
		{
			if (price_info_loaded)
			{
				yield break;
			}
			price_info_answered = false;
			RENRELIAPayment.LoadProductInfos(this);
			while (!price_info_answered)
			{
				yield return null;
			}
		}

		public void onProductInfos(List<RENRELIAPaymentProductInfo> productInfos, RENRELIAResult result)
		{
			price_info_answered = true;
			if (!result.IsSuccess())
			{
				Debug.LogError("product infos : " + result);
				return;
			}
			foreach (RENRELIAPaymentProductInfo info in productInfos)
			{
				prices[info.GetProductID()] = info.GetPrice();
			}
			price_info_loaded = true;
		}
	}
}
