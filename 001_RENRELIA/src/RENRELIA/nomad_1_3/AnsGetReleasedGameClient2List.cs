/*
 * Reads and writes an answer message holding a header and a count-prefixed list of GameClient2
 * records. GetLength, Save and Load share one field order: an optional identifier, the header, a
 * big-endian 32-bit count, then each record in list order. A sub-message flag leaves out the
 * leading identifier in all three methods, so the writer and the reader must agree on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class AnsGetReleasedGameClient2List : IMessage
   {
      /// <summary>
      /// Prefixes the top-level encoding. Load rejects any other value with an XDRException.
      /// </summary>
      public const int nMsgID = (int) 47028362;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public AnsGetReleasedGameClient2List()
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
         return "AnsGetReleasedGameClient2List";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         nLength += Serializer.GetMessageLength(header);
         // Covers the 4-byte count that Save writes raw. With an empty list, only identifier,
         // header and these 4 bytes count.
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
         // The count is written in network byte order so that Load can turn it back with
         // NetworkToHostOrder.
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
               throw new XDRException("AnsGetReleasedGameClient2List.Load() - Invalid message identifier");
            }
         }
         Serializer.LoadMessage(stream, header);
         // The list is cleared first, so loading into a reused object replaces the old records
         // instead of adding to them.
         gameClientList.Clear();
         // A zero or negative count makes the loop run no times.
         int nGameClientListSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameClientListSize1;i++)
         {
            // A fresh record is created for each element, so list entries never share an instance.
            GameClient2 data = new GameClient2();
            Serializer.LoadMessage(stream, data);
            gameClientList.Add(data);
         }
      }

      /// <summary>
      /// Decides whether the identifier is written, counted and expected.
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
   } // AnsGetReleasedGameClient2List
}
