/*
 * Represents a reply with a header, a list of strings and a return message, encoded as identifier,
 * header, four-byte count, each UTF-8 string, then the return message. GetLength predicts the
 * exact byte size Save will produce, and Load reads the same fields back in order. The sub-message
 * flag, set before either call, drops the identifier so the message can be nested inside another.
 */
using System;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoMateProposedToList : IMessage
    {
        public const int nMsgID = 169772314;
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Written and read as UTF-8 strings. Their encoded byte lengths, not their character
        /// counts, go into GetLength.
        /// </summary>
        public System.Collections.Generic.List<string> opponents = new System.Collections.Generic.List<string>();
        public string returnMessage;
        /// <summary>
        /// Writer and reader must agree on this flag, or the reader misreads the header by four
        /// bytes.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoMateProposedToList()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoMateProposedToList";
        }
        
        override public int GetLength()
        {
            int nIndex = 0;
            if (!bSubMessageFlag)
            {
                nIndex += Serializer.GetIntLength(nMsgID);
            }
            nIndex += Serializer.GetMessageLength(header);
            /* get length of array opponents */
            nIndex += 4;
            foreach (string temp in opponents)
            {
                nIndex += Serializer.GetStringLength(temp, "utf-8");
            }
            nIndex += Serializer.GetStringLength(returnMessage, "utf-8");
            return nIndex;
        }
        
        override public void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoMateProposedToList.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            // The count goes first so the reader knows where the list of strings ends and the
            // return message begins.
            stream.Write(IPAddress.HostToNetworkOrder(opponents.Count));
            foreach (string temp in opponents)
            {
                Serializer.SaveString(stream, temp, "utf-8");
            }
            Serializer.SaveString(stream, returnMessage, "utf-8");
        }
        
        override public void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nCurMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nCurMsgID != AnsAmigoMateProposedToList.nMsgID)
                {
                    throw new XDRException("AnsAmigoMateProposedToList.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            /* read array item into opponents */
            opponents.Clear();
            int nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                string temp = Serializer.LoadString(stream, "utf-8");
                opponents.Add(temp);
            }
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
