/*
 * Serializes a reply made of a response header, a game number and a counted list of GameBucketInfo
 * records. The field layout is identical to the other bucket-list replies, so only the identifier
 * prefix tells them apart on the wire. Save, Load and GetLength walk the fields in the same order,
 * and the identifier is present only when the sub-message flag is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3 {
    public sealed class AnsRemoveGameBucketList : IMessage {
        public const int nMsgID = 256422138;
        private bool bSubMessageFlag;

        // data members
        public AnsHeader header = new AnsHeader();
        public int gameNo;
        public List<GameBucketInfo> gameBucketList = new List<GameBucketInfo>();

        public AnsRemoveGameBucketList() {
            this.bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override String GetName() {
            return "AnsRemoveGameBucketList";
        }

        public override int GetLength() {
            int nLength = 0;

            if (!this.bSubMessageFlag) {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(this.header);
            nLength += Serializer.GetIntLength(this.gameNo);
            // Four bytes for the list count that Save writes with stream.Write(int). Each record
            // then adds its own message length.
            nLength += 4; // size len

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

            // The count goes first, in network order, so that Load knows how many records to read
            // before it reads any of them.
            stream.Write(IPAddress.HostToNetworkOrder(this.gameBucketList.Count));
            foreach (IMessage value in this.gameBucketList) {
                Serializer.SaveMessage(stream, value);
            }
        }

        public override void Load(BinaryReader stream) {
            if (!this.bSubMessageFlag) {
                // Because the layouts are otherwise identical, a bucket-list reply of another type
                // is rejected only by this identifier comparison.
                int nInputMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nInputMsgID != nMsgID) {
                    throw new XDRException("AnsRemoveGameBucketList.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, this.header);
            this.gameNo = Serializer.LoadInt(stream);

            // Cleared so that a reused instance does not mix old records with the newly loaded
            // ones.
            this.gameBucketList.Clear();
            // Reads one new GameBucketInfo per counted element. A count of zero or less yields an
            // empty list.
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
