/*
 * Defines a reply with the same layout as AnsSetOnline, an AnsHeader followed by a one-byte
 * firstLogin value, under a different ID. Only that ID prefix sets the two apart, so Load throws
 * XDRException when it is given bytes that carry AnsSetOnline's ID. The header is written and read
 * as a nested message and contributes no ID of its own.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsSetOnline2 : IMessage
    {
		public const int nMsgID = 83176890;

		private bool bSubMessageFlag;

        /// <summary>
        /// Needs to exist before Load, which fills it in place.
        /// </summary>
        public AnsHeader header = new AnsHeader();
        public bool firstLogin;

        public AnsSetOnline2()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsSetOnline2";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            // Example with header.reserved null: 4 + 16 + 1 = 21 bytes on its own.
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
					throw new XDRException( "AnsSetOnline2.Load() - Invalid message identifier" );
				}
			}

            // The header is read before firstLogin, matching the order in Save.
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
