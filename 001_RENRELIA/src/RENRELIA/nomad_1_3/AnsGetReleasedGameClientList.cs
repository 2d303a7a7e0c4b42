/*
 * Reads and writes an answer message holding a header and a list of GameClient records. The three
 * methods share a layout: the identifier when the sub-message flag is false, the header, a 4-byte
 * big-endian count, then every record in order. GetLength must add up exactly what Save writes,
 * and Load reads it back in the same order, checking the identifier first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class AnsGetReleasedGameClientList : IMessage
   {
      /// <summary>
      /// Top-level marker that Load compares and rejects with XDRException on mismatch.
      /// </summary>
      public const int nMsgID = (int) 255174074;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public AnsGetReleasedGameClientList()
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
         return "AnsGetReleasedGameClientList";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         nLength += Serializer.GetMessageLength(header);
         // The count is 4 bytes, written raw by Save. Three records add three GameClient lengths
         // after it.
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
         // Written before the records so that Load knows how many to read.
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
               throw new XDRException("AnsGetReleasedGameClientList.Load() - Invalid message identifier");
            }
         }
         Serializer.LoadMessage(stream, header);
         // Emptied first so that the stream alone decides the contents.
         gameClientList.Clear();
         // The loop is skipped when the count is zero or negative.
         int nGameClientListSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameClientListSize1;i++)
         {
            // A fresh GameClient is created per record and filled in place.
            GameClient data = new GameClient();
            Serializer.LoadMessage(stream, data);
            gameClientList.Add(data);
         }
      }

      /// <summary>
      /// Shared by GetLength, Save and Load to drop or keep the identifier.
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
   } // AnsGetReleasedGameClientList
}
