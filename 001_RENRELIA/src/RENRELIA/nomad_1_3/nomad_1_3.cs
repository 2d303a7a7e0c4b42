/*
 * Defines answer messages that turn their public fields into a byte stream and back, all following
 * one shared framing. Unless an instance is marked as a sub-message, each class writes a four-byte
 * message identifier first, then its AnsHeader through the shared Serializer, then its own fields
 * in declaration order. GetLength adds up the same pieces in the same order, so a caller can size
 * a buffer before calling Save. Load reads them back in that order and throws when the leading
 * identifier belongs to another class. The sub-message flag is per-instance state read by
 * GetLength, Save and Load alike, so it must be set before any of them and must match on the
 * writing and reading sides.
 */
namespace RENRELIA.nomad_1_3 {
    #region AnsGetNewGameMailCount4
    /// <summary>
    /// Carries a header plus one mail count. The other three count classes below repeat this layout
    /// and these methods, differing only in their identifier and name strings.
    /// </summary>
    public sealed class AnsGetNewGameMailCount4 : RENRELIA.XDR.IMessage
    {
        /// <summary>
        /// Save writes this value first and Load compares against it. Each class in this namespace
        /// holds a different value, and for same-shaped classes such as the four header-plus-count
        /// ones, it is the only thing on the wire that tells them apart.
        /// </summary>
        public const int nMsgID = 97253146; // AnsGetNewGameMailCount4
        /// <summary>
        /// When true, the identifier is left out of the length, the output and the input. The
        /// writing and reading sides must agree on it, or every later field is read four bytes off.
        /// </summary>
        private bool bSubMessageFlag;
        /// <summary>
        /// Created with the instance, so a fresh message can be measured and saved without the
        /// caller building a header first. Load hands this same object to the Serializer instead of
        /// assigning a new one.
        /// </summary>
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();
        /// <summary>
        /// Written and read through the Serializer after the header, so it is the last value of
        /// this message on the wire.
        /// </summary>
        public int mailCount;

        public AnsGetNewGameMailCount4()
        {
            // New instances start as top-level messages, so by default the identifier is part of
            // the framing.
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        /// <summary>
        /// The returned text is a separate literal from the one in Load's exception message, so
        /// renaming the class means changing both.
        /// </summary>
        public override string GetName()
        {
            return "AnsGetNewGameMailCount4";
        }

        /// <summary>
        /// Sums the size of each piece Save writes, in the same order, so any field added to Save
        /// and Load needs a matching term here. With the flag false the result is
        /// GetIntLength(nMsgID) + GetMessageLength(header) + GetIntLength(mailCount); with it true,
        /// the first term drops out.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsGetNewGameMailCount4.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            length += RENRELIA.XDR.Translator.Serializer.GetIntLength(this.mailCount);
            return length;
        }

        /// <summary>
        /// The identifier, header and count are written in the exact order Load reads them;
        /// reordering one side without the other misreads the stream.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsGetNewGameMailCount4.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, this.mailCount);
        }

