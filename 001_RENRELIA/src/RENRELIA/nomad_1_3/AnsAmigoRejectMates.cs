/*
 * Carries a reply made of a header, a list of relation results and a return message. It encodes
 * them as optional identifier, header, four-byte count, each result, then a UTF-8 string.
 * GetLength, Save and Load follow this one order, so a field changed in one must change in all.
 * The sub-message flag, set through SetSubMessageFlag, makes all three skip the identifier when
 * the message is nested.
 */
using System;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoRejectMates : IMessage
    {
        /// <summary>
        /// Compared on load after conversion from network byte order. A different value throws
        /// XDRException.
        /// </summary>
        public const int nMsgID = 190640826;
        public AnsHeader header = new AnsHeader();
        public System.Collections.Generic.List<RelationResult> opponentsList = new System.Collections.Generic.List<RelationResult>();
        public string returnMessage;
        /// <summary>
        /// False for a new instance, so it writes and expects its own identifier unless marked as
        /// nested.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoRejectMates()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoRejectMates";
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
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoRejectMates.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            // The count is written in network byte order ahead of the items so the reader can
            // rebuild the list with the same length.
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
                if (nCurMsgID != AnsAmigoRejectMates.nMsgID)
                {
                    throw new XDRException("AnsAmigoRejectMates.Load() - Invalid message identifier");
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
