/*
 * Carries a reply with a header, a single 64-bit count and a return message, serialized as
 * identifier, header, count, then UTF-8 string. GetLength adds the same pieces that Save writes,
 * and Load reads them back in the same order, so the three change together. When the sub-message
 * flag is set, the identifier is neither written nor checked, which lets the message sit inside
 * another one.
 */
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoMateProposedFromCount : IMessage
    {
        public const int nMsgID = 119063866;
        public AnsHeader header = new AnsHeader();
        public long count;
        public string returnMessage;
        /// <summary>
        /// Defaults to false, so the message carries its own identifier unless SetSubMessageFlag is
        /// called first.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoMateProposedFromCount()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoMateProposedFromCount";
        }
        
        override public int GetLength()
        {
            int nIndex = 0;
            if (!bSubMessageFlag)
            {
                nIndex += Serializer.GetIntLength(nMsgID);
            }
            nIndex += Serializer.GetMessageLength(header);
            // The count's size comes from the serializer rather than a fixed number, so it stays
            // in step with what SaveLong writes.
            nIndex += Serializer.GetLongLength(count);
            nIndex += Serializer.GetStringLength(returnMessage, "utf-8");
            return nIndex;
        }
        
        override public void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoMateProposedFromCount.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            Serializer.SaveLong(stream, count);
            Serializer.SaveString(stream, returnMessage, "utf-8");
        }
        
        override public void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                // Read and converted from network byte order before comparing. A mismatch throws
                // XDRException before the header is touched.
                int nCurMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nCurMsgID != AnsAmigoMateProposedFromCount.nMsgID)
                {
                    throw new XDRException("AnsAmigoMateProposedFromCount.Load() - Invalid message identifier");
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
