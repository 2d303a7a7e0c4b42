/*
 * Request message that carries a header, a requester member number and a list of member numbers,
 * with matching size, write and read routines. GetLength, Save and Load must walk the fields in
 * the same order: the optional message id, then the header, the requester number, a 4-byte count,
 * and each listed number. The sub-message flag, set through SetSubMessageFlag, decides whether the
 * leading id is part of all three.
 */
namespace RENRELIA.nomad_1_3
{
	
	public sealed class ReqGetProfileList : RENRELIA.XDR.IMessage
	{
		/// <summary>
		/// Written first in network byte order by Save, and compared by Load against the first
		/// Int32 it reads.
		/// </summary>
		public const int nMsgID = 254965178;
		
		/// <summary>
		/// When true, the message is nested inside another one, so its id is neither counted,
		/// written nor expected.
		/// </summary>
		private bool bSubMessageFlag = false;
		
		public ReqHeader header = new ReqHeader();
		public System.Int64 requesterMemberNo = (System.Int64) 0;
		public System.Collections.Generic.List<System.Int64> memberNoList = new System.Collections.Generic.List<System.Int64>();
		
		/// <summary>message constructor</summary>
		public ReqGetProfileList()
		{
			
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getID"/>
		public override int GetID()
		{
			return nMsgID;
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getName"/>
		public override System.String GetName()
		{
			return "ReqGetProfileList";
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.getLength"/>
		public override int GetLength()
		{
			int size = 0;
			
			// add header size 
			if (bSubMessageFlag == false)
			{
				// nMsgID
				size += RENRELIA.XDR.Translator.Serializer.GetIntLength(nMsgID);
			}
			
			size += RENRELIA.XDR.Translator.Serializer.GetMessageLength(header);
			
			size += RENRELIA.XDR.Translator.Serializer.GetLongLength(requesterMemberNo);
			//   memberNoList
			size += 4;
			foreach (long tempmemberNoList in memberNoList)
			{
				size += RENRELIA.XDR.Translator.Serializer.GetLongLength(tempmemberNoList);
			}
			
			return size;
		}
		
		
		/// <seealso cref="RENRELIA.XDR.IMessage.save"/>
		public override void Save(System.IO.BinaryWriter stream)
		{
			if (bSubMessageFlag == false)
			{
				// nMsgID
				stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
			}
			
			RENRELIA.XDR.Translator.Serializer.SaveMessage(stream, header);
			
			RENRELIA.XDR.Translator.Serializer.SaveLong(stream, requesterMemberNo);
			// The count goes out big-endian so that Load can read it back before it reads the
			// entries.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(memberNoList.Count));
			foreach (long saveData in memberNoList)
			{
				RENRELIA.XDR.Translator.Serializer.SaveLong(stream, saveData);
			}
			
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.load"/>
		public override void Load(System.IO.BinaryReader stream)
		{
			if (bSubMessageFlag == false)
			{
				// Incoming Data Check - nMsgID
				int inMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
				if (inMsgID != nMsgID)
				{
					throw new RENRELIA.XDR.XDRException("ReqGetProfileList.Load() - Invalid message identifier");
				}
			}
			
			RENRELIA.XDR.Translator.Serializer.LoadMessage(stream, header);
			
			requesterMemberNo = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
			// Clearing first stops a reused instance from appending to the entries left by an
			// earlier Load.
			memberNoList.Clear();
			// A count of zero or less leaves the list empty, because the loop body never runs.
			int loadLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for (int i = 0; i < loadLength; ++i)
			{
				System.Int64 loadData = RENRELIA.XDR.Translator.Serializer.LoadLong(stream);
				memberNoList.Add(loadData);
			}
			
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.SetSubMessageFlag"/>
		public override void SetSubMessageFlag(bool bSubMessageFlag)
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		
		/// <seealso cref="RENRELIA.XDR.IMessage.GetSubMessageFlag"/>
		public override bool GetSubMessageFlag()
		{
			return bSubMessageFlag;
		}
	}
	
}
