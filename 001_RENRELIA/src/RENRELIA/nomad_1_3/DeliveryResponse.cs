/*
 * Holds the fields of a delivery response, made up of numbers, strings and five per-item lists,
 * and converts them to and from a binary stream. GetLength, Save and Load visit the fields in one
 * fixed wire order that differs from the declaration order. The scalar fields through message come
 * first, then the five lists, then deliveryReceipt and compactJsonResult. Scalars and strings go
 * through Serializer, with strings encoded as UTF-8, while each list is written as a four-byte
 * big-endian count followed by its elements. As in the other messages, the sub-message flag
 * controls whether the leading ID is present.
 */
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.Net;
using System.IO;
using System.Collections.Generic;

namespace RENRELIA.nomad_1_3
{
    public sealed class DeliveryResponse: IMessage
    {
        // Message ID
        public const int nMsgID = 5277354;
        /// <summary>
        /// When true, GetLength, Save and Load all omit the leading ID, so Load begins directly
        /// with deliveryTxId.
        /// </summary>
        private bool bSubMessageFlag;

        /// <summary>
        /// Declaration order is not wire order: currentTime and message are encoded before the
        /// lists, and deliveryReceipt and compactJsonResult come after them.
        /// </summary>
        public long deliveryTxId;
        public long memberNo;
        public int gameNo;
        public string requester;
        public int eventNo;
        public string deliveryStatus;
        public int code;
        /// <summary>
        /// The five lists are encoded independently, each with its own count, and nothing in this
        /// class requires them to have equal lengths.
        /// </summary>
        public List<long> itemDeliverySequences = new List<long>();
        public List<string> itemIds = new List<string>();
        public List<int> itemQuantities = new List<int>();
        public List<string> itemGiveReasonCodes = new List<string>();
        public List<string> itemGiveReasonKeys = new List<string>();
        public long currentTime;
        public string message;
        public string deliveryReceipt;
        public string compactJsonResult;

        public DeliveryResponse()
        {
            this.bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }
        
