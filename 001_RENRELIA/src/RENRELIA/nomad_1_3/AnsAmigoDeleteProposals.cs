/*
 * Represents a reply with a header, a list of relation results and a return message, and encodes
 * it in a fixed field order: identifier, header, count, results, UTF-8 string. GetLength adds up
 * the same pieces that Save emits, and Load consumes them in that order, so all three must stay
 * aligned. With the sub-message flag set, the leading identifier is neither written nor verified,
 * which lets this message be embedded in an enclosing one.
 */
using System;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoDeleteProposals : IMessage
    {
        /// <summary>
        /// Compared on load after conversion from network byte order. A mismatch throws
        /// XDRException before any field is read.
        /// </summary>
        public const int nMsgID = 174757210;
        public AnsHeader header = new AnsHeader();
        public System.Collections.Generic.List<RelationResult> opponentsList = new System.Collections.Generic.List<RelationResult>();
        public string returnMessage;
        /// <summary>
        /// False unless SetSubMessageFlag changes it. When true, GetLength, Save and Load all drop
        /// the four identifier bytes.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoDeleteProposals()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoDeleteProposals";
        }
        
        override public int GetLength()
        {
            int nIndex = 0;
            if (!bSubMessageFlag)
            {
                nIndex += Serializer.GetIntLength(nMsgID);
            }
            nIndex += Serializer.GetMessageLength(header);
            /* get length of array opponentsList */
            nIndex += 4;
            foreach (IMessage temp in opponentsList)
            {
                nIndex += Serializer.GetMessageLength(temp);
            }
            nIndex += Serializer.GetStringLength(returnMessage, "utf-8");
            return nIndex;
        }
        
        override public void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag)
            {
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoDeleteProposals.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            // The count is written in network byte order so Load can rebuild the list with the
            // same number of entries.
            stream.Write(IPAddress.HostToNetworkOrder(opponentsList.Count));
            foreach (IMessage temp in opponentsList)
            {
                Serializer.SaveMessage(stream, temp);
            }
            Serializer.SaveString(stream, returnMessage, "utf-8");
        }
        
        override public void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nCurMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nCurMsgID != AnsAmigoDeleteProposals.nMsgID)
                {
                    throw new XDRException("AnsAmigoDeleteProposals.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            /* read array item into opponentsList */
            opponentsList.Clear();
            int nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                RelationResult temp = new RelationResult();
                Serializer.LoadMessage(stream, temp);
                opponentsList.Add(temp);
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
