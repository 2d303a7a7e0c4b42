/*
 * Serializes two messages: a game description record (number, name, an id string, an admin member
 * number, a redirection URL, two icon strings and reserved text) and a client record. The client
 * record embeds a GameInfo, followed by an OS number, a bundle id, a custom URL, a status code and
 * reserved text. GameClient handles its nested GameInfo through Serializer's message helpers, so
 * its length, save and load each include GameInfo's own share. Both types follow the same rules:
 * an optional network-order identifier controlled by the sub-message flag, fields in a fixed
 * order, and an identifier check in Load that throws XDRException. Neither type holds a
 * collection, so a length is simply the sum of the field lengths.
 */
using System;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3 {
    public sealed class GameInfo : IMessage {
        public const int nMsgID = 28960538;
        private bool bSubMessageFlag;

        #region USER ATTRIBUTES.
        public int gameNo;
        public String gameName;
        public String gameId;
        public long adminMemberNo;
        public String redirectionUrl;
        public String gameIconS;
        public String gameIconL;
        public String reserved;
        #endregion

        public GameInfo() {
            this.bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override String GetName() {
            return "GameInfo";
        }

        public override int GetLength() {
            int nLength = 0;

            // The identifier is counted only when it will also be written, so that GetLength
            // matches what Save emits.
            if (!this.bSubMessageFlag) {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            // Each term must correspond to exactly one write in Save. Adding a field without
            // adding its length here would make the reported size disagree with the bytes actually
            // written.
            nLength += Serializer.GetIntLength(this.gameNo);
            nLength += Serializer.GetStringLength(this.gameName, "utf-8");
            nLength += Serializer.GetStringLength(this.gameId, "utf-8");
            // adminMemberNo is a long, so it uses the long length helper, matching SaveLong in
            // Save and LoadLong in Load.
            nLength += Serializer.GetLongLength(this.adminMemberNo);
            nLength += Serializer.GetStringLength(this.redirectionUrl, "utf-8");
            nLength += Serializer.GetStringLength(this.gameIconS, "utf-8");
            nLength += Serializer.GetStringLength(this.gameIconL, "utf-8");
            nLength += Serializer.GetStringLength(this.reserved, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream) {
            if (!this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

            // This is the wire order. Adding or moving a field means changing Save, Load and
            // GetLength together, on both sender and receiver.
            Serializer.SaveInt(stream, this.gameNo);
            Serializer.SaveString(stream, this.gameName, "utf-8");
            Serializer.SaveString(stream, this.gameId, "utf-8");
            Serializer.SaveLong(stream, this.adminMemberNo);
            Serializer.SaveString(stream, this.redirectionUrl, "utf-8");
            Serializer.SaveString(stream, this.gameIconS, "utf-8");
            Serializer.SaveString(stream, this.gameIconL, "utf-8");
            Serializer.SaveString(stream, this.reserved, "utf-8");
        }

        public override void Load(BinaryReader stream) {
            if (!this.bSubMessageFlag) {
                // The four identifier bytes are already consumed when a mismatch throws.
                int nInputMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nInputMsgID != nMsgID) {
                    throw new XDRException("GameInfo.Load() - Invalid message identifier");
                }
            }

            // Reads in exactly Save's order; a single misplaced read would shift every field after
            // it.
            this.gameNo = Serializer.LoadInt(stream);
            this.gameName = Serializer.LoadString(stream, "utf-8");
            this.gameId = Serializer.LoadString(stream, "utf-8");
            this.adminMemberNo = Serializer.LoadLong(stream);
            this.redirectionUrl = Serializer.LoadString(stream, "utf-8");
            this.gameIconS = Serializer.LoadString(stream, "utf-8");
            this.gameIconL = Serializer.LoadString(stream, "utf-8");
            this.reserved = Serializer.LoadString(stream, "utf-8");
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag) {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag() {
            return this.bSubMessageFlag;
        }
    }

    public sealed class GameClient : IMessage {
        public const int nMsgID = 47012378;
        private bool bSubMessageFlag;

        #region USER ATTRIBUTES.
        /// <summary>
        /// Created up front because Load fills this existing instance in place rather than creating
        /// a new one.
        /// </summary>
        public GameInfo info = new GameInfo();
        public int osNo;
        public String bundleId;
        public String customUrl;
        public String statusCode;
        public String reserved;
        #endregion

        public GameClient() {
            this.bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override String GetName() {
            return "GameClient";
        }

        public override int GetLength() {
            int nLength = 0;

            if (!this.bSubMessageFlag) {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            // The nested length comes from GetMessageLength, so it includes whatever GameInfo
            // itself reports.
            nLength += Serializer.GetMessageLength(this.info);
            nLength += Serializer.GetIntLength(this.osNo);
            nLength += Serializer.GetStringLength(this.bundleId, "utf-8");
            nLength += Serializer.GetStringLength(this.customUrl, "utf-8");
            nLength += Serializer.GetStringLength(this.statusCode, "utf-8");
            nLength += Serializer.GetStringLength(this.reserved, "utf-8");
            return nLength;
        }

        public override void Save(BinaryWriter stream) {
            if (!this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

            // The nested GameInfo is written before osNo, so the reader must consume it first.
            Serializer.SaveMessage(stream, this.info);
            Serializer.SaveInt(stream, this.osNo);
            Serializer.SaveString(stream, this.bundleId, "utf-8");
            Serializer.SaveString(stream, this.customUrl, "utf-8");
            Serializer.SaveString(stream, this.statusCode, "utf-8");
            Serializer.SaveString(stream, this.reserved, "utf-8");
        }

        public override void Load(BinaryReader stream) {
            if (!this.bSubMessageFlag) {
                int nInputMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nInputMsgID != nMsgID) {
                    throw new XDRException("GameClient.Load() - Invalid message identifier");
                }
            }

            // Loads into the existing info object, replacing its fields.
            Serializer.LoadMessage(stream, this.info);
            this.osNo = Serializer.LoadInt(stream);
            this.bundleId = Serializer.LoadString(stream, "utf-8");
            this.customUrl = Serializer.LoadString(stream, "utf-8");
            this.statusCode = Serializer.LoadString(stream, "utf-8");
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
