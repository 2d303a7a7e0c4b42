/*
 * Defines a reply that extends the AnsSetOnline layout with a trailing UTF-8 itemDeliveryInfo
 * string: ID prefix unless nested, then the nested AnsHeader, one firstLogin byte and the
 * length-prefixed string. GetLength, Save and Load follow that order, and Load throws XDRException
 * on a different ID. The header is created with the message and filled in place on Load.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    public sealed class AnsSetOnline3 : IMessage
    {
		public const int nMsgID = 37707738;

		private bool bSubMessageFlag;

        public AnsHeader header = new AnsHeader();
        public bool firstLogin;
        /// <summary>
        /// Stored as a four-byte length plus its UTF-8 bytes; an empty value loads back as null.
        /// </summary>
        public string itemDeliveryInfo;

        public AnsSetOnline3()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "AnsSetOnline3";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            // Example with header.reserved and itemDeliveryInfo null: 4 + 16 + 1 + 4 = 25 bytes.
            DataLength += Serializer.GetMessageLength(header);
            DataLength += Serializer.GetBooleanLength(firstLogin);
            DataLength += Serializer.GetStringLength(itemDeliveryInfo, "utf-8");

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
            Serializer.SaveString(stream, itemDeliveryInfo, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "AnsSetOnline3.Load() - Invalid message identifier" );
				}
			}

            // Fields are read in the same order Save writes them, so the string is read last.
            Serializer.LoadMessage(stream, header);
            firstLogin = Serializer.LoadBoolean(stream);
            itemDeliveryInfo = Serializer.LoadString(stream, "utf-8");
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
