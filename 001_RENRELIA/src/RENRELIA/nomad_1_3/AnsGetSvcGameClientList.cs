/*
 * Reads and writes an answer message of a header and a list of GameClient records. GetLength adds
 * up the optional identifier, the header, 4 bytes for the count and every record's length, which
 * are the pieces Save writes in that order. Load reads them back the same way, throws when a
 * top-level identifier differs, and replaces the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class AnsGetSvcGameClientList : IMessage
   {
      /// <summary>
      /// Leading marker for the standalone form and checked during Load.
      /// </summary>
      public const int nMsgID = (int) 70033962;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public AnsGetSvcGameClientList()
      {
         bSubMessageFlag = false;
      }

      public AnsHeader header = new AnsHeader();
      public List<GameClient> gameClientList = new List<GameClient>();
   
      override public int GetID()
      {
         return nMsgID;
      }
   
      override public string GetName()
      {
         return "AnsGetSvcGameClientList";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         nLength += Serializer.GetMessageLength(header);
         // Matches the raw 4-byte count in Save. For two records, the total is identifier, header,
         // 4 and two GameClient lengths.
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
         // The count comes before the records, and this is all Load has to tell how many follow.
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
               throw new XDRException("AnsGetSvcGameClientList.Load() - Invalid message identifier");
            }
         }
         Serializer.LoadMessage(stream, header);
         // Clearing first means a read that fails part-way keeps only the records loaded so far.
         gameClientList.Clear();
         // The loop does not run when the count is zero or negative.
         int nGameClientListSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameClientListSize1;i++)
         {
            // A new GameClient is created for each record and filled from the stream.
            GameClient data = new GameClient();
            Serializer.LoadMessage(stream, data);
            gameClientList.Add(data);
         }
      }

      /// <summary>
      /// Shared by size, write and read to include or leave out the identifier.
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
   } // AnsGetSvcGameClientList
}
