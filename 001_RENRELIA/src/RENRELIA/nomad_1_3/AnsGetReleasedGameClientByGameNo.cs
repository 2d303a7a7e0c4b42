/*
 * Reads and writes an answer message with a header, a list of integer game numbers and a map from
 * integer keys to GameClient records. GetLength, Save and Load all walk the same sequence: the
 * optional identifier, the header, the list count and items, then the map count and each key
 * followed by its record. The sub-message flag is shared state read by all three and removes the
 * identifier when set. Load replaces both collections and throws when a top-level identifier
 * differs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class AnsGetReleasedGameClientByGameNo : IMessage
   {
      /// <summary>
      /// Leads the stream in top-level form and is compared in Load.
      /// </summary>
      public const int nMsgID = (int) 246832858;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public AnsGetReleasedGameClientByGameNo()
      {
         bSubMessageFlag = false;
      }

      public AnsHeader header = new AnsHeader();
      public List<int> gameNoList = new List<int>();
      /// <summary>
      /// Entries are written in the dictionary's enumeration order, which GetLength and Save both
      /// follow. Load's Add throws on a duplicate key from the stream.
      /// </summary>
      public Dictionary<int, GameClient> gameClientMap = new Dictionary<int, GameClient>();
   
      override public int GetID()
      {
         return nMsgID;
      }
   
      override public string GetName()
      {
         return "AnsGetReleasedGameClientByGameNo";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         nLength += Serializer.GetMessageLength(header);
         // Counts the 4 bytes of the list count, which Save writes directly rather than through
         // the Serializer.
         nLength += 4;
         foreach (int element in gameNoList)
         {
            nLength += Serializer.GetIntLength(element);
         }
         // This is the map count, 4 bytes again. With no numbers and no entries, the body is
         // header plus 8 bytes.
         nLength += 4;
         foreach (KeyValuePair<int, GameClient> element in gameClientMap)
         {
            nLength += Serializer.GetIntLength(element.Key);
            nLength += Serializer.GetMessageLength(element.Value);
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
         stream.Write(IPAddress.HostToNetworkOrder(gameNoList.Count));
         foreach (int element in gameNoList)
         {
            Serializer.SaveInt(stream, element);
         }
         // Each key is written just before its record, so the reader can pair them without
         // separators.
         stream.Write(IPAddress.HostToNetworkOrder(gameClientMap.Count));
         foreach (KeyValuePair<int, GameClient> element in gameClientMap)
         {
            Serializer.SaveInt(stream, element.Key);
            Serializer.SaveMessage(stream, element.Value);
         }
      }

      override public void Load(BinaryReader stream)
      {
         if (bSubMessageFlag == false)
         {
            int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
            {
               throw new XDRException("AnsGetReleasedGameClientByGameNo.Load() - Invalid message identifier");
            }
         }
         Serializer.LoadMessage(stream, header);
         gameNoList.Clear();
         // A zero or negative count yields an empty list.
         int nGameNoListSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameNoListSize1;i++)
         {
            int data = Serializer.LoadInt(stream);
            gameNoList.Add(data);
         }
         // Clearing keeps a reused instance from mixing earlier entries with the new ones.
         gameClientMap.Clear();
         int nGameClientMapSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameClientMapSize1;i++)
         {
            int key = Serializer.LoadInt(stream);
            // Each value is a new GameClient filled from the stream before it is added under its
            // key.
            GameClient value = new GameClient();
            Serializer.LoadMessage(stream, value);
            gameClientMap.Add(key, value);
         }
      }

      /// <summary>
      /// When true, the identifier is skipped in size, write and read alike.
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
   } // AnsGetReleasedGameClientByGameNo
}
