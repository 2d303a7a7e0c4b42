// Stand-in for the RENRELIA platform plugin: com.evlerel.renrelia.unity.RenreliaUnityItemDelivery
// (items waiting to be delivered to each member — operator grants, paid products, gifts — and
// the transactions that hand them to the game until it acknowledges them).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace RenreliaPlugin
{
    public partial class State
    {
        /// <summary>Items not yet acknowledged, by member no.</summary>
        public readonly Dictionary<long, List<RenreliaUnityItemDelivery.Item>> DeliveryQueue = RenreliaUnityItemDelivery.SeedQueue();
        public readonly Dictionary<long, RenreliaUnityItemDelivery.Transaction> DeliveryTransactions = new Dictionary<long, RenreliaUnityItemDelivery.Transaction>();
        public long NextItemSequence = 700001, NextTransactionId = 9100001;
    }

    public class RenreliaUnityItemDelivery
    {
        static State S { get { return Platform.S; } }

        public class Item
        {
            public string ItemId, StoreId;
            public long ItemSequence, SentMemberNo;
            public int Quantity;
        }

        public class Transaction
        {
            public long MemberNo;
            public HashSet<long> ItemSequences;
        }

        public static Dictionary<long, List<Item>> SeedQueue()
        {
            Dictionary<long, List<Item>> queue = new Dictionary<long, List<Item>>();
            long seq = 700000;
            foreach (JsonElement e in Platform.Seed("Payment.json").GetProperty("deliveries").EnumerateArray())
                Pending(queue, e.GetProperty("memberNo").GetInt64()).Add(new Item
                {
                    ItemId = e.GetProperty("itemId").GetString(),
                    ItemSequence = seq--,
                    Quantity = e.GetProperty("quantity").GetInt32(),
                    StoreId = e.GetProperty("storeId").GetString(),
                    SentMemberNo = e.GetProperty("sentMemberNo").GetInt64()
                });
            return queue;
        }

        static List<Item> Pending(Dictionary<long, List<Item>> queue, long memberNo)
        {
            if (!queue.TryGetValue(memberNo, out List<Item> items)) queue[memberNo] = items = new List<Item>();
            return items;
        }

        /// <summary>Queues a paid product's items for the member; sentMemberNo is the buyer, 0 for the operator.</summary>
        public static void Queue(long memberNo, RenreliaUnityPayment.Product product, long sentMemberNo)
        {
            foreach (RenreliaUnityPayment.Item i in product.Items)
                Pending(S.DeliveryQueue, memberNo).Add(new Item { ItemId = i.ItemId, ItemSequence = S.NextItemSequence++, Quantity = i.Quantity, StoreId = product.ProductId, SentMemberNo = sentMemberNo });
        }

        /// <summary>
        /// Hands the signed-in member's pending items to the game in a new transaction, with a receipt
        /// the game server can check; the items stay pending until the game finishes the delivery.
        /// With nothing pending: transaction 0, no items, no receipt.
        /// </summary>
        public void renreliaRequestItemDelivery(int handle)
        {
            if (S.LoggedIn == null)
            {
                Platform.Callback("RENRELIARequestItemDeliveryCB", "OnRequestItemDelivery", handle, new Msg().Result(1, "Not logged in").Int(0).Int(0).Str(""));
                return;
            }
            long memberNo = S.LoggedIn.MemberNo;
            List<Item> items = Pending(S.DeliveryQueue, memberNo).ToList();
            long transactionId = 0;
            string receipt = "";
            if (items.Count > 0)
            {
                transactionId = S.NextTransactionId++;
                S.DeliveryTransactions[transactionId] = new Transaction { MemberNo = memberNo, ItemSequences = new HashSet<long>(items.Select(i => i.ItemSequence)) };
                receipt = JsonSerializer.Serialize(new { transactionId, memberNo, items = items.Select(i => new { i.ItemSequence, i.ItemId, i.Quantity }) });
            }
            Platform.Callback("RENRELIARequestItemDeliveryCB", "OnRequestItemDelivery", handle, new Msg().Result().Int(transactionId).List(items, (m, i) => m.Data(
                ("itemId", x => x.Str(i.ItemId)),
                ("itemSequence", x => x.Int(i.ItemSequence)),
                ("quantity", x => x.Int(i.Quantity)),
                ("storeId", x => x.Str(i.StoreId)),
                ("sentMemberNo", x => x.Int(i.SentMemberNo)))).Str(receipt));
        }

        /// <summary>
        /// The game has applied the items: they leave the queue. False (and nothing changes) for a
        /// transaction of no one signed in here, or an item that is not pending in it.
        /// </summary>
        public bool renreliaFinishItemDelivery(long transactionId, long[] itemSequenceList)
        {
            if (S.LoggedIn == null || !S.DeliveryTransactions.TryGetValue(transactionId, out Transaction t) || t.MemberNo != S.LoggedIn.MemberNo) return false;
            List<Item> pending = Pending(S.DeliveryQueue, t.MemberNo);
            if (itemSequenceList.Length == 0 || itemSequenceList.Any(seq => !t.ItemSequences.Contains(seq) || !pending.Any(i => i.ItemSequence == seq))) return false;
            pending.RemoveAll(i => itemSequenceList.Contains(i.ItemSequence));
            t.ItemSequences.ExceptWith(itemSequenceList);
            if (t.ItemSequences.Count == 0) S.DeliveryTransactions.Remove(transactionId);
            return true;
        }
    }
}
