/*
 * Writes a request of header plus long memberNo to a binary stream, and reads it back. A message
 * ID prefix comes first unless the sub-message flag is set. Sizing, writing and reading use the
 * same field order, and it must stay that way.
 */
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
public sealed class ReqGetAchieveTotalOfAllGame : IMessage
{
	public const int nMsgID = 232240618;
	private bool bSubMessageFlag;
	public	ReqHeader	header = new ReqHeader();
	public	long	memberNo;

	public ReqGetAchieveTotalOfAllGame()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}
		
	public override string GetName()
	{
		return "ReqGetAchieveTotalOfAllGame";
	}

	public override int GetLength()
	{
		int	nLength = 0;

		// A nested message carries no ID of its own, so its size is not counted here.
		if (bSubMessageFlag != true)
			nLength += Serializer.GetIntLength(nMsgID);
		nLength += Serializer.GetMessageLength(header);
		nLength += Serializer.GetLongLength(memberNo);

		return	nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (bSubMessageFlag != true)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, memberNo);
	}

	public override void Load(BinaryReader stream) 
	{
		if (bSubMessageFlag != true)
		{
			int	nMessageID;
			nMessageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A wrong identifier throws XDRException before the header is loaded.
			if (nMessageID != nMsgID)
				throw new XDRException("ReqGetAchieveTotalOfAllGame.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		memberNo = Serializer.LoadLong(stream);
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
