/*
 * Writes and reads the device model and the OS version as two UTF-8 strings, preceded by the
 * message ID unless the record is embedded in another message. GetLength predicts the byte count
 * of Save's output by adding the same Serializer lengths. Load mirrors Save field by field, so all
 * three must stay in step.
 */
using System.IO;
using System.Net;

using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// The device facts a Toast device mapping request reports.
    /// </summary>
    public sealed class ToastLoginReqBiData : IMessage
    {
		public const int nMsgID = 106996138;

		private bool bSubMessageFlag;

		public string deviceModel;
		public string osVersion;

        public ToastLoginReqBiData()
        {
            bSubMessageFlag = false;
        }

        public override int GetID()
        {
            return nMsgID;
        }

        public override string GetName()
        {
            return "ToastLoginReqBiData";
        }

        public override int GetLength()
        {
            int DataLength = 0;

            // The ID's size is counted only for a standalone record; with the flag set, Save
            // doesn't write an ID and Load doesn't expect one.
            if( bSubMessageFlag == false )
            {
                DataLength += Serializer.GetIntLength(nMsgID);
            }

            DataLength += Serializer.GetStringLength(deviceModel, "utf-8");
            DataLength += Serializer.GetStringLength(osVersion, "utf-8");

            return DataLength;
        }

        public override void Save(BinaryWriter stream)
        {
            if (bSubMessageFlag == false)
            {
                stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
            }

            Serializer.SaveString(stream, deviceModel, "utf-8");
            Serializer.SaveString(stream, osVersion, "utf-8");
        }

		public override void Load ( BinaryReader stream )
		{
			if( bSubMessageFlag == false )
			{
				int msgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( msgID != nMsgID )
				{
					throw new XDRException( "ToastLoginReqBiData.Load() - Invalid message identifier" );
				}
			}

			// deviceModel is read before osVersion, as Save wrote them; both are strings, so a
			// swap would not be detected.
			deviceModel = Serializer.LoadString( stream, "utf-8" );
			osVersion = Serializer.LoadString( stream, "utf-8" );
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
