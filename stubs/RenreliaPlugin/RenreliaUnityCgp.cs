// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityCgp (cross
// promotions: what is on offer to the member, their rewards, and opening them in the browser).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace RenreliaPlugin
{
    /// <summary>One side of a promotion: what it shows and the reward it gives.</summary>
    public class PromotionPart
    {
        public string EventUrl, RewardCode, BubbleText, ButtonUrl, BannerPortUrl, BannerLandUrl;
        public int RewardValue;
    }

    /// <summary>
    /// A promotion: Type 1 is an offer for another game (its Install part is the reward for
    /// installing it, due once the member launched it), Type 2 a reward due to every member.
    /// </summary>
    public class Promotion
    {
        public int PromotionId, Type, TypeCode, Shape;
        public PromotionPart Offer, Install;
    }

    /// <summary>A promotion item the SDK holds by handle: the offer, or the install reward (type 3).</summary>
    public class PromotionItem
    {
        public Promotion Promotion;
        public int Type;
        public PromotionPart Part { get { return Type == 3 ? Promotion.Install : Promotion.Offer; } }
    }

    public partial class Member
    {
        public bool PromotionsChecked;
        public readonly HashSet<int> PromotionsLaunched = new HashSet<int>();
        /// <summary>Rewards given: the promotion id, with ":install" for an install reward.</summary>
        public readonly HashSet<string> PromotionRewardsDone = new HashSet<string>();
        /// <summary>Promotion counters the game sent (SendCustomData), summed by key.</summary>
        public readonly Dictionary<string, long> PromotionCustomData = new Dictionary<string, long>();
    }

    public partial class State
    {
        public readonly List<Promotion> Promotions = SeedPromotions();
        public string PromotionListUrl = Platform.Seed("Promotions.json").GetProperty("promotionListUrl").GetString();

        static List<Promotion> SeedPromotions()
        {
            List<Promotion> list = new List<Promotion>();
            foreach (JsonElement e in Platform.Seed("Promotions.json").GetProperty("promotions").EnumerateArray())
                list.Add(new Promotion
                {
                    PromotionId = e.GetProperty("promotionId").GetInt32(),
                    Type = e.GetProperty("type").GetInt32(),
                    TypeCode = e.GetProperty("typeCode").GetInt32(),
                    Shape = e.GetProperty("shape").GetInt32(),
                    Offer = Part(e.GetProperty("offer")),
                    Install = e.TryGetProperty("install", out JsonElement i) ? Part(i) : null
                });
            return list;
        }

        static PromotionPart Part(JsonElement e)
        {
            return new PromotionPart
            {
                EventUrl = e.GetProperty("eventUrl").GetString(), RewardCode = e.GetProperty("rewardCode").GetString(),
                RewardValue = e.GetProperty("rewardValue").GetInt32(), BubbleText = e.GetProperty("bubbleText").GetString(),
                ButtonUrl = e.GetProperty("buttonUrl").GetString(), BannerPortUrl = e.GetProperty("bannerPortUrl").GetString(),
                BannerLandUrl = e.GetProperty("bannerLandUrl").GetString()
            };
        }
    }

    public class RenreliaUnityCgp
    {
        const int OFFER = 1, REWARD = 2, INSTALL_REWARD = 3;
        static State S { get { return Platform.S; } }

        /// <summary>The member once the promotions were checked (the check loads them), else null.</summary>
        static Member Checked { get { return S.LoggedIn != null && S.LoggedIn.PromotionsChecked ? S.LoggedIn : null; } }

        static bool Done(Member m, Promotion p, bool install) { return m.PromotionRewardsDone.Contains(p.PromotionId + (install ? ":install" : "")); }

        /// <summary>An offer shows until its install reward is given.</summary>
        static bool Shown(Member m, Promotion p) { return p.Type == OFFER && !Done(m, p, true); }

        static bool Due(Member m, Promotion p, bool install)
        {
            if (install) return p.Install != null && m.PromotionsLaunched.Contains(p.PromotionId) && !Done(m, p, true);
            return p.Type == REWARD && !Done(m, p, false);
        }

        /// <summary>RENRELIAPromotionState: 1 an offer shows, 2 a reward is due, 3 both, 0 neither.</summary>
        static int StateOf(Member m, Promotion p)
        {
            return (Shown(m, p) ? 1 : 0) | (Due(m, p, false) || Due(m, p, true) ? 2 : 0);
        }

        public bool renreliaCheckPromotion(int handle)
        {
            Member m = Check();
            int state = m == null ? 0 : S.Promotions.Aggregate(0, (s, p) => s | StateOf(m, p));
            Platform.Callback("RENRELIACheckPromotionCB", "OnCheckPromotion", handle, Result(new Msg().Int(state), m));
            return m != null;
        }

        /// <summary>Each promotion's id with its state.</summary>
        public bool renreliaCheckPromotionMap(int handle)
        {
            Member m = Check();
            Dictionary<int, int> states = m == null ? new Dictionary<int, int>() : S.Promotions.ToDictionary(p => p.PromotionId, p => StateOf(m, p));
            Platform.Callback("RENRELIACheckPromotionMapCB", "OnCheckPromotion", handle, Result(new Msg().Map(states, (x, k) => x.Int(k), (x, v) => x.Int(v)), m));
            return m != null;
        }

        static Member Check()
        {
            if (S.LoggedIn != null) S.LoggedIn.PromotionsChecked = true;
            return S.LoggedIn;
        }

        static Msg Result(Msg args, Member m) { return m == null ? args.Result(1, "Not logged in") : args.Result(); }

        /// <summary>The first promotion with something to show or give, or -1.</summary>
        public int renreliaGetPromotionInfo()
        {
            Member m = Checked;
            Promotion p = m == null ? null : S.Promotions.FirstOrDefault(x => StateOf(m, x) != 0);
            return p == null ? -1 : S.Keep(p);
        }

        /// <summary>"count$item$item$" of the shape's offers and due rewards; null before the check.</summary>
        public string renreliaGetPromotionInfoWithShapeType(int shapeType)
        {
            Member m = Checked;
            if (m == null) return null;
            List<int> items = new List<int>();
            foreach (Promotion p in S.Promotions.Where(x => x.Shape == shapeType))
            {
                if (Shown(m, p) || Due(m, p, false)) items.Add(S.Keep(new PromotionItem { Promotion = p, Type = p.Type }));
                if (Due(m, p, true)) items.Add(S.Keep(new PromotionItem { Promotion = p, Type = INSTALL_REWARD }));
            }
            return new Msg().Longs(items.Select(h => (long)h).ToList()).ToString();
        }

        public bool renreliaLaunchPromotion()
        {
            Member m = Checked;
            Promotion p = m == null ? null : S.Promotions.FirstOrDefault(x => Shown(m, x));
            return p != null && Launch(m, p, p.Offer);
        }

        public bool renreliaLaunchPromotion(int promotionItemNum)
        {
            PromotionItem item = S.Get<PromotionItem>(promotionItemNum);
            return Checked != null && item != null && Launch(Checked, item.Promotion, item.Part);
        }

        /// <summary>Opens the event page in the browser; launching an offer makes its install reward due.</summary>
        static bool Launch(Member m, Promotion p, PromotionPart part)
        {
            UnityEngine.Application.OpenURL(part.EventUrl);
            m.PromotionsLaunched.Add(p.PromotionId);
            return true;
        }

        public bool renreliaLaunchPromotionListInWeb()
        {
            if (S.LoggedIn == null) return false;
            UnityEngine.Application.OpenURL(S.PromotionListUrl + "?gameNo=" + S.GameNo + "&memberNo=" + S.LoggedIn.MemberNo);
            return true;
        }

        public void renreliaSendPromotionCustomData(string key, long value, int handle)
        {
            Msg result;
            if (S.LoggedIn == null) result = new Msg().Result(1, "Not logged in");
            else if (string.IsNullOrEmpty(key)) result = new Msg().Result(3, "Invalid key");
            else
            {
                S.LoggedIn.PromotionCustomData.TryGetValue(key, out long sum);
                S.LoggedIn.PromotionCustomData[key] = sum + value;
                result = new Msg().Result();
            }
            Platform.Callback("RENRELIASendCustomDataCB", "OnSendCustomData", handle, result);
        }

        /// <summary>Gives the first reward of that kind that is due.</summary>
        public bool renreliaCompletePromotion(bool isInstall)
        {
            Member m = Checked;
            Promotion p = m == null ? null : S.Promotions.FirstOrDefault(x => Due(m, x, isInstall));
            return p != null && Complete(m, p, isInstall);
        }

        public bool renreliaCompletePromotion(int promotionItemNum, bool isInstall)
        {
            PromotionItem item = S.Get<PromotionItem>(promotionItemNum);
            return Checked != null && item != null && Complete(Checked, item.Promotion, isInstall);
        }

        static bool Complete(Member m, Promotion p, bool install)
        {
            if (!Due(m, p, install)) return false;
            m.PromotionRewardsDone.Add(p.PromotionId + (install ? ":install" : ""));
            return true;
        }

        // RENRELIAPromotionInfo getters: isInstall picks the install reward.
        static Promotion Info(int h) { return S.Get<Promotion>(h); }
        static PromotionPart InfoPart(int h, bool isInstall) { Promotion p = Info(h); return p == null ? null : isInstall ? p.Install : p.Offer; }

        public int renreliaGetPromotionId(int h) { return Info(h)?.PromotionId ?? 0; }
        public int renreliaGetPromotionTypeCode(int h) { return Info(h)?.TypeCode ?? 0; }
        public string renreliaGetPromoEventUrl(int h, bool isInstall) { return InfoPart(h, isInstall)?.EventUrl ?? ""; }
        public string renreliaGetPromoRewardCode(int h, bool isInstall) { return InfoPart(h, isInstall)?.RewardCode ?? ""; }
        public int renreliaGetPromoRewardValue(int h, bool isInstall) { return InfoPart(h, isInstall)?.RewardValue ?? 0; }
        public string renreliaGetPromoBubbleText(int h, bool isInstall) { return InfoPart(h, isInstall)?.BubbleText ?? ""; }
        public string renreliaGetPromoButtonUrl(int h, bool isInstall) { return InfoPart(h, isInstall)?.ButtonUrl ?? ""; }
        public string renreliaGetPromoBannerPortUrl(int h, bool isInstall) { return InfoPart(h, isInstall)?.BannerPortUrl ?? ""; }
        public string renreliaGetPromoBannerLandUrl(int h, bool isInstall) { return InfoPart(h, isInstall)?.BannerLandUrl ?? ""; }

        // RENRELIAPromotionItem getters.
        static PromotionItem Item(int h) { return S.Get<PromotionItem>(h); }

        public int renreliaGetPromoItemPromotionId(int h) { return Item(h)?.Promotion.PromotionId ?? 0; }
        public int renreliaGetPromoItemPromotionType(int h) { return Item(h)?.Type ?? 0; }
        public int renreliaGetPromoItemPromotionTypeCode(int h) { return Item(h)?.Promotion.TypeCode ?? 0; }
        public string renreliaGetPromoItemEventUrl(int h) { return Item(h)?.Part.EventUrl ?? ""; }
        public string renreliaGetPromoItemRewardCode(int h) { return Item(h)?.Part.RewardCode ?? ""; }
        public int renreliaGetPromoItemRewardValue(int h) { return Item(h)?.Part.RewardValue ?? 0; }
        public string renreliaGetPromoItemBubbleText(int h) { return Item(h)?.Part.BubbleText ?? ""; }
        public string renreliaGetPromoItemButtonUrl(int h) { return Item(h)?.Part.ButtonUrl ?? ""; }
        public string renreliaGetPromoItemBannerPortUrl(int h) { return Item(h)?.Part.BannerPortUrl ?? ""; }
        public string renreliaGetPromoItemBannerLandUrl(int h) { return Item(h)?.Part.BannerLandUrl ?? ""; }
    }
}
