/*
 * Serializes one presence record: a long member number, an int game number and two utf-8 strings,
 * in that order, optionally preceded by a big-endian message ID. It is also used as a nested
 * value, as in the presence map of AnsGetPresenceDataList. Its own sub-message flag decides
 * whether it carries the ID prefix there. GetLength, Save and Load follow one field order, and all
 * three must change together to keep the byte layout readable.
 */
#pragma warning disable 414, 219

namespace RENRELIA.nomad_1_3
{
	using System.IO;
	using System.Net;

	using RENRELIA.XDR;
	using RENRELIA.XDR.Translator;


	public sealed class PresenceData : IMessage
	{
		public const int nMsgID = 15155338;

		private bool bSubMessageFlag;

		/// <summary>
		/// Written first, right after any ID, as a long.
		/// </summary>
		public long									memberNo;
		/// <summary>
		/// Second field, written as an int.
		/// </summary>
		public int									currentGameNo;
		public string								extraLogic;
		public string								extraDisplay;
		

		public PresenceData() 
		{ 
			bSubMessageFlag = false;
		}		
				
		// IMessage members
		public override int GetID() { return nMsgID; }
		public override string GetName() { return "PresenceData"; }

		public override int GetLength()
		{
			int retVal = 0;

			if (!bSubMessageFlag)
				retVal += Serializer.GetIntLength(nMsgID); 
			
			retVal += Serializer.GetLongLength(memberNo);
			retVal += Serializer.GetIntLength(currentGameNo);
			// Both strings are sized with the utf-8 encoding name that Save and Load also pass, so
			// the length matches the written bytes.
			retVal += Serializer.GetStringLength(extraLogic, "utf-8");
			
			retVal += Serializer.GetStringLength(extraDisplay, "utf-8");
			
			return retVal;
		}

		public override void Save(System.IO.BinaryWriter stream)
		{
			if (!bSubMessageFlag)
				stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
			
			Serializer.SaveLong(stream, memberNo);
			Serializer.SaveInt(stream, currentGameNo);
			// The two strings are written in a fixed order, logic then display, and Load reads
			// them back in that same order.
			Serializer.SaveString(stream, extraLogic, "utf-8");

			Serializer.SaveString(stream, extraDisplay, "utf-8");
		}

		public override void Load(System.IO.BinaryReader stream)
		{
			if (!bSubMessageFlag) {
				int value = IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (value != nMsgID)
					throw new XDRException("PresenceData.Load() - Invalid message identifier");
			}

			// Read in the exact order Save wrote them; swapping any two reads would misassign the
			// values or misalign the stream.
			memberNo = Serializer.LoadLong(stream);
			currentGameNo = Serializer.LoadInt(stream);
			extraLogic = Serializer.LoadString(stream, "utf-8");

			extraDisplay = Serializer.LoadString(stream, "utf-8");			
		}

		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}

		public override bool GetSubMessageFlag() 
		{
			return bSubMessageFlag;
		}
	}
}
