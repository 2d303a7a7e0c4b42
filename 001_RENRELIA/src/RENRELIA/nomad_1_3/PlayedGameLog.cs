/*
 * Serializes a record holding a game number and three strings (first login time, last login time
 * and reserved text), in a fixed field order. When the sub-message flag is false, the record is
 * prefixed with its network-order identifier, and Load throws XDRException if the identifier
 * differs. GetLength sums the same fields that Save writes.
 */
using System;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3 {
    public sealed class PlayedGameLog : IMessage {
        public const int nMsgID = 240473434;
        private bool bSubMessageFlag;

        #region USER ATTRIBUTES.
        public int gameNo;
        /// <summary>
        /// The login times are carried as UTF-8 strings. Nothing here parses them or checks their
        /// format, so they hold whatever the sender wrote.
        /// </summary>
        public string firstLoginTime;
        public string lastLoginTime;
        public String reserved;
        #endregion

        public PlayedGameLog() {
            this.bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override String GetName() {
            return "PlayedGameLog";
        }

        public override int GetLength() {
            int nLength = 0;

            if (!this.bSubMessageFlag) {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            // Each term mirrors one write in Save, in the same order.
            nLength += Serializer.GetIntLength(this.gameNo);
            nLength += Serializer.GetStringLength(this.firstLoginTime, "utf-8");
            nLength += Serializer.GetStringLength(this.lastLoginTime, "utf-8");
            nLength += Serializer.GetStringLength(this.reserved, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream) {
            // The identifier is left out when this record is nested as a sub-message.
            if (!this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

            Serializer.SaveInt(stream, this.gameNo);
            Serializer.SaveString(stream, this.firstLoginTime, "utf-8");
            Serializer.SaveString(stream, this.lastLoginTime, "utf-8");
            Serializer.SaveString(stream, this.reserved, "utf-8");
        }

        public override void Load(BinaryReader stream) {
            if (!this.bSubMessageFlag) {
                // When this throws, the identifier bytes have already been read from the stream.
                int nInputMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nInputMsgID != nMsgID) {
                    throw new XDRException("PlayedGameLog.Load() - Invalid message identifier");
                }
            }

            // Reads the fields in Save's order: the game number, then the three strings.
            this.gameNo = Serializer.LoadInt(stream);
            this.firstLoginTime = Serializer.LoadString(stream, "utf-8");
            this.lastLoginTime = Serializer.LoadString(stream, "utf-8");
            this.reserved = Serializer.LoadString(stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag) {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag() {
            return this.bSubMessageFlag;
        }
    }
}
