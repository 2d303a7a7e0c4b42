/*
 * Carries a reply made of a header, a list of relation results and a return message, and turns it
 * into a big-endian binary stream and back. GetLength, Save and Load walk the same fields in the
 * same order: the optional message identifier, the header, the element count, each element, then
 * the UTF-8 message string. SetSubMessageFlag must be called before Save or Load when the message
 * is nested, because the flag decides whether the leading identifier is written and checked. Both
 * sides must agree on it.
 */
using System;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;
using System.IO;
using System.Net;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsAmigoAcceptMates : IMessage
    {
        /// <summary>
        /// Written as the first four bytes of a standalone message. Load compares it to reject a
        /// stream that holds a different message type.
        /// </summary>
        public const int nMsgID = 90686682;
        public AnsHeader header = new AnsHeader();
        public System.Collections.Generic.List<RelationResult> opponentsList = new System.Collections.Generic.List<RelationResult>();
        public string returnMessage;
        /// <summary>
        /// False by default, so a new instance reads and writes its own identifier. It is true only
        /// when the message is embedded in another one.
        /// </summary>
        private bool bSubMessageFlag;
        
        public AnsAmigoAcceptMates()
        {
            bSubMessageFlag = false;
        }
        
        override public int GetID()
        {
            return nMsgID;
        }
        
        override public string GetName()
        {
            return "AnsAmigoAcceptMates";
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
                stream.Write(IPAddress.HostToNetworkOrder(AnsAmigoAcceptMates.nMsgID));
            }
            Serializer.SaveMessage(stream, header);
            // The count comes before the items so Load knows how many results to read. Like the
            // identifier, it is in network byte order.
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
                if (nCurMsgID != AnsAmigoAcceptMates.nMsgID)
                {
                    throw new XDRException("AnsAmigoAcceptMates.Load() - Invalid message identifier");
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
