/*
 * Holds a reply with a header, a list of relation results and a return message, and serializes it
 * as identifier, header, result count, each result, then a UTF-8 string. GetLength sums exactly
 * what Save writes, and Load reads the same fields back in order, so all three must change
 * together. Setting the sub-message flag beforehand removes the identifier on both sides when the
 * message is embedded in another.
 */
using System;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoProposeMates : IMessage
    {
        /// <summary>
        /// The first four bytes of a standalone encoding, in network byte order. Load verifies it
        /// before reading anything else.
        /// </summary>
        public const int nMsgID = 164880538;
        public AnsHeader header = new AnsHeader();
        public System.Collections.Generic.List<RelationResult> opponentsList = new System.Collections.Generic.List<RelationResult>();
        public string returnMessage;
        /// <summary>
        /// Defaults to false. Writer and reader must use the same value, or every field after it
        /// shifts by four bytes.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoProposeMates()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoProposeMates";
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
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoProposeMates.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            // The count comes before the results because nothing else in the stream marks where
            // the list ends.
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
                if (nCurMsgID != AnsAmigoProposeMates.nMsgID)
                {
                    throw new XDRException("AnsAmigoProposeMates.Load() - Invalid message identifier");
                }
            }
            Serializer.LoadMessage(stream, header);
            /* read array item into opponentsList */
            opponentsList.Clear();
            int nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int nIndex = 0; nIndex < nCount; nIndex++)
            {
                // Each entry is a new object filled from the stream and then added, so entries do
                // not share state.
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
