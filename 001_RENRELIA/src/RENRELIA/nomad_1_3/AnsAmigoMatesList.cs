/*
 * Carries a reply with a header, a list of strings and a return message, and writes them as
 * optional identifier, header, count, UTF-8 strings, return message. GetLength adds the same
 * pieces Save writes, and Load reads them in that same sequence, so the three methods must stay in
 * step. When the sub-message flag is true, the identifier is skipped on both sides for nesting
 * inside another message.
 */
using System;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoMatesList : IMessage
    {
        /// <summary>
        /// Checked on load against the first four bytes, read in network byte order, to reject any
        /// other message type.
        /// </summary>
        public const int nMsgID = 111189098;
        public AnsHeader header = new AnsHeader();
        public System.Collections.Generic.List<string> opponents = new System.Collections.Generic.List<string>();
        public string returnMessage;
        /// <summary>
        /// False unless SetSubMessageFlag sets it. It controls the leading identifier in GetLength,
        /// Save and Load alike.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoMatesList()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoMatesList";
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
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoMatesList.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            // Written in network byte order before the strings so Load can tell how many to read.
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
                if (nCurMsgID != AnsAmigoMatesList.nMsgID)
                {
                    throw new XDRException("AnsAmigoMatesList.Load() - Invalid message identifier");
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
