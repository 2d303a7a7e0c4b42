/*
 * Defines eight ranking-list request messages that turn their public fields into a byte stream and
 * back, each through the same GetLength, Save and Load pattern. Unless the sub-message flag is
 * set, Save writes the message identifier first and Load rejects a stream whose identifier
 * differs. After the identifier come the fields, in an order that each class fixes in its three
 * methods and that can differ from the order in which the fields are declared. Nested header and
 * ranking-key messages are handled by the Serializer helpers. The last class adds a count-prefixed
 * list of member numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
///<summary>		
///ReqGetRankingListByRankingKey2
///</summary>
public sealed class ReqGetRankingListByRankingKey2 : IMessage 
{
	/// <summary>
	/// Save writes this identifier ahead of the fields when the message stands alone, and Load
	/// compares against it. It is the only thing on the wire that tells apart classes whose field
	/// layouts are identical.
	/// </summary>
	public	const	int	nMsgID	= 0x0BA81CFA;
	/// <summary>
	/// When true, the message is treated as embedded in another one, so GetLength, Save and Load
	/// all skip the four-byte identifier. All three read the flag at call time, so changing it
	/// between calls makes the computed length and the bytes disagree.
	/// </summary>
	private bool bSubMessageFlag	;

	public 	long	requesterMemberNo=0;
	public 	int	gameNo=0;
	/// <summary>
	/// The header is declared after the member and game numbers but is the first field after the
	/// identifier on the wire. GetLength, Save and Load fix the wire order, not the declaration
	/// order.
	/// </summary>
	public	ReqHeader	header	= new ReqHeader();
	/// <summary>
	/// This nested message is created here so that Load can fill the existing instance through
	/// Serializer.LoadMessage rather than needing a new one.
	/// </summary>
	public	RankingKey	rankingKey	= new RankingKey();
	public 	bool	past=false;
	public 	int	offset=0;
	public 	int	count=0;

	public ReqGetRankingListByRankingKey2()
	: base()
	{
		bSubMessageFlag		= false		;
	}

	public override int GetID() { 
		return nMsgID ; 
	}
	
	public override String GetName() { 
		return "ReqGetRankingListByRankingKey2" ; 
	}

	/// <summary>
	/// The sum must cover the same fields under the same flag test as Save, or a buffer sized from
	/// it will not match the bytes written. With the flag false, the identifier's size is included
	/// first.
	/// </summary>
	public override int GetLength() {
		int retLength = 0;
		if(!bSubMessageFlag)
			retLength	+= Serializer.GetIntLength(nMsgID);
		retLength	+= Serializer.GetMessageLength(header);
		retLength	+= Serializer.GetLongLength(requesterMemberNo);
		retLength	+= Serializer.GetIntLength(gameNo);
		retLength	+= Serializer.GetMessageLength(rankingKey);
		retLength	+= Serializer.GetBooleanLength(past);
		retLength	+= Serializer.GetIntLength(offset);
		retLength	+= Serializer.GetIntLength(count);

		return retLength;
	}

	/// <summary>
	/// BinaryWriter writes little-endian, so HostToNetworkOrder is applied first. On a
	/// little-endian host, this puts the identifier's bytes on the stream in big-endian order. The
	/// fields follow in the order header, requesterMemberNo, gameNo, rankingKey, past, offset,
	/// count.
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, requesterMemberNo);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveMessage(stream, rankingKey);
		Serializer.SaveBoolean(stream, past);
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);

	}

	/// <summary>
	/// The identifier is read and converted back with NetworkToHostOrder. On a mismatch,
	/// XDRException is thrown after four bytes have been consumed but before any field is changed.
	/// The fields are then read in exactly the order Save wrote them.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(nMessageID != nMsgID)
				throw new XDRException("ReqGetRankingListByRankingKey2.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		requesterMemberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, rankingKey);
		past = Serializer.LoadBoolean(stream);
		offset = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);

	}

	/// <summary>
	/// The sender and the receiver must use the same setting. Otherwise one side expects four
	/// identifier bytes that the other neither writes nor reads.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

///<summary>		
///ReqGetFriendRankingListByRankingKey
///</summary>
public sealed class ReqGetFriendRankingListByRankingKey : IMessage 
{
	/// <summary>
	/// This class's layout is the header, memberNo, gameNo, rankingKey, offset and count, with no
	/// past boolean. Its bytes therefore cannot be read by the Key2 variant, which expects that
	/// boolean after rankingKey.
	/// </summary>
	public	const	int	nMsgID	= 0x0B23B22A;
	private bool bSubMessageFlag	;

	public 	long	memberNo=0;
	public 	int	gameNo=0;
	public	ReqHeader	header	= new ReqHeader();
	public	RankingKey	rankingKey	= new RankingKey();
	public 	int	offset=0;
	public 	int	count=0;

	public ReqGetFriendRankingListByRankingKey()
	: base()
	{
		bSubMessageFlag		= false		;
	}

	public override int GetID() { 
		return nMsgID ; 
	}
	
	public override String GetName() { 
		return "ReqGetFriendRankingListByRankingKey" ; 
	}

	/// <summary>
	/// The terms mirror Save one for one: the identifier only when standalone, then six fields.
	/// </summary>
	public override int GetLength() {
		int retLength = 0;
		if(!bSubMessageFlag)
			retLength	+= Serializer.GetIntLength(nMsgID);
		retLength	+= Serializer.GetMessageLength(header);
		retLength	+= Serializer.GetLongLength(memberNo);
		retLength	+= Serializer.GetIntLength(gameNo);
		retLength	+= Serializer.GetMessageLength(rankingKey);
		retLength	+= Serializer.GetIntLength(offset);
		retLength	+= Serializer.GetIntLength(count);

		return retLength;
	}

	/// <summary>
	/// The wire order is the header, memberNo, gameNo, rankingKey, offset, count. Load must keep
	/// it.
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveMessage(stream, rankingKey);
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);

	}

	/// <summary>
	/// The identifier is checked before any field is read, so a stream holding another message
	/// leaves this instance unchanged.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(nMessageID != nMsgID)
				throw new XDRException("ReqGetFriendRankingListByRankingKey.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		memberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, rankingKey);
		offset = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);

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

///<summary>		
///ReqGetFriendRankingListByRankingKey2
///</summary>
public sealed class ReqGetFriendRankingListByRankingKey2 : IMessage 
{
	/// <summary>
	/// The layout matches ReqGetFriendRankingListByRankingKey, with past inserted between
	/// rankingKey and offset. GetLength, Save and Load each place it there.
	/// </summary>
	public	const	int	nMsgID	= 0x02600F1A;
	private bool bSubMessageFlag	;

	public 	long	memberNo=0;
	public 	int	gameNo=0;
	public	ReqHeader	header	= new ReqHeader();
	public	RankingKey	rankingKey	= new RankingKey();
	public 	bool	past=false;
	public 	int	offset=0;
	public 	int	count=0;

	public ReqGetFriendRankingListByRankingKey2()
	: base()
	{
		bSubMessageFlag		= false		;
	}

	public override int GetID() { 
		return nMsgID ; 
	}
	
	public override String GetName() { 
		return "ReqGetFriendRankingListByRankingKey2" ; 
	}

	/// <summary>
	/// Compared with the non-2 friend request, this adds the size of the past boolean. The other
	/// terms are the same.
	/// </summary>
	public override int GetLength() {
		int retLength = 0;
		if(!bSubMessageFlag)
			retLength	+= Serializer.GetIntLength(nMsgID);
		retLength	+= Serializer.GetMessageLength(header);
		retLength	+= Serializer.GetLongLength(memberNo);
		retLength	+= Serializer.GetIntLength(gameNo);
		retLength	+= Serializer.GetMessageLength(rankingKey);
		retLength	+= Serializer.GetBooleanLength(past);
		retLength	+= Serializer.GetIntLength(offset);
		retLength	+= Serializer.GetIntLength(count);

		return retLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveMessage(stream, rankingKey);
		Serializer.SaveBoolean(stream, past);
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);

	}

	/// <summary>
	/// The fields are read as the header, memberNo, gameNo, rankingKey, past, offset, count,
	/// matching Save.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(nMessageID != nMsgID)
				throw new XDRException("ReqGetFriendRankingListByRankingKey2.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		memberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, rankingKey);
		past = Serializer.LoadBoolean(stream);
		offset = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);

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

///<summary>		
///ReqGetRankingListNearMember
///</summary>
public sealed class ReqGetRankingListNearMember : IMessage 
{
	/// <summary>
	/// Unlike the offset-based requests, this carries two longs, requesterMemberNo then memberNo,
	/// and ends with the up and down ints.
	/// </summary>
	public	const	int	nMsgID	= 0x0A34437A;
	private bool bSubMessageFlag	;

	public 	long	requesterMemberNo=0;
	public 	long	memberNo=0;
	public 	int	gameNo=0;
	public	ReqHeader	header	= new ReqHeader();
	public	RankingKey	rankingKey	= new RankingKey();
	public 	int	up=0;
	public 	int	down=0;

	public ReqGetRankingListNearMember()
	: base()
	{
		bSubMessageFlag		= false		;
	}

	public override int GetID() { 
		return nMsgID ; 
	}
	
	public override String GetName() { 
		return "ReqGetRankingListNearMember" ; 
	}

	/// <summary>
	/// There are two long terms, one for each member number, in the same order Save writes them.
	/// </summary>
	public override int GetLength() {
		int retLength = 0;
		if(!bSubMessageFlag)
			retLength	+= Serializer.GetIntLength(nMsgID);
		retLength	+= Serializer.GetMessageLength(header);
		retLength	+= Serializer.GetLongLength(requesterMemberNo);
		retLength	+= Serializer.GetLongLength(memberNo);
		retLength	+= Serializer.GetIntLength(gameNo);
		retLength	+= Serializer.GetMessageLength(rankingKey);
		retLength	+= Serializer.GetIntLength(up);
		retLength	+= Serializer.GetIntLength(down);

		return retLength;
	}

	/// <summary>
	/// The wire order is the header, requesterMemberNo, memberNo, gameNo, rankingKey, up, down.
	/// Swapping the two longs would go unnoticed by Load, since both are the same type.
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, requesterMemberNo);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveMessage(stream, rankingKey);
		Serializer.SaveInt(stream, up);
		Serializer.SaveInt(stream, down);

	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(nMessageID != nMsgID)
				throw new XDRException("ReqGetRankingListNearMember.Load() - Invalid message identifier");
		}
		// The reads mirror Save field for field. Any change to Save's order must be made here and
		// in GetLength together.
		Serializer.LoadMessage(stream, header);
		requesterMemberNo = Serializer.LoadLong(stream);
		memberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, rankingKey);
		up = Serializer.LoadInt(stream);
		down = Serializer.LoadInt(stream);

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

///<summary>		
///ReqGetRankingListNearMember2
///</summary>
public sealed class ReqGetRankingListNearMember2 : IMessage 
{
	/// <summary>
	/// The layout matches ReqGetRankingListNearMember, with past placed between rankingKey and up.
	/// </summary>
	public	const	int	nMsgID	= 0x0042FB8A;
	private bool bSubMessageFlag	;

	public 	long	requesterMemberNo=0;
	public 	long	memberNo=0;
	public 	int	gameNo=0;
	public	ReqHeader	header	= new ReqHeader();
	public	RankingKey	rankingKey	= new RankingKey();
	public 	bool	past=false;
	public 	int	up=0;
	public 	int	down=0;

	public ReqGetRankingListNearMember2()
	: base()
	{
		bSubMessageFlag		= false		;
	}

	public override int GetID() { 
		return nMsgID ; 
	}
	
	public override String GetName() { 
		return "ReqGetRankingListNearMember2" ; 
	}

	/// <summary>
	/// This adds the past boolean's size after rankingKey. The rest matches the non-2 near-member
	/// request.
	/// </summary>
	public override int GetLength() {
		int retLength = 0;
		if(!bSubMessageFlag)
			retLength	+= Serializer.GetIntLength(nMsgID);
		retLength	+= Serializer.GetMessageLength(header);
		retLength	+= Serializer.GetLongLength(requesterMemberNo);
		retLength	+= Serializer.GetLongLength(memberNo);
		retLength	+= Serializer.GetIntLength(gameNo);
		retLength	+= Serializer.GetMessageLength(rankingKey);
		retLength	+= Serializer.GetBooleanLength(past);
		retLength	+= Serializer.GetIntLength(up);
		retLength	+= Serializer.GetIntLength(down);

		return retLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, requesterMemberNo);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveMessage(stream, rankingKey);
		Serializer.SaveBoolean(stream, past);
		Serializer.SaveInt(stream, up);
		Serializer.SaveInt(stream, down);

	}

	/// <summary>
	/// Reading past before up and down keeps this in step with Save. Without it, the boolean would
	/// be taken from the first bytes of up.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(nMessageID != nMsgID)
				throw new XDRException("ReqGetRankingListNearMember2.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		requesterMemberNo = Serializer.LoadLong(stream);
		memberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, rankingKey);
		past = Serializer.LoadBoolean(stream);
		up = Serializer.LoadInt(stream);
		down = Serializer.LoadInt(stream);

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

///<summary>		
///ReqGetGameMateRankingListByRankingKey 게임 메이트들
///</summary>
public sealed class ReqGetGameMateRankingListByRankingKey : IMessage 
{
	/// <summary>
	/// The field layout is identical to ReqGetFriendRankingListByRankingKey: memberNo, gameNo,
	/// rankingKey, offset, count. Only the identifier and the name differ, so the check in Load is
	/// what separates the two.
	/// </summary>
	public	const	int	nMsgID	= 0x09BF0CFA;
	private bool bSubMessageFlag	;

	public 	long	memberNo=0;
	public 	int	gameNo=0;
	public	ReqHeader	header	= new ReqHeader();
	public	RankingKey	rankingKey	= new RankingKey();
	public 	int	offset=0;
	public 	int	count=0;

	public ReqGetGameMateRankingListByRankingKey()
	: base()
	{
		bSubMessageFlag		= false		;
	}

	public override int GetID() { 
		return nMsgID ; 
	}
	
	public override String GetName() { 
		return "ReqGetGameMateRankingListByRankingKey" ; 
	}

	public override int GetLength() {
		int retLength = 0;
		if(!bSubMessageFlag)
			retLength	+= Serializer.GetIntLength(nMsgID);
		retLength	+= Serializer.GetMessageLength(header);
		retLength	+= Serializer.GetLongLength(memberNo);
		retLength	+= Serializer.GetIntLength(gameNo);
		retLength	+= Serializer.GetMessageLength(rankingKey);
		retLength	+= Serializer.GetIntLength(offset);
		retLength	+= Serializer.GetIntLength(count);

		return retLength;
	}

	/// <summary>
	/// The wire order is the header, memberNo, gameNo, rankingKey, offset, count.
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveMessage(stream, rankingKey);
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);

	}

	/// <summary>
	/// A stream carrying the friend request's identifier is rejected here, even though its field
	/// bytes would parse the same way.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(nMessageID != nMsgID)
				throw new XDRException("ReqGetGameMateRankingListByRankingKey.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		memberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, rankingKey);
		offset = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);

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

///<summary>		
///ReqGetGameMateRankingListByRankingKey2
///</summary>
public sealed class ReqGetGameMateRankingListByRankingKey2 : IMessage 
{
	/// <summary>
	/// The layout is the same as ReqGetFriendRankingListByRankingKey2, past included. It is
	/// distinguished from that class only by this identifier.
	/// </summary>
	public	const	int	nMsgID	= 0x0373CBBA;
	private bool bSubMessageFlag	;

	public 	long	memberNo=0;
	public 	int	gameNo=0;
	public	ReqHeader	header	= new ReqHeader();
	public	RankingKey	rankingKey	= new RankingKey();
	public 	bool	past=false;
	public 	int	offset=0;
	public 	int	count=0;

	public ReqGetGameMateRankingListByRankingKey2()
	: base()
	{
		bSubMessageFlag		= false		;
	}

	public override int GetID() { 
		return nMsgID ; 
	}
	
	public override String GetName() { 
		return "ReqGetGameMateRankingListByRankingKey2" ; 
	}

	public override int GetLength() {
		int retLength = 0;
		if(!bSubMessageFlag)
			retLength	+= Serializer.GetIntLength(nMsgID);
		retLength	+= Serializer.GetMessageLength(header);
		retLength	+= Serializer.GetLongLength(memberNo);
		retLength	+= Serializer.GetIntLength(gameNo);
		retLength	+= Serializer.GetMessageLength(rankingKey);
		retLength	+= Serializer.GetBooleanLength(past);
		retLength	+= Serializer.GetIntLength(offset);
		retLength	+= Serializer.GetIntLength(count);

		return retLength;
	}

	/// <summary>
	/// The wire order is the header, memberNo, gameNo, rankingKey, past, offset, count.
	/// </summary>
	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, memberNo);
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveMessage(stream, rankingKey);
		Serializer.SaveBoolean(stream, past);
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);

	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(nMessageID != nMsgID)
				throw new XDRException("ReqGetGameMateRankingListByRankingKey2.Load() - Invalid message identifier");
		}
		Serializer.LoadMessage(stream, header);
		memberNo = Serializer.LoadLong(stream);
		gameNo = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, rankingKey);
		past = Serializer.LoadBoolean(stream);
		offset = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);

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

///<summary>		
///ReqGetRankingListByMemberNoList
///</summary>
public sealed class ReqGetRankingListByMemberNoList : IMessage 
{
	/// <summary>
	/// Only this class carries a variable-length field. Its size grows with memberNoList, and the
	/// list is preceded on the wire by an element count.
	/// </summary>
	public	const	int	nMsgID	= 0x0D34007A;
	private bool bSubMessageFlag	;

	public 	long	targetMemberNo=0;
	public 	int	gameNo=0;
	public	ReqHeader	header	= new ReqHeader();
	/// <summary>
	/// The list is declared before rankingKey, but on the wire it sits between targetMemberNo and
	/// gameNo, ahead of gameNo even though gameNo is declared first.
	/// </summary>
	public List<long> 	memberNoList	= new List<long>() ;
	public	RankingKey	rankingKey	= new RankingKey();
	public 	bool	past=false;
	public 	int	offset=0;
	public 	int	count=0;

	public ReqGetRankingListByMemberNoList()
	: base()
	{
		bSubMessageFlag		= false		;
	}

	public override int GetID() { 
		return nMsgID ; 
	}
	
	public override String GetName() { 
		return "ReqGetRankingListByMemberNoList" ; 
	}

	/// <summary>
	/// The length is the identifier when standalone, plus the header, targetMemberNo, the list
	/// block, gameNo, rankingKey, past, offset and count, in Save's order.
	/// </summary>
	public override int GetLength() {
		int retLength = 0;
		if(!bSubMessageFlag)
			retLength	+= Serializer.GetIntLength(nMsgID);
		retLength	+= Serializer.GetMessageLength(header);
		retLength	+= Serializer.GetLongLength(targetMemberNo);
		// memberNoList
		{
			// These four bytes cover the count prefix that Save writes with
			// BinaryWriter.Write(int). An empty list still adds these 4. A list of three member
			// numbers adds 4 plus three GetLongLength results.
			retLength	+= 4;
			IEnumerator it = memberNoList.GetEnumerator();
			while(it.MoveNext())
			{
				// The untyped IEnumerator yields object, so each element is unboxed back to long
				// before its size is taken.
				long _long = (long)it.Current;
				retLength	+= Serializer.GetLongLength(_long);
			}
		}
		retLength	+= Serializer.GetIntLength(gameNo);
		retLength	+= Serializer.GetMessageLength(rankingKey);
		retLength	+= Serializer.GetBooleanLength(past);
		retLength	+= Serializer.GetIntLength(offset);
		retLength	+= Serializer.GetIntLength(count);

		return retLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		Serializer.SaveMessage(stream, header);
		Serializer.SaveLong(stream, targetMemberNo);
		// The count is written directly in network order rather than through Serializer.SaveInt,
		// so GetLength's literal 4 and Load's ReadInt32 both depend on this exact form. Each
		// element then goes through SaveLong.
		stream.Write(IPAddress.HostToNetworkOrder(memberNoList.Count));
		foreach(long _long in memberNoList)
		{
			Serializer.SaveLong(stream, _long);
		}
		
		// gameNo follows the list here, not the header, so readers must finish the list before
		// reaching it.
		Serializer.SaveInt(stream, gameNo);
		Serializer.SaveMessage(stream, rankingKey);
		Serializer.SaveBoolean(stream, past);
		Serializer.SaveInt(stream, offset);
		Serializer.SaveInt(stream, count);

	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag)
		{
			int nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());

			if(nMessageID != nMsgID)
				throw new XDRException("ReqGetRankingListByMemberNoList.Load() - Invalid message identifier");
		}
		// The header and targetMemberNo precede the list, in the same order Save wrote them.
		Serializer.LoadMessage(stream, header);
		targetMemberNo = Serializer.LoadLong(stream);
		// memberNoList
		{
			// Clearing first means that loading into a reused instance replaces the earlier
			// members instead of appending to them.
			this.memberNoList.Clear();
			// The count comes back through NetworkToHostOrder, undoing Save's conversion. For
			// example, a count of 2 reads two longs. A count of zero or less leaves the loop
			// unentered and the list empty.
			int nMemberNoListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			for(int i=0;i<nMemberNoListCount;i++)
			{
				long _long = (long)Serializer.LoadLong(stream);
				memberNoList.Add(_long);
			}
		}
		// The remaining scalar fields and rankingKey follow the list, in Save's order.
		gameNo = Serializer.LoadInt(stream);
		Serializer.LoadMessage(stream, rankingKey);
		past = Serializer.LoadBoolean(stream);
		offset = Serializer.LoadInt(stream);
		count = Serializer.LoadInt(stream);

	}

	/// <summary>
	/// The flag must be set before GetLength, Save or Load if the message is embedded, because the
	/// list's position in the bytes shifts by the four identifier bytes.
	/// </summary>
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
