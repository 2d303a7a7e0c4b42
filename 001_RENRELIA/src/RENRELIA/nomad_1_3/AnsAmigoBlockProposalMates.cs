/*
 * Holds a reply with a header, a list of relation results and a return message, and serializes it
 * as identifier, header, result count, each result, then a UTF-8 string. GetLength predicts the
 * byte size of exactly what Save writes, and Load reads the fields back in the same sequence. If
 * one of the three changes, the others must change with it. When the sub-message flag is true, the
 * identifier is skipped on both write and read so the message can be nested inside another.
 */
using System;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoBlockProposalMates : IMessage
    {
        /// <summary>
        /// Leads every standalone encoding in network byte order. Load checks it to catch a stream
        /// holding some other message.
        /// </summary>
        public const int nMsgID = 220261946;
        public AnsHeader header = new AnsHeader();
        public System.Collections.Generic.List<RelationResult> opponentsList = new System.Collections.Generic.List<RelationResult>();
        public string returnMessage;
        /// <summary>
        /// Set through SetSubMessageFlag. The flag must match on the writing and reading sides, or
        /// every following field is read four bytes off.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoBlockProposalMates()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoBlockProposalMates";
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
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoBlockProposalMates.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            // The count is written before the items because the receiving side has no other way to
            // know where the list ends.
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
                if (nCurMsgID != AnsAmigoBlockProposalMates.nMsgID)
                {
                    throw new XDRException("AnsAmigoBlockProposalMates.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            /* read array item into opponentsList */
            opponentsList.Clear();
            int nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                // A fresh object per entry, so the loaded results do not share state with one
                // another.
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
