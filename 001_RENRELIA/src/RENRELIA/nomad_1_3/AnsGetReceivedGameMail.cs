/*
 * Serializes a reply holding a header and one Mail object, both written through
 * Serializer.SaveMessage as nested messages. GetLength, Save and Load share the order: the ID
 * (skipped when the sub-message flag is set), then header, then mail.
 */
using System.IO;
using System.Net;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
	// 메시지 정보를 표현하는 클래스입니다.
	public sealed class AnsGetReceivedGameMail : IMessage 
	{
		// 메시지 ID 입니다.
		public const int nMsgID = 150413258;
		
		private bool bSubMessageFlag;
		
		// 메시지 필드
		public AnsHeader header = new AnsHeader();
		/// <summary>
		/// Created up front so Load can fill it in place; Load never replaces this instance and
		/// passes it to Serializer.LoadMessage.
		/// </summary>
		public Mail mail = new Mail();
		
		public  AnsGetReceivedGameMail()
		{
			this.bSubMessageFlag = false;
		}
		
		public override int GetID()
		{
			return nMsgID;
		}
		
		public override string GetName()
		{
			return "AnsGetReceivedGameMail";
		}
		
		public override int GetLength()
		{
			int _n = 0;
			
			if( this.bSubMessageFlag == false )
			{
				_n = _n + Serializer.GetIntLength( nMsgID );
			}
			_n = _n + Serializer.GetMessageLength( header );
			_n = _n + Serializer.GetMessageLength( mail );
			return _n;
		}
		
		public override void Save( BinaryWriter stream )
		{
			if( this.bSubMessageFlag == false )
			{
				stream.Write( IPAddress.HostToNetworkOrder( nMsgID ) );
			}
			Serializer.SaveMessage( stream, header );
			Serializer.SaveMessage( stream, mail );
		}
		
		public override void Load( BinaryReader stream )
		{
			if( this.bSubMessageFlag == false )
			{
				int _msgid = IPAddress.NetworkToHostOrder( stream.ReadInt32() );
				// The check runs only without the sub-message flag; with the flag set, Load starts
				// reading the header at the current stream position.
				if(_msgid != AnsGetReceivedGameMail.nMsgID) throw new XDRException( "AnsGetReceivedGameMail.Load() - Invalid message identifier" );
			}
			Serializer.LoadMessage( stream, header );
			Serializer.LoadMessage( stream, mail );
		}
		
		public override void SetSubMessageFlag( bool bSubMessageFlag )
		{
			this.bSubMessageFlag = bSubMessageFlag;
		}
		
		public override bool GetSubMessageFlag()
		{
			return this.bSubMessageFlag;
		}
	}
}
