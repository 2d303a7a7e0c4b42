/*
 * Reads and writes one record of four UTF-8 strings: marketUrl, osType, deviceType and marketType.
 * GetLength, Save and Load handle these fields in that order, after an identifier that appears
 * only when the sub-message flag is false. No tags are written, so the field order is the wire
 * format and must stay the same in all three methods.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
   public sealed class GameClient3 : IMessage
   {
      /// <summary>
      /// Leads the standalone form, and Load throws XDRException if the value read differs.
      /// </summary>
      public const int nMsgID = (int) 257084906;
   
      /// <summary>
      /// 기본 생성자
      /// </summary>
      public GameClient3()
      {
         bSubMessageFlag = false;
      }

      public string marketUrl;
      public string osType;
      public string deviceType;
      public string marketType;
   
      override public int GetID()
      {
         return nMsgID;
      }
   
      override public string GetName()
      {
         return "GameClient3";
      }
   
      override public int GetLength()
      {
         int nLength = 0;
      
         if (bSubMessageFlag == false)
         {
            nLength += Serializer.GetIntLength(nMsgID);
         }
         // Every string is measured with "utf-8", the same encoding that Save and Load pass, so
         // the length matches the bytes written.
         nLength += Serializer.GetStringLength(marketUrl, "utf-8");
         nLength += Serializer.GetStringLength(osType, "utf-8");
         nLength += Serializer.GetStringLength(deviceType, "utf-8");
         nLength += Serializer.GetStringLength(marketType, "utf-8");
         return nLength;
      }

      override public void Save(BinaryWriter stream)
      {
         if (bSubMessageFlag == false)
         {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
         }
         // Save writes the strings in the same order that GetLength measures them.
         Serializer.SaveString(stream, marketUrl, "utf-8");
         Serializer.SaveString(stream, osType, "utf-8");
         Serializer.SaveString(stream, deviceType, "utf-8");
         Serializer.SaveString(stream, marketType, "utf-8");
      }

      override public void Load(BinaryReader stream)
      {
         if (bSubMessageFlag == false)
         {
            int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != nMsgID)
            {
               throw new XDRException("GameClient3.Load() - Invalid message identifier");
            }
         }
         // Reading happens by position, so swapping two of these lines would put each value into
         // the wrong field.
         marketUrl = Serializer.LoadString(stream, "utf-8");
         osType = Serializer.LoadString(stream, "utf-8");
         deviceType = Serializer.LoadString(stream, "utf-8");
         marketType = Serializer.LoadString(stream, "utf-8");
      }

      /// <summary>
      /// Decides whether the identifier is counted, written and expected.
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
   } // GameClient3
}
