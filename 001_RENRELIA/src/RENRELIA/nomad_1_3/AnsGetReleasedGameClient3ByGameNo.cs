/*
 * Reads and writes an answer message made of a header and a list of GameClient3 records. GetLength
 * adds up the same pieces that Save writes and Load reads, in this order: the message identifier
 * unless the sub-message flag is set, the header, a 32-bit count in network byte order, then the
 * records one after another. Load throws when a top-level identifier does not match and rebuilds
 * the list from scratch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class AnsGetReleasedGameClient3ByGameNo : IMessage
   {
      /// <summary>
      /// Checked on load only when the sub-message flag is false.
      /// </summary>
      public const int nMsgID = (int) 257711338;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public AnsGetReleasedGameClient3ByGameNo()
      {
         bSubMessageFlag = false;
      }

      public AnsHeader header = new AnsHeader();
      public List<GameClient3> gameClientList = new List<GameClient3>();
   
      override public int GetID()
      {
         return nMsgID;
      }
   
      override public string GetName()
      {
         return "AnsGetReleasedGameClient3ByGameNo";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         nLength += Serializer.GetMessageLength(header);
         // The 4 is for the count, which Save writes with BinaryWriter.Write(int) and not through
         // the Serializer.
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
         // An empty list writes a zero count and no records.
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
               throw new XDRException("AnsGetReleasedGameClient3ByGameNo.Load() - Invalid message identifier");
            }
         }
         Serializer.LoadMessage(stream, header);
         // Clearing first means a failed read part-way leaves only the records read before the
         // failure.
         gameClientList.Clear();
         // A negative count on the wire is treated like zero, because the loop condition fails at
         // once.
         int nGameClientListSize1 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
         for (int i = 0; i < nGameClientListSize1;i++)
         {
            // Each record is built new before it is filled, so earlier results are not
            // overwritten.
            GameClient3 data = new GameClient3();
            Serializer.LoadMessage(stream, data);
            gameClientList.Add(data);
         }
      }

      /// <summary>
      /// Shared by GetLength, Save and Load to decide whether the identifier is present.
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
   } // AnsGetReleasedGameClient3ByGameNo
}
