/*
 * Encodes one given item as an item ID, a quantity and two reason strings, and decodes it back.
 * GetLength, Save and Load each handle the fields in one fixed order. A change to the order in one
 * method must be made in all three.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// One reusable item given to a member. The reusable item answer embeds it after its header.
    /// </summary>
    public sealed class ItemGiveDetailResult : IMessage
    {
		public const int nMsgID = 13716906;

		/// <summary>
		/// The constructor leaves this false. Setting it true strips the leading ID, so the bytes
		/// start directly with itemId.
		/// </summary>
		private bool bSubMessageFlag;

		public string itemId;
		public int itemQuantity;
		public string itemGiveReasonCode;
		public string itemGiveReasonKey;

        public ItemGiveDetailResult()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ItemGiveDetailResult";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetStringLength(itemId, "utf-8");
            // itemQuantity is a plain int, and neither this method nor Load checks it, so zero or
            // negative counts pass through unchanged.
            DataLength += Serializer.GetIntLength(itemQuantity);
            DataLength += Serializer.GetStringLength(itemGiveReasonCode, "utf-8");
            DataLength += Serializer.GetStringLength(itemGiveReasonKey, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                // The ID goes first in network byte order. Load undoes this with
                // NetworkToHostOrder before comparing.
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveString(stream, itemId, "utf-8");
            Serializer.SaveInt(stream, itemQuantity);
            Serializer.SaveString(stream, itemGiveReasonCode, "utf-8");
            Serializer.SaveString(stream, itemGiveReasonKey, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "ItemGiveDetailResult.Load() - Invalid message identifier" );
				}
			}

			// Reading goes on right after the ID check, or at the stream's current position when
			// the flag is set. The caller must therefore place the stream at the start of this
			// object.
			itemId = Serializer.LoadString( stream, "utf-8" );
			itemQuantity = Serializer.LoadInt( stream );
			itemGiveReasonCode = Serializer.LoadString( stream, "utf-8" );
			itemGiveReasonKey = Serializer.LoadString( stream, "utf-8" );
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