        /// <summary>
        /// The identifier is checked before anything else is read. On a mismatch, its four bytes
        /// are already consumed while header and mailCount keep whatever values they held before.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // The stream is not rewound before the throw, so a caller that wants to try
                // another type must reposition it itself.
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsGetNewGameMailCount4.Load() - Invalid message identifier");
            }
            // The header is filled before mailCount because Save put it first; the count is
            // assigned only after the header has been read.
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
            this.mailCount = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
        }

        /// <summary>
        /// Set this before GetLength, Save or Load. Changing it between measuring and saving makes
        /// the measured length differ from what is written by the size of the identifier.
        /// </summary>
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        /// <summary>
        /// Reports the framing mode that SetSubMessageFlag last chose, false for a new instance.
        /// </summary>
        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsGetReceivedGameMailCount
    /// <summary>
    /// Same header-then-int layout as AnsGetNewGameMailCount4 but with its own identifier, so this
    /// Load rejects a stream written by that class even though the payload bytes would otherwise
    /// fit.
    /// </summary>
    public sealed class AnsGetReceivedGameMailCount : RENRELIA.XDR.IMessage
    {
        /// <summary>
        /// Compared by Load against the first int of the stream whenever the sub-message flag is
        /// false.
        /// </summary>
        public const int nMsgID = 182199898; // AnsGetReceivedGameMailCount
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();
        public int mailCount;

        public AnsGetReceivedGameMailCount()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            // Returns the identifier even while the flag keeps it off the wire.
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsGetReceivedGameMailCount";
        }

        /// <summary>
        /// With the flag true, the length covers only the header and mailCount.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsGetReceivedGameMailCount.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            length += RENRELIA.XDR.Translator.Serializer.GetIntLength(this.mailCount);
            return length;
        }

        /// <summary>
        /// The order of identifier, header and count here must stay aligned with GetLength and
        /// Load.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsGetReceivedGameMailCount.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, this.mailCount);
        }

        /// <summary>
        /// NetworkToHostOrder undoes the reordering Save applied, so the comparison below is made
        /// in host order.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsGetReceivedGameMailCount.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
            // Overwritten on every successful Load; an instance reused for several reads keeps
            // only the last count.
            this.mailCount = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsGetReceivedGameMailCount2
    /// <summary>
    /// A third class with the header-plus-count layout; only nMsgID and the name strings
    /// distinguish it on the wire and in errors.
    /// </summary>
    public sealed class AnsGetReceivedGameMailCount2 : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 3006810; // AnsGetReceivedGameMailCount2
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();
        /// <summary>
        /// Carried after the header exactly as in the other count messages.
        /// </summary>
        public int mailCount;

        public AnsGetReceivedGameMailCount2()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsGetReceivedGameMailCount2";
        }

        /// <summary>
        /// Example: when sent as a sub-message, this returns GetMessageLength(header) +
        /// GetIntLength(mailCount), with no identifier term.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsGetReceivedGameMailCount2.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            length += RENRELIA.XDR.Translator.Serializer.GetIntLength(this.mailCount);
            return length;
        }

        /// <summary>
        /// When the flag is true, the first bytes written are the header's own, and only the
        /// enclosing reader knows this type follows.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsGetReceivedGameMailCount2.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, this.mailCount);
        }

        /// <summary>
        /// A sub-message Load trusts the caller about the type, since no identifier is read or
        /// checked in that mode.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsGetReceivedGameMailCount2.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
            this.mailCount = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsGetReceivedGameMailCount3
    /// <summary>
    /// A fourth class with the header-plus-count layout, told apart from the other three solely by
    /// its identifier.
    /// </summary>
    public sealed class AnsGetReceivedGameMailCount3 : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 187563978; // AnsGetReceivedGameMailCount3
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();
        public int mailCount;

        public AnsGetReceivedGameMailCount3()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsGetReceivedGameMailCount3";
        }

        /// <summary>
        /// GetLength, Save and Load must stay in step field for field; this class adds nothing
        /// beyond header and count.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsGetReceivedGameMailCount3.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            length += RENRELIA.XDR.Translator.Serializer.GetIntLength(this.mailCount);
            return length;
        }

        /// <summary>
        /// The count goes out through the Serializer, not with a raw stream.Write like the
        /// identifier.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsGetReceivedGameMailCount3.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, this.mailCount);
        }

        /// <summary>
        /// Reads identifier, header and count in the same order the other count classes use; only
        /// the expected identifier differs.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsGetReceivedGameMailCount3.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
            this.mailCount = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsUndeleteGameMail
    /// <summary>
    /// Carries only the header. With the flag set, its serialized form is exactly the header's
    /// bytes.
    /// </summary>
    public sealed class AnsUndeleteGameMail : RENRELIA.XDR.IMessage
    {
        /// <summary>
        /// Its header-only layout is shared by every later class in this namespace except
        /// AnsGetGameMailList, so this value alone marks which one a stream holds.
        /// </summary>
        public const int nMsgID = 165377002; // AnsUndeleteGameMail
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsUndeleteGameMail()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsUndeleteGameMail";
        }

        /// <summary>
        /// Only two terms: the identifier when the flag is false, plus the header.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsUndeleteGameMail.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        /// <summary>
        /// Writes at most two pieces, the identifier and the header.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsUndeleteGameMail.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// Once the identifier passes the check, the header is the only thing read, so the stream
        /// ends up positioned just past it.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsUndeleteGameMail.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsDeleteAllGameMails
    /// <summary>
    /// Another header-only answer, identical in shape to AnsUndeleteGameMail and distinguished
    /// solely by nMsgID.
    /// </summary>
    public sealed class AnsDeleteAllGameMails : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 127444106; // AnsDeleteAllGameMails
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsDeleteAllGameMails()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsDeleteAllGameMails";
        }

        /// <summary>
        /// Returns the same total as AnsUndeleteGameMail for an equal header and flag, since the
        /// two layouts match.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsDeleteAllGameMails.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsDeleteAllGameMails.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// A stream carrying AnsUndeleteGameMail's identifier fails here even though the rest of
        /// its bytes would parse.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsDeleteAllGameMails.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsGetGameMailList
    /// <summary>
    /// Header, then a counted list of Mail entries, then a totalCount int; the only class here
    /// whose size depends on how many entries it holds.
    /// </summary>
    public sealed class AnsGetGameMailList : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 138532346; // AnsGetGameMailList
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();
        /// <summary>
        /// Created with the instance. Load clears and refills this same list object, so a reference
        /// a caller kept to it sees the new contents.
        /// </summary>
        public System.Collections.Generic.List<RENRELIA.nomad_1_3.Mail> mailList = new System.Collections.Generic.List<RENRELIA.nomad_1_3.Mail>();
        /// <summary>
        /// Kept separately from mailList.Count. Save writes both, and nothing here ties totalCount
        /// to the number of entries.
        /// </summary>
        public int totalCount;

        public AnsGetGameMailList()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsGetGameMailList";
        }

        /// <summary>
        /// Example with the flag false and two mails: GetIntLength(nMsgID) +
        /// GetMessageLength(header) + 4 + GetMessageLength(first) + GetMessageLength(second) +
        /// GetIntLength(totalCount). An empty list adds only the four count bytes.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsGetGameMailList.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            // Counts the element count that Save writes raw with stream.Write as a four-byte int,
            // so it is a literal here rather than a GetIntLength call.
            length += 4;
            // Each entry adds its own measured length, so entries of different sizes are measured
            // individually.
            foreach (RENRELIA.XDR.IMessage message in this.mailList)
                length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(message);
            length += RENRELIA.XDR.Translator.Serializer.GetIntLength(this.totalCount);
            return length;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsGetGameMailList.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
            // The count precedes the entries so Load knows how many Mail objects to build. Entries
            // follow back to back with no separator, so each one's length must be exact.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.mailList.Count));
            foreach (RENRELIA.XDR.IMessage message in this.mailList)
                RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, message);
            // totalCount comes after the list, so a reader reaches it only after walking every
            // entry.
            RENRELIA.XDR.Translator.Serializer.SaveInt(stream, this.totalCount);
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsGetGameMailList.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
            // Clearing first stops a reused instance from appending newly read entries to those of
            // an earlier Load.
            this.mailList.Clear();
            // Read in network order to match Save. A count of zero, or any negative value, skips
            // the loop and leaves the list empty.
            int mailListSize = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            for (int i = 0; i < mailListSize; ++i)
            {
                // A new Mail for each entry, so no two list items share an object.
                Mail message = new RENRELIA.nomad_1_3.Mail();
                RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, message);
                mailList.Add(message);
            }
            // Read last, after all entries, mirroring Save.
            this.totalCount = RENRELIA.XDR.Translator.Serializer.LoadInt(stream);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsSendLineAppLinkMessageByMid
    /// <summary>
    /// Header-only answer; its whole payload is the AnsHeader, optionally preceded by the
    /// identifier.
    /// </summary>
    public sealed class AnsSendLineAppLinkMessageByMid : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 39542410; // AnsSendLineAppLinkMessageByMid
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsSendLineAppLinkMessageByMid()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsSendLineAppLinkMessageByMid";
        }

        /// <summary>
        /// Example: with the flag false the result is GetIntLength(nMsgID) +
        /// GetMessageLength(header); a sub-message instance reports just the header's length.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsSendLineAppLinkMessageByMid.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsSendLineAppLinkMessageByMid.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// The same check-then-header sequence as the other header-only classes, with only the
        /// expected identifier changed.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsSendLineAppLinkMessageByMid.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsSendLineAppLinkMessageByMemberNo
    /// <summary>
    /// Header-only answer with the same wire shape as AnsSendLineAppLinkMessageByMid; the two
    /// differ only in nMsgID and name strings.
    /// </summary>
    public sealed class AnsSendLineAppLinkMessageByMemberNo : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 192262938; // AnsSendLineAppLinkMessageByMemberNo
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsSendLineAppLinkMessageByMemberNo()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsSendLineAppLinkMessageByMemberNo";
        }

        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsSendLineAppLinkMessageByMemberNo.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        /// <summary>
        /// Writes the identifier in network order and then the header, nothing else.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsSendLineAppLinkMessageByMemberNo.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// If the first int is AnsSendLineAppLinkMessageByMid's identifier, this throws even though
        /// the header that follows would load.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsSendLineAppLinkMessageByMemberNo.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsRegisterLineTimelineActivity
    /// <summary>
    /// Header-only answer; like its neighbours, it has no fields of its own beyond the header.
    /// </summary>
    public sealed class AnsRegisterLineTimelineActivity : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 14483338; // AnsRegisterLineTimelineActivity
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsRegisterLineTimelineActivity()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsRegisterLineTimelineActivity";
        }

        /// <summary>
        /// Two terms at most, the identifier and the header, so this length changes only with the
        /// header's contents or the flag.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsRegisterLineTimelineActivity.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsRegisterLineTimelineActivity.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// The header is read only after the identifier matches, so a mismatch leaves it untouched.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsRegisterLineTimelineActivity.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsApproveLineMissionStickerDownload
    /// <summary>
    /// Header-only answer keyed by its own identifier.
    /// </summary>
    public sealed class AnsApproveLineMissionStickerDownload : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 176059338; // AnsApproveLineMissionStickerDownload
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsApproveLineMissionStickerDownload()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsApproveLineMissionStickerDownload";
        }

        /// <summary>
        /// Must stay in step with Save. Adding a field to Save without a term here would make the
        /// measured size short.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsApproveLineMissionStickerDownload.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsApproveLineMissionStickerDownload.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// A sub-message instance reads straight into the header, so the enclosing reader must have
        /// already decided this type comes next.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsApproveLineMissionStickerDownload.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsSendRecommendSms
    /// <summary>
    /// Header-only answer; any data beyond the header status travels in AnsHeader itself, not in
    /// this class.
    /// </summary>
    public sealed class AnsSendRecommendSms : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 40221466; // AnsSendRecommendSms
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsSendRecommendSms()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsSendRecommendSms";
        }

        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsSendRecommendSms.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        /// <summary>
        /// With the flag true, Save writes exactly what GetMessageLength(header) measured.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsSendRecommendSms.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsSendRecommendSms.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsSendRecommendEmail
    /// <summary>
    /// Header-only answer with the common framing; only nMsgID sets it apart on the wire.
    /// </summary>
    public sealed class AnsSendRecommendEmail : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 75839866; // AnsSendRecommendEmail
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsSendRecommendEmail()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsSendRecommendEmail";
        }

        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsSendRecommendEmail.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsSendRecommendEmail.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// The identifier is read as a big-endian int, matching how Save wrote it.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsSendRecommendEmail.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsSendCertNoSms
    /// <summary>
    /// Header-only answer following the same identifier-then-header framing.
    /// </summary>
    public sealed class AnsSendCertNoSms : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 215762730; // AnsSendCertNoSms
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsSendCertNoSms()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsSendCertNoSms";
        }

        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsSendCertNoSms.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        /// <summary>
        /// Nothing is written between the identifier and the header, so a reader can locate the
        /// header four bytes in.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsSendCertNoSms.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// On a mismatch, the exception text carries this class's name, taken from a literal rather
        /// than from GetName.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsSendCertNoSms.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsRegisterPushClient
    /// <summary>
    /// Header-only answer whose layout is the same as AnsRegisterPushClientByCountry's.
    /// </summary>
    public sealed class AnsRegisterPushClient : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 65272106; // AnsRegisterPushClient
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsRegisterPushClient()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsRegisterPushClient";
        }

        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsRegisterPushClient.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        /// <summary>
        /// The identifier, when present, always comes first, so readers can dispatch on the first
        /// four bytes.
        /// </summary>
        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsRegisterPushClient.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// A stream written by AnsRegisterPushClientByCountry is rejected here, since the two
        /// classes differ only in identifier.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsRegisterPushClient.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion

    #region AnsRegisterPushClientByCountry
    /// <summary>
    /// Header-only answer; same shape as AnsRegisterPushClient, told apart only by nMsgID.
    /// </summary>
    public sealed class AnsRegisterPushClientByCountry : RENRELIA.XDR.IMessage
    {
        public const int nMsgID = 140744074; // AnsRegisterPushClientByCountry
        private bool bSubMessageFlag;
        public RENRELIA.nomad_1_3.AnsHeader header = new RENRELIA.nomad_1_3.AnsHeader();

        public AnsRegisterPushClientByCountry()
        {
            this.bSubMessageFlag = false;
        }

        // IMessage
        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsRegisterPushClientByCountry";
        }

        /// <summary>
        /// With the flag false this adds the identifier's length to the header's; with it true it
        /// returns just the header's length.
        /// </summary>
        public override int GetLength()
        {
            int length = 0; // 여러개를 동시에 묶기 위해 int length로 수정.
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                length += RENRELIA.XDR.Translator.Serializer.GetIntLength(AnsRegisterPushClientByCountry.nMsgID);
            length += RENRELIA.XDR.Translator.Serializer.GetMessageLength(this.header);
            return length;
        }

        public override void Save(System.IO.BinaryWriter stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
                stream.Write(System.Net.IPAddress.HostToNetworkOrder(AnsRegisterPushClientByCountry.nMsgID));
            RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, this.header);
        }

        /// <summary>
        /// Checks the identifier unless the flag is set, then loads the header into the existing
        /// object.
        /// </summary>
        public override void Load(System.IO.BinaryReader stream)
        {
            if (this.bSubMessageFlag == false) // 여러개를 동시에 묶기 위해 if문 추가.
            {
                int msgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (msgID != nMsgID)
                    throw new RENRELIA.XDR.XDRException("AnsRegisterPushClientByCountry.Load() - Invalid message identifier");
            }
            RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, this.header);
        }

        /// <summary>
        /// Must be set to the same value on both sides before Save and Load, as in every class
        /// here.
        /// </summary>
        public override void SetSubMessageFlag(bool bSubMessageFlag)
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
        {
            return this.bSubMessageFlag;
        }
    }
    #endregion
}
