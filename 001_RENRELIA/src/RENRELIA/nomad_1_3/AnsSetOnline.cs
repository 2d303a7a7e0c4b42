/*
 * Defines a reply made of an AnsHeader followed by a one-byte firstLogin value. The header goes
 * through Serializer's message members, which mark it as nested, so only this message's own ID
 * appears on the wire. Load checks that ID unless this message is itself nested, then fills the
 * existing header in place and reads the flag byte.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsSetOnline : IMessage
    {
		public const int nMsgID = 11451738;

		private bool bSubMessageFlag;

        /// <summary>
        /// Created with the message because Load fills this object rather than creating a new one.
        /// </summary>
        public AnsHeader header = new AnsHeader();
        public bool firstLogin;

        public AnsSetOnline()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsSetOnline";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            // Example with header.reserved null: the nested header counts 8 + 4 + 4 = 16, so the
            // message on its own totals 4 + 16 + 1 = 21.
            DataLength += Serializer.GetMessageLength(header);
            DataLength += Serializer.GetBooleanLength(firstLogin);

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveMessage(stream, header);
            Serializer.SaveBoolean(stream, firstLogin);
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "AnsSetOnline.Load() - Invalid message identifier" );
				}
			}

            // Overwrites the fields of the current header object; the header must come before
            // firstLogin to match Save.
            Serializer.LoadMessage(stream, header);
            firstLogin = Serializer.LoadBoolean(stream);
		}

		public override void SetSubMessageFlag ( bool bSubMessageFlag )
		{
			this.bSubMessageFlag = bSubMessageFlag;
        }

        public override bool GetSubMessageFlag()
		{
            return bSubMessageFlag;
		}
    }
}
