/*
 * Converts a reply made of an AnsHeader followed by an ItemDeliveryResult to and from a binary
 * stream. GetLength, Save and Load all walk the same sequence: an optional four-byte message ID in
 * network byte order, then the header, then the result, each handed to Serializer. The private
 * sub-message flag decides whether that ID prefix is present, so all three calls must see the same
 * flag value for the byte count and the stream layout to match.
 */
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.Net;
using System.IO;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsCancelItems: IMessage
    {
        // Message ID
        public const int nMsgID = 227709402;
        /// <summary>
        /// False by default; when true, the ID prefix is left out of the length, the written bytes
        /// and the check on load.
        /// </summary>
        private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        public ItemDeliveryResult itemDeliveryResult = new ItemDeliveryResult();

        public AnsCancelItems()
        {
            this.bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }
        
        public override string GetName()
        {
            return "AnsCancelItems";
        }

        public override int GetLength()
        {
            int nLength = 0;
            if(!this.bSubMessageFlag)
            {
                nLength += Serializer.GetIntLength(nMsgID);
            }
            nLength += Serializer.GetMessageLength(this.header);
            nLength += Serializer.GetMessageLength(this.itemDeliveryResult);

            return nLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if(!this.bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }
            Serializer.SaveMessage(stream, this.header);
            Serializer.SaveMessage(stream, this.itemDeliveryResult);
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if(!this.bSubMessageFlag)
            {
                int nMsgIDLoaded = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // A mismatched ID throws before the header is read, so both nested fields keep
                // their earlier contents.
                if(nMsgIDLoaded != nMsgID)
                {
                    throw new XDRException("AnsCancelItems.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, this.header);
            Serializer.LoadMessage(stream, this.itemDeliveryResult);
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