        public override string GetName()
        {
            return "DeliveryResponse";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if(!this.bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            // This order mirrors Save; a field added to one method must be added at the same
            // position in GetLength, Save and Load.
            nLength += Serializer.GetLongLength(this.deliveryTxId);
            nLength += Serializer.GetLongLength(this.memberNo);
            nLength += Serializer.GetIntLength(this.gameNo);
            nLength += Serializer.GetStringLength(this.requester, "utf-8");
            nLength += Serializer.GetIntLength(this.eventNo);
            nLength += Serializer.GetStringLength(this.deliveryStatus, "utf-8");
            nLength += Serializer.GetIntLength(this.code);
            nLength += Serializer.GetLongLength(this.currentTime);
            nLength += Serializer.GetStringLength(this.message, "utf-8");
            // Each list contributes sizeof(int), four bytes, for its count plus the size of every
            // element. With two sequence entries, this block is 4 plus two GetLongLength results,
            // and an empty list still adds 4.
            nLength += sizeof(int);
            foreach (long item in this.itemDeliverySequences)
            {
                nLength += Serializer.GetLongLength(item);
            }
            nLength += sizeof(int);
            foreach (string item in this.itemIds)
            {
                nLength += Serializer.GetStringLength(item, "utf-8");
            }
            nLength += sizeof(int);
            foreach (int item in this.itemQuantities)
            {
                nLength += Serializer.GetIntLength(item);
            }
            nLength += sizeof(int);
            foreach (string item in this.itemGiveReasonCodes)
            {
                nLength += Serializer.GetStringLength(item, "utf-8");
            }
            nLength += sizeof(int);
            foreach (string item in this.itemGiveReasonKeys)
            {
                nLength += Serializer.GetStringLength(item, "utf-8");
            }
            // The two trailing strings are sized last because Save writes them after all the
            // lists.
            nLength += Serializer.GetStringLength(this.deliveryReceipt, "utf-8");
            nLength += Serializer.GetStringLength(this.compactJsonResult, "utf-8");

            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(!this.bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveLong(stream, this.deliveryTxId);
            Serializer.SaveLong(stream, this.memberNo);
            Serializer.SaveInt(stream, this.gameNo);
            Serializer.SaveString(stream, this.requester, "utf-8");
            Serializer.SaveInt(stream, this.eventNo);
            Serializer.SaveString(stream, this.deliveryStatus, "utf-8");
            Serializer.SaveInt(stream, this.code);
            Serializer.SaveLong(stream, this.currentTime);
            Serializer.SaveString(stream, this.message, "utf-8");
            // Counts are written with stream.Write directly rather than through Serializer, giving
            // exactly the four bytes that GetLength reserves and that Load reads back with
            // ReadInt32.
            stream.Write(IPAddress.HostToNetworkOrder(this.itemDeliverySequences.Count));
            foreach (long item in itemDeliverySequences)
            {
                Serializer.SaveLong(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(this.itemIds.Count));
            foreach (string item in itemIds)
            {
                Serializer.SaveString(stream, item, "utf-8");
            }
            stream.Write(IPAddress.HostToNetworkOrder(this.itemQuantities.Count));
            foreach (int item in itemQuantities)
            {
                Serializer.SaveInt(stream, item);
            }
            stream.Write(IPAddress.HostToNetworkOrder(this.itemGiveReasonCodes.Count));
            foreach (string item in itemGiveReasonCodes)
            {
                Serializer.SaveString(stream, item, "utf-8");
            }
            stream.Write(IPAddress.HostToNetworkOrder(this.itemGiveReasonKeys.Count));
            foreach (string item in itemGiveReasonKeys)
            {
                Serializer.SaveString(stream, item, "utf-8");
            }
            // Written after the lists; moving these lines would break Load, which reads them last.
            Serializer.SaveString(stream, this.deliveryReceipt, "utf-8");
            Serializer.SaveString(stream, this.compactJsonResult, "utf-8");
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if(!this.bSubMessageFlag)
            {
                int nMsgIDLoaded = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // On an ID mismatch nothing has been assigned yet, so every field keeps whatever
                // it held.
                if(nMsgIDLoaded != nMsgID)
                {
                    throw new XDRException("DeliveryResponse.Load() - Invalid message identifier");
                }
            }
            this.deliveryTxId = Serializer.LoadLong(stream);
            this.memberNo = Serializer.LoadLong(stream);
            this.gameNo = Serializer.LoadInt(stream);
            this.requester = Serializer.LoadString(stream, "utf-8");
            this.eventNo = Serializer.LoadInt(stream);
            this.deliveryStatus = Serializer.LoadString(stream, "utf-8");
            this.code = Serializer.LoadInt(stream);
            this.currentTime = Serializer.LoadLong(stream);
            this.message = Serializer.LoadString(stream, "utf-8");
            // Clearing first means that loading into a reused instance replaces the previous list
            // instead of appending to it.
            this.itemDeliverySequences.Clear();
            // A zero or negative count skips the loop and leaves the list empty; otherwise exactly
            // that many elements are read in sequence.
            int itemDeliverySequencesCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for(int i = 0; i < itemDeliverySequencesCount; i++)
            {
                long itemDeliverySequencesObj = Serializer.LoadLong(stream);
                this.itemDeliverySequences.Add(itemDeliverySequencesObj);
            }
            this.itemIds.Clear();
            int itemIdsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for(int i = 0; i < itemIdsCount; i++)
            {
                string itemIdsObj = Serializer.LoadString(stream, "utf-8");
                this.itemIds.Add(itemIdsObj);
            }
            this.itemQuantities.Clear();
            int itemQuantitiesCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for(int i = 0; i < itemQuantitiesCount; i++)
            {
                int itemQuantitiesObj = Serializer.LoadInt(stream);
                this.itemQuantities.Add(itemQuantitiesObj);
            }
            this.itemGiveReasonCodes.Clear();
            int itemGiveReasonCodesCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for(int i = 0; i < itemGiveReasonCodesCount; i++)
            {
                string itemGiveReasonCodesObj = Serializer.LoadString(stream, "utf-8");
                this.itemGiveReasonCodes.Add(itemGiveReasonCodesObj);
            }
            this.itemGiveReasonKeys.Clear();
            int itemGiveReasonKeysCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for(int i = 0; i < itemGiveReasonKeysCount; i++)
            {
                string itemGiveReasonKeysObj = Serializer.LoadString(stream, "utf-8");
                this.itemGiveReasonKeys.Add(itemGiveReasonKeysObj);
            }
            // Read only after all five lists have been consumed, matching their position in Save.
            this.deliveryReceipt = Serializer.LoadString(stream, "utf-8");
            this.compactJsonResult = Serializer.LoadString(stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }

    }
}
