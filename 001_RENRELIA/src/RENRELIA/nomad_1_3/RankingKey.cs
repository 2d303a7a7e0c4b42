/*
 * Encodes the key that picks one ranking: game number, ranking factor and period text, preceded by
 * the message ID when the key stands alone. GetLength, Save and Load each visit these fields in
 * the same order through Serializer. The sub-message flag, set by the containing request, makes
 * all three skip the ID together.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// This names one ranking: the game, the factor and the period. The ranking requests embed it.
    /// </summary>
    public sealed class RankingKey : IMessage
    {
		public const int nMsgID = 58118874;

		private bool bSubMessageFlag;

		public int gameNo;
		public int rankingFactor;
		public string rankingPeriod;

        public RankingKey()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "RankingKey";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            // Leaves out the ID's size for an embedded key, matching Save, which then writes no
            // ID.
            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetIntLength(gameNo);
            DataLength += Serializer.GetIntLength(rankingFactor);
            DataLength += Serializer.GetStringLength(rankingPeriod, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveInt(stream, gameNo);
            Serializer.SaveInt(stream, rankingFactor);
            Serializer.SaveString(stream, rankingPeriod, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				// A wrong ID stops the read at once with an XDRException, before gameNo,
				// rankingFactor or rankingPeriod change.
				if( msgID != nMsgID )
				{
					throw new XDRException( "RankingKey.Load() - Invalid message identifier" );
				}
			}

			gameNo = Serializer.LoadInt( stream );
			rankingFactor = Serializer.LoadInt( stream );
			// rankingPeriod is decoded as UTF-8, the encoding Save used to write it.
			rankingPeriod = Serializer.LoadString( stream, "utf-8" );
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
