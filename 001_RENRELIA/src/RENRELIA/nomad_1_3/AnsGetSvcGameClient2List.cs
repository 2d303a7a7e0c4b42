/*
 * Reads and writes an answer message made of a header and a list of GameClient2 records.
 * GetLength, Save and Load follow one order: the optional identifier, the header, a 32-bit count
 * in network byte order, then each record. The sub-message flag turns the identifier off in all
 * three, so writer and reader must agree on it. Load rebuilds the list and throws on a top-level
 * identifier that does not match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class AnsGetSvcGameClient2List : IMessage
   {
      /// <summary>
      /// Written first in top-level form and verified in Load.
      /// </summary>
      public const int nMsgID = (int) 242486394;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public AnsGetSvcGameClient2List()
      {
         bSubMessageFlag = false;
      }

      public AnsHeader header = new AnsHeader();
      public List<GameClient2> gameClientList = new List<GameClient2>();
   
      override public int GetID()
      {
         return nMsgID;
      }
   
      override public string GetName()
      {
         return "AnsGetSvcGameClient2List";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         nLength += Serializer.GetMessageLength(header);
         // The count takes 4 bytes because Save writes it with BinaryWriter.Write(int). An empty
         // list adds nothing past those 4 bytes.
         nLength += 4;
         foreach (IMessage _element in gameClientList)
         {
            IMessage element = (IMessage)_element;
            nLength += Serializer.GetMessageLength(element);
         }
         return nLength;
      }

      override public void Save(BinaryWriter stream)
      {
         if (bSubMessageFlag == false)
         {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
         }
         Serializer.SaveMessage(stream, header);
         // HostToNetworkOrder gives a big-endian count, which Load undoes.
         stream.Write(IPAddress.HostToNetworkOrder(gameClientList.Count));
         foreach (IMessage _element in gameClientList)
         {
            IMessage element = (IMessage)_element;
            Serializer.SaveMessage(stream, element);
         }
      }

      override public void Load(BinaryReader stream)
      {
         if (bSubMessageFlag == false)
         {
            int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
            {
               throw new XDRException("AnsGetSvcGameClient2List.Load() - Invalid message identifier");
            }
         }
         Serializer.LoadMessage(stream, header);
         // Cleared so that a reused instance holds only the newly read records.
         gameClientList.Clear();
         // A zero or negative count leaves the list empty.
         int nGameClientListSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameClientListSize1;i++)
         {
            // Each element is a new object, so the records are independent of each other.
            GameClient2 data = new GameClient2();
            Serializer.LoadMessage(stream, data);
            gameClientList.Add(data);
         }
      }

      /// <summary>
      /// When set, the encoding begins with the header instead of the identifier.
      /// </summary>
      bool bSubMessageFlag;
      override public void SetSubMessageFlag(bool bSubMessageFlag)
      {
         this.bSubMessageFlag = bSubMessageFlag;
      }
   
      override public bool GetSubMessageFlag()
      {
         return bSubMessageFlag;
      }
   } // AnsGetSvcGameClient2List
}
