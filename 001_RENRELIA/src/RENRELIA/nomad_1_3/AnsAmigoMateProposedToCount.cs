/*
 * Carries a reply holding a header, one 64-bit count and a return message. It encodes them as
 * identifier, header, count, then UTF-8 string. GetLength, Save and Load share this order, so
 * adding or reordering a field means updating all three. With the sub-message flag set, the
 * identifier is omitted on write and not expected on read, so the message can be embedded in an
 * enclosing one.
 */
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoMateProposedToCount : IMessage
    {
        public const int nMsgID = 66774666;
        public AnsHeader header = new AnsHeader();
        public long count;
        public string returnMessage;
        /// <summary>
        /// False by default. Set it through SetSubMessageFlag before Save or Load when the message
        /// is nested.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoMateProposedToCount()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoMateProposedToCount";
        }
        
        override public int GetLength()
        {
            int nIndex = 0;
            if (!bSubMessageFlag)
            {
                nIndex += Serializer.GetIntLength(nMsgID);
            }
            nIndex += Serializer.GetMessageLength(header);
            // Uses the serializer's size for a long so the total matches what SaveLong produces.
            nIndex += Serializer.GetLongLength(count);
            nIndex += Serializer.GetStringLength(returnMessage, "utf-8");
            return nIndex;
        }
        
        override public void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoMateProposedToCount.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            Serializer.SaveLong(stream, count);
            Serializer.SaveString(stream, returnMessage, "utf-8");
        }
        
        override public void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // Converted from network byte order. Any other value throws XDRException, so a
                // wrong stream fails before the count is read.
                int nCurMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nCurMsgID != AnsAmigoMateProposedToCount.nMsgID)
                {
                    throw new XDRException("AnsAmigoMateProposedToCount.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            count = Serializer.LoadLong(stream);
            returnMessage = Serializer.LoadString(stream, "utf-8");
        }
        
        override public void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }
        
        override public bool GetSubMessageFlag()
        {
            return bSubMessageFlag;
        }
    }
}
