/*
 * Serializes two wire messages: a per-entry record holding a member number, a bucket name, a value
 * string and a result code, and a reply that carries a response header, a game number and a
 * counted list of those records. Each type writes its fields in a fixed order in Save, reads them
 * back in the same order in Load, and reports the same byte total from GetLength, so the three
 * methods must always change together. When the sub-message flag is false, each message starts
 * with its 4-byte identifier in network byte order, and Load rejects any other identifier with an
 * XDRException. A list goes on the wire as a 4-byte count followed by its elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3 {
    public sealed class GameBucketInfo : IMessage {
        public const int nMsgID = 202589178;
        /// <summary>
        /// False after construction. When set to true, the identifier is neither written nor
        /// checked, so the caller must frame the message itself.
        /// </summary>
        private bool bSubMessageFlag;

        // data members
        public long memberNo;
        public String bucketName;
        public String value;
        public int resultCode;

        public GameBucketInfo() {
            this.bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override String GetName() {
            return "GameBucketInfo";
        }

        public override int GetLength() {
            int nLength = 0;

            // The identifier is counted only in the case where Save writes it, which keeps
            // GetLength equal to the number of bytes Save emits.
            if (!this.bSubMessageFlag) {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetLongLength(this.memberNo);
            nLength += Serializer.GetStringLength(this.bucketName, "utf-8");
            nLength += Serializer.GetStringLength(this.value, "utf-8");
            nLength += Serializer.GetIntLength(this.resultCode);

            return nLength;
        }

        public override void Save(BinaryWriter stream) {
            if (!this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

            // These writes set the wire order of the fields. Load reads them back in exactly this
            // order, so moving one write shifts every field that follows it.
            Serializer.SaveLong(stream, this.memberNo);
            Serializer.SaveString(stream, this.bucketName, "utf-8");
            Serializer.SaveString(stream, this.value, "utf-8");
            Serializer.SaveInt(stream, this.resultCode);
        }

        public override void Load(BinaryReader stream) {
            if (!this.bSubMessageFlag) {
                // Reads the raw 4 bytes and converts them from network order, which mirrors the
                // HostToNetworkOrder write in Save.
                int nInputMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nInputMsgID != nMsgID) {
                    throw new XDRException("GameBucketInfo.Load() - Invalid message identifier");
                }
            }

            this.memberNo = Serializer.LoadLong(stream);
            this.bucketName = Serializer.LoadString(stream, "utf-8");
            this.value = Serializer.LoadString(stream, "utf-8");
            this.resultCode = Serializer.LoadInt(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag) {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag() {
            return this.bSubMessageFlag;
        }
    }

    public sealed class AnsGetGameBucketList : IMessage {
        public const int nMsgID = 159820714;
        private bool bSubMessageFlag;

        // data members
        public AnsHeader header = new AnsHeader();
        public int gameNo;
        /// <summary>
        /// Created empty so that Save, GetLength and Load can work on it directly, without first
        /// allocating a list.
        /// </summary>
        public List<GameBucketInfo> gameBucketList = new List<GameBucketInfo>();

        public AnsGetGameBucketList() {
            this.bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override String GetName() {
            return "AnsGetGameBucketList";
        }

        public override int GetLength() {
            int nLength = 0;

            if (!this.bSubMessageFlag) {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(this.header);
            nLength += Serializer.GetIntLength(this.gameNo);
            // The 4 covers the count prefix that Save writes with stream.Write(int), which is
            // always four bytes whatever the list size. With an empty list the total is the
            // identifier, the header, gameNo and these 4 bytes.
            nLength += 4; // length of gameBucketList

            foreach (IMessage value in this.gameBucketList) {
                nLength += Serializer.GetMessageLength(value);
            }

            return nLength;
        }

        public override void Save(BinaryWriter stream) {
            if (!this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

            Serializer.SaveMessage(stream, this.header);
            Serializer.SaveInt(stream, this.gameNo);

            // The count is written directly in network order rather than through Serializer. Load
            // reads it back the same way, with ReadInt32 and NetworkToHostOrder.
            stream.Write(IPAddress.HostToNetworkOrder(this.gameBucketList.Count));
            foreach (IMessage value in this.gameBucketList) {
                Serializer.SaveMessage(stream, value);
            }
        }

        public override void Load(BinaryReader stream) {
            if (!this.bSubMessageFlag) {
                int nInputMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nInputMsgID != nMsgID) {
                    throw new XDRException("AnsGetGameBucketList.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, this.header);
            this.gameNo = Serializer.LoadInt(stream);

            // Cleared first so that loading into a reused instance replaces the old entries
            // instead of appending to them.
            this.gameBucketList.Clear();
            // Counts down from the received count, creating a fresh GameBucketInfo for each
            // element. A count of 2 reads two records; a count of zero or less reads none and
            // leaves the list empty.
            for (int i = IPAddress.NetworkToHostOrder(stream.ReadInt32()); i > 0; i--) {
                GameBucketInfo value = new GameBucketInfo();
                Serializer.LoadMessage(stream, value);
                this.gameBucketList.Add(value);
            }
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag) {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag() {
            return this.bSubMessageFlag;
        }
    }
}
