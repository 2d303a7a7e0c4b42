/*
 * Holds a reply with a header, a list of plain strings and a return message, and converts it to
 * and from a binary stream. The layout is the optional identifier, the header, a four-byte count,
 * each string in UTF-8, then the return message. GetLength computes that exact size, and Save and
 * Load follow the same order. The sub-message flag removes the identifier on both sides when the
 * message is nested.
 */
using System;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoMateProposedFromList : IMessage
    {
        public const int nMsgID = 127205194;
        public AnsHeader header = new AnsHeader();
        /// <summary>
        /// Each entry is stored as a UTF-8 string. GetLength sums the encoded sizes, so non-ASCII
        /// text is counted in bytes rather than characters.
        /// </summary>
        public System.Collections.Generic.List<string> opponents = new System.Collections.Generic.List<string>();
        public string returnMessage;
        /// <summary>
        /// Must be set identically by writer and reader, since it decides whether the first four
        /// bytes are the identifier.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoMateProposedFromList()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoMateProposedFromList";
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
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoMateProposedFromList.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            // The count is in network byte order and tells Load how many strings to read before
            // the return message.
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
                if (nCurMsgID != AnsAmigoMateProposedFromList.nMsgID)
                {
                    throw new XDRException("AnsAmigoMateProposedFromList.Load() - Invalid message identifier");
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
