// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityPayment
// (the RENRELIA store's products, the Google Play catalogue, purchase and redeem). A billing
// stand-in: nothing is ever paid, so a purchase answers unpaid unless a test sets PurchasesSucceed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace RenreliaPlugin
{
    public partial class State
    {
        public readonly List<RenreliaUnityPayment.Product> PaymentProducts = Platform.Seed("Payment.json").GetProperty("products")
            .Deserialize<List<RenreliaUnityPayment.Product>>(new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true });
        /// <summary>Set only by a test's own call: purchases and redeems then succeed and their items are queued for delivery.</summary>
        public bool PurchasesSucceed;
        /// <summary>Set only by a test that plays the store's broadcast of a promotion code bought outside the game.</summary>
        public bool RedeemBroadcastReceived;
        public bool PaymentServiceOpen;
    }

    public class RenreliaUnityPayment
    {
        const int NOT_LOGGED_IN = 1, UNPAID = 2, INVALID = 4099;
        static State S { get { return Platform.S; } }

        public class Product
        {
            public string ProductId, Name, Description, Information, Currency, CurrencyCode, ValidStartDate, ValidEndDate;
            public double Price;
            public List<Item> Items;

            /// <summary>On sale now: no limit, or the server time inside the dates (yyyyMMddHHmmss).</summary>
            public bool OnSale(DateTime now)
            {
                string at = now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                return (ValidStartDate == null || string.CompareOrdinal(ValidStartDate, at) <= 0) && (ValidEndDate == null || string.CompareOrdinal(at, ValidEndDate) <= 0);
            }
        }

        public class Item
        {
            public string ItemId, Name, Description, Information;
            public int ProvideType, UseType, Quantity;
        }

        public string renreliaGetProductId(int handle) { return Get(handle).ProductId; }
        public string renreliaGetProductName(int handle) { return Get(handle).Name; }
        public string renreliaGetProductDescription(int handle) { return Get(handle).Description; }
        public string renreliaGetProductInformation(int handle) { return Get(handle).Information; }
        public string renreliaGetCurrency(int handle) { return Get(handle).Currency; }
        public double renreliaGetPrice(int handle) { return Get(handle).Price; }
        public string renreliaGetValidStartDate(int handle) { return Get(handle).ValidStartDate; }
        public string renreliaGetValidEndDate(int handle) { return Get(handle).ValidEndDate; }

        /// <summary>Per item: id, name, provide type, use type, description, information, quantity.</summary>
        public string renreliaGetItemInfoList(int handle)
        {
            return new Msg().List(Get(handle).Items, (m, i) => m.Str(i.ItemId).Str(i.Name).Int(i.ProvideType).Int(i.UseType).Str(i.Description).Str(i.Information).Int(i.Quantity)).ToString();
        }

        static Product Get(int handle)
        {
            return S.Get<Product>(handle) ?? throw new AndroidJavaException("java.lang.NullPointerException: no product object " + handle);
        }

        static Product OnSale(string productId)
        {
            return S.PaymentProducts.Find(p => p.ProductId == productId && p.OnSale(S.ServerNow));
        }

        /// <summary>True when the payment module took the purchase; its result comes through the callback.</summary>
        public bool renreliaPurchase(string productId, int handle) { return Purchase(productId, S.LoggedIn == null ? 0 : S.LoggedIn.MemberNo, handle); }

        public bool renreliaPurchaseGift(string productId, long receiverMemberNo, int handle) { return Purchase(productId, receiverMemberNo, handle); }

        bool Purchase(string productId, long receiverMemberNo, int handle)
        {
            Product p = OnSale(productId);
            int code = S.LoggedIn == null ? NOT_LOGGED_IN : p == null || S.FindMember(receiverMemberNo) == null ? INVALID : S.PurchasesSucceed ? 0 : UNPAID;
            string message = code == NOT_LOGGED_IN ? "Not logged in" : code == INVALID ? (p == null ? "No product on sale: " + productId : "Unknown member " + receiverMemberNo)
                : code == UNPAID ? "Not paid: the purchase was not completed" : "";
            if (code == 0 || code == UNPAID) S.PaymentServiceOpen = true;
            if (code == 0) RenreliaUnityItemDelivery.Queue(receiverMemberNo, p, S.LoggedIn.MemberNo);
            Platform.Callback("RENRELIAPurchaseCB", "OnPurchase", handle, new Msg().Result(code, message, "HSPPAYMENT"));
            return code == 0 || code == UNPAID;
        }

        /// <summary>False when there was no payment service open to close.</summary>
        public bool renreliaClosePaymentService()
        {
            bool open = S.PaymentServiceOpen;
            S.PaymentServiceOpen = false;
            return open;
        }

        /// <summary>The products on sale now.</summary>
        public void renreliaLoadProductInfos(int handle)
        {
            List<Product> onSale = S.LoggedIn == null ? new List<Product>() : S.PaymentProducts.Where(p => p.OnSale(S.ServerNow)).ToList();
            if (S.LoggedIn != null) S.PaymentServiceOpen = true;
            Platform.Callback("RENRELIAProductInfosCB", "onProductInfos", handle, new Msg().List(onSale, (m, p) => m.Int(S.Keep(p)))
                .Result(S.LoggedIn == null ? NOT_LOGGED_IN : 0, S.LoggedIn == null ? "Not logged in" : "", "HSPPAYMENT"));
        }

        /// <summary>The Google Play catalogue's entries for the asked ids, in their order; ids the store doesn't know are left out.</summary>
        public void renreliaLoadGoogleProductInfos(string[] productIds, int handle)
        {
            List<Product> found = productIds.Select(id => S.PaymentProducts.Find(p => p.ProductId == id)).Where(p => p != null).ToList();
            Platform.Callback("RENRELIAGoogleProductInfoCB", "onProductInfos", handle, new Msg().List(found, (m, p) => m.Data(
                ("mProductId", x => x.Str(p.ProductId)),
                ("mType", x => x.Str("inapp")),
                ("mPrice", x => x.Str(p.Currency + p.Price.ToString("#,0.##", CultureInfo.InvariantCulture))),
                ("mTitle", x => x.Str(p.Name)),
                ("mDescription", x => x.Str(p.Description)),
                ("mCurrencyCode", x => x.Str(p.CurrencyCode)),
                ("mPriceAmountMicro", x => x.Str(((long)Math.Round(p.Price * 1000000)).ToString(CultureInfo.InvariantCulture))))));
        }

        /// <summary>
        /// Claims promotion-code purchases of the products: there is one only after the store's
        /// broadcast, or when a test sets PurchasesSucceed.
        /// </summary>
        public void renreliaRedeemWithGooglePromotion(string[] productIds, int handle)
        {
            List<Product> products = productIds.Select(OnSale).ToList();
            int code = S.LoggedIn == null ? NOT_LOGGED_IN : products.Count == 0 || products.Contains(null) ? INVALID : S.PurchasesSucceed || S.RedeemBroadcastReceived ? 0 : UNPAID;
            if (code == 0)
            {
                foreach (Product p in products) RenreliaUnityItemDelivery.Queue(S.LoggedIn.MemberNo, p, 0);
                S.RedeemBroadcastReceived = false;
            }
            Platform.Callback("Action", "Invoke", handle, new Msg().Result(code, code == NOT_LOGGED_IN ? "Not logged in" : code == INVALID ? "No product on sale among the ids"
                : code == UNPAID ? "No promotion purchase to redeem" : "", "HSPPAYMENT"));
        }

        public bool renreliaIsReceivedRedeemBroadcast() { return S.RedeemBroadcastReceived; }
    }
}
