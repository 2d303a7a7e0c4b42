/*
 * Serializes a reply made of a response header followed by a counted list of Profile records. Save
 * writes the optional network-order identifier, then the header, a 4-byte network-order count and
 * each profile; Load reads these parts back in the same order, and GetLength sums the same parts.
 * The identifier is written and checked only when the sub-message flag is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3 {
    public sealed class AnsGetGameUserList : IMessage {
        public const int nMsgID = 215195066;
        private bool bSubMessageFlag;

        #region USER ATTRIBUTES.
        public AnsHeader header = new AnsHeader();
        public List<Profile> profileList = new List<Profile>();
        #endregion

        public AnsGetGameUserList() {
            this.bSubMessageFlag = false;
        }

        public override int GetID() {
            return nMsgID;
        }

        public override String GetName() {
            return "AnsGetGameUserList";
        }

        public override int GetLength() {
            int nLength = 0;

            if (!this.bSubMessageFlag) {
                nLength += Serializer.GetIntLength(nMsgID);
            }

            nLength += Serializer.GetMessageLength(this.header);
            // Four bytes for the count prefix, which stream.Write(int) in Save always emits. Each
            // profile then adds whatever Serializer.GetMessageLength reports for it.
            nLength += 4; // length of profileList
            foreach (IMessage value in this.profileList) {
                nLength += Serializer.GetMessageLength(value);
            }

            return nLength;
        }

        public override void Save(BinaryWriter stream) {
            if (!this.bSubMessageFlag)
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));

            Serializer.SaveMessage(stream, this.header);
            // The count is written in network order, to match the ReadInt32 plus
            // NetworkToHostOrder read in Load.
            stream.Write(IPAddress.HostToNetworkOrder(this.profileList.Count));
            foreach (IMessage value in profileList) {
                Serializer.SaveMessage(stream, value);
            }
        }

        public override void Load(BinaryReader stream) {
            if (!this.bSubMessageFlag) {
                int nInputMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nInputMsgID != nMsgID) {
                    throw new XDRException("AnsGetGameUserList.Load() - Invalid message identifier");
                }
            }

            Serializer.LoadMessage(stream, this.header);
            // Cleared so that reloading an instance does not keep the previous profiles.
            this.profileList.Clear();
            // A count of 3 reads three Profile messages into new instances; a count of zero or
            // less reads none.
            for (int i = IPAddress.NetworkToHostOrder(stream.ReadInt32()); i > 0; i--) {
                Profile value = new Profile();
                Serializer.LoadMessage(stream, value);
                this.profileList.Add(value);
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
