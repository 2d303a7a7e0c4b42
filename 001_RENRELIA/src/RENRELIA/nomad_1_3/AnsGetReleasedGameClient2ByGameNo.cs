/*
 * Reads and writes an answer message made of a header, a list of integer game numbers and a map
 * from integer keys to GameClient2 records, using a BinaryWriter and a BinaryReader. GetLength,
 * Save and Load walk the same fields in the same order: an optional message identifier, the
 * header, a count-prefixed list, then a count-prefixed run of key and value pairs. The sub-message
 * flag is read by all three and decides whether the identifier is present. Both the writing side
 * and the reading side must set it the same way before Save or Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class AnsGetReleasedGameClient2ByGameNo : IMessage
   {
      /// <summary>
      /// Written first when the message stands alone, and compared on load, where a different value
      /// makes Load throw.
      /// </summary>
      public const int nMsgID = (int) 142175082;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public AnsGetReleasedGameClient2ByGameNo()
      {
         bSubMessageFlag = false;
      }

      public AnsHeader header = new AnsHeader();
      public List<int> gameNoList = new List<int>();
      /// <summary>
      /// Save writes the entries in the dictionary's enumeration order. Load uses Add, so a
      /// repeated key in the input throws ArgumentException and leaves the map partly filled.
      /// </summary>
      public Dictionary<int, GameClient2> gameClientMap = new Dictionary<int, GameClient2>();
   
      override public int GetID()
      {
         return nMsgID;
      }
   
      override public string GetName()
      {
         return "AnsGetReleasedGameClient2ByGameNo";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         nLength += Serializer.GetMessageLength(header);
         // The list count takes 4 bytes because Save writes it directly as a 32-bit int rather
         // than through the Serializer, so this constant must match that write.
         nLength += 4;
         foreach (int element in gameNoList)
         {
            nLength += Serializer.GetIntLength(element);
         }
         // The map count is also 4 bytes. With two game numbers and one entry, the total is
         // identifier, header, 4, two int lengths, 4, then one key length plus one GameClient2
         // length.
         nLength += 4;
         foreach (KeyValuePair<int, GameClient2> element in gameClientMap)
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
         // A count of zero still writes 4 bytes, so an empty list costs only the count.
         stream.Write(IPAddress.HostToNetworkOrder(gameNoList.Count));
         foreach (int element in gameNoList)
         {
            Serializer.SaveInt(stream, element);
         }
         stream.Write(IPAddress.HostToNetworkOrder(gameClientMap.Count));
         foreach (KeyValuePair<int, GameClient2> element in gameClientMap)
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
               throw new XDRException("AnsGetReleasedGameClient2ByGameNo.Load() - Invalid message identifier");
            }
         }
         Serializer.LoadMessage(stream, header);
         gameNoList.Clear();
         // A zero or negative count skips the loop and leaves the list empty.
         int nGameNoListSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameNoListSize1;i++)
         {
            int data = Serializer.LoadInt(stream);
            gameNoList.Add(data);
         }
         // The map is cleared as well, so a reused instance holds only what this stream supplies.
         gameClientMap.Clear();
         int nGameClientMapSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameClientMapSize1;i++)
         {
            int key = Serializer.LoadInt(stream);
            GameClient2 value = new GameClient2();
            Serializer.LoadMessage(stream, value);
            gameClientMap.Add(key, value);
         }
      }

      /// <summary>
      /// When true, the identifier is left out, so the bytes start directly with the header.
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
   } // AnsGetReleasedGameClient2ByGameNo
}
