/*
 * Serializes a reply that holds a response header, a counted list of game numbers and a counted
 * map from int keys to PlayedGameLog records. Each collection goes on the wire as a 4-byte
 * network-order count followed by its entries, and each map entry is written as its key followed
 * by its record. Load reads everything back in the order Save writes it, and GetLength adds up the
 * same pieces. The identifier prefix appears only when the sub-message flag is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3 {
    public sealed class AnsGetPlayedGameLog : IMessage {
        public const int nMsgID = 13131866;
        private bool bSubMessageFlag;

        #region USER ATTRIBUTES.
        public AnsHeader header = new AnsHeader();
        public List<int> gameNoList = new List<int>();
        public Dictionary<int, PlayedGameLog> gameLogMap = new Dictionary<int, PlayedGameLog>();
        #endregion

        public AnsGetPlayedGameLog() {
            this.bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override String GetName() {
            return "AnsGetPlayedGameLog";
        }

        public override int GetLength() {
            int nLength = 0;

            if (!this.bSubMessageFlag) {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(this.header);
            // Four bytes for the count prefix. Each game number then adds its own int length.
            nLength += 4; // length of gameNoList
            foreach (int value in this.gameNoList) {
                nLength += Serializer.GetIntLength(value);
            }

            nLength += 4; // length of gameLogMap
            // Each map entry costs its key length plus its record length, matching the pair that
            // Save writes for it.
            foreach (KeyValuePair<int, PlayedGameLog> item in this.gameLogMap) {
                nLength += Serializer.GetIntLength(item.Key);
                nLength += Serializer.GetMessageLength(item.Value);
            }

            return nLength;
        }

        public override void Save(BinaryWriter stream) {
            if (!this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

            Serializer.SaveMessage(stream, this.header);

            stream.Write(IPAddress.HostToNetworkOrder(this.gameNoList.Count));
            foreach (int value in this.gameNoList) {
                Serializer.SaveInt(stream, value);
            }

            stream.Write(IPAddress.HostToNetworkOrder(this.gameLogMap.Count));
            // Entries are written in the dictionary's enumeration order, and Dictionary does not
            // define that order.
            foreach (KeyValuePair<int, PlayedGameLog> item in this.gameLogMap) {
                // The key is written separately from the record. Nothing here checks that the key
                // equals the record's own gameNo.
                Serializer.SaveInt(stream, item.Key);
                Serializer.SaveMessage(stream, item.Value);
            }
        }

        public override void Load(BinaryReader stream) {
            if (!this.bSubMessageFlag) {
                int nInputMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nInputMsgID != nMsgID) {
                    throw new XDRException("AnsGetPlayedGameLog.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, this.header);

            // Both collections are cleared before reading, so a reused instance holds only the
            // data from this stream.
            this.gameNoList.Clear();
            for (int i = IPAddress.NetworkToHostOrder(stream.ReadInt32()); i > 0; i--) {
                int value = Serializer.LoadInt(stream);
                this.gameNoList.Add(value);
            }

            this.gameLogMap.Clear();
            for (int i = IPAddress.NetworkToHostOrder(stream.ReadInt32()); i > 0; i--) {
                int nKey = Serializer.LoadInt(stream);
                PlayedGameLog value = new PlayedGameLog();
                Serializer.LoadMessage(stream, value);
                // Dictionary.Add throws ArgumentException if the stream repeats a key. Load then
                // stops partway, with the header and gameNoList already replaced.
                this.gameLogMap.Add(nKey, value);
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
