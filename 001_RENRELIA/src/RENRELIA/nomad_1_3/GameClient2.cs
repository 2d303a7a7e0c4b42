/*
 * Reads and writes one record made of a nested GameInfo, an integer and five strings encoded as
 * UTF-8. GetLength, Save and Load handle the fields in the same order: the optional identifier,
 * info, osNo, bundleId, customUrl, statusCode, marketUrl, reserved. The order is the wire format
 * itself, because nothing in the stream names a field. The sub-message flag drops the identifier
 * and must match on both sides.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class GameClient2 : IMessage
   {
      /// <summary>
      /// Written first only in standalone form, and Load throws on any other value.
      /// </summary>
      public const int nMsgID = (int) 104442938;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public GameClient2()
      {
         bSubMessageFlag = false;
      }

      /// <summary>
      /// Pre-created so that Load can fill it in place through Serializer.LoadMessage.
      /// </summary>
      public GameInfo info = new GameInfo();
      public int osNo;
      public string bundleId;
      public string customUrl;
      public string statusCode;
      public string marketUrl;
      public string reserved;
   
      override public int GetID()
      {
         return nMsgID;
      }
   
      override public string GetName()
      {
         return "GameClient2";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         // The nested info comes first. GetLength, Save and Load must keep this field order,
         // because every later field is read by position alone.
         nLength += Serializer.GetMessageLength(info);
         nLength += Serializer.GetIntLength(osNo);
         // Each string is measured with the same "utf-8" encoding used by SaveString, so the
         // computed size matches the bytes written.
         nLength += Serializer.GetStringLength(bundleId, "utf-8");
         nLength += Serializer.GetStringLength(customUrl, "utf-8");
         nLength += Serializer.GetStringLength(statusCode, "utf-8");
         nLength += Serializer.GetStringLength(marketUrl, "utf-8");
         nLength += Serializer.GetStringLength(reserved, "utf-8");
         return nLength;
      }

      override public void Save(BinaryWriter stream)
      {
         if (bSubMessageFlag == false)
         {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
         }
         // Save writes the fields in exactly the order that GetLength measured them.
         Serializer.SaveMessage(stream, info);
         Serializer.SaveInt(stream, osNo);
         Serializer.SaveString(stream, bundleId, "utf-8");
         Serializer.SaveString(stream, customUrl, "utf-8");
         Serializer.SaveString(stream, statusCode, "utf-8");
         Serializer.SaveString(stream, marketUrl, "utf-8");
         Serializer.SaveString(stream, reserved, "utf-8");
      }

      override public void Load(BinaryReader stream)
      {
         if (bSubMessageFlag == false)
         {
            int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
            {
               throw new XDRException("GameClient2.Load() - Invalid message identifier");
            }
         }
         // Info is loaded into the existing object, while the integer and strings are replaced
         // with the values read.
         Serializer.LoadMessage(stream, info);
         osNo = Serializer.LoadInt(stream);
         bundleId = Serializer.LoadString(stream, "utf-8");
         customUrl = Serializer.LoadString(stream, "utf-8");
         statusCode = Serializer.LoadString(stream, "utf-8");
         marketUrl = Serializer.LoadString(stream, "utf-8");
         reserved = Serializer.LoadString(stream, "utf-8");
      }

      /// <summary>
      /// When true, the identifier is left out of size, write and read.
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
   } // GameClient2
}
