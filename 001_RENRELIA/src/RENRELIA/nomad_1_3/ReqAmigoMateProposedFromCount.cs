using System;
using System.Net;
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    /// <summary>
    /// Request message whose wire layout is the message id (unless sent as a sub message), the
    /// header and four UTF-8 strings, with no list. GetLength, Save and Load must list the fields
    /// in the same order.
    /// </summary>
    public sealed class ReqAmigoMateProposedFromCount : IMessage
    {
        /// <summary>
        /// Message identifier
        /// </summary>
        public const int nMsgID = 100354394;

        /// <summary>
        /// When true, the message id is skipped in length, write and read, because the enclosing
        /// message frames this one.
        /// </summary>
        private bool bSubMessageFlag;

        /// <summary>
        /// Header
        /// </summary>
        public ReqHeader header = new RENRELIA.nomad_1_3.ReqHeader();

        public String serviceDomain;

        public String oauthProvider;

        public String gameNo;

        public String memberNo;

        public ReqAmigoMateProposedFromCount( )
        : base( )
        {
            this.bSubMessageFlag = false;
        }

        /// <summary>
        /// Acquires the message identifier
        /// </summary>
        /// <returns>Message identifier</returns>
        override public int GetID( )
        {
            return nMsgID;
        }

        /// <summary>
        /// Acquires the message name
        /// </summary>
        /// <returns>Message name</returns>
        override public String GetName( )
        {
            return "ReqAmigoMateProposedFromCount";
        }

        /// <summary>
        /// 메시지의 길이를 계산한다.
        /// </summary>
        /// <returns>메시지 길이</returns>
        override public int GetLength( )
        {
            int nLength = 0;

            if( bSubMessageFlag == false )
            {
                // Counts the leading message id only when this message stands alone, matching the
                // id write in Save.
                nLength += Serializer.GetIntLength( nMsgID );
            }

            nLength += Serializer.GetMessageLength( this.header );

            nLength += Serializer.GetStringLength( this.serviceDomain,  "utf-8" );

            nLength += Serializer.GetStringLength( this.oauthProvider,  "utf-8" );

            nLength += Serializer.GetStringLength( this.gameNo,  "utf-8" );

            nLength += Serializer.GetStringLength( this.memberNo,  "utf-8" );

            return nLength;
        }

        /// <summary>
        /// 메시지 바이트 스트림을 작성한다.
        /// </summary>
        /// <param name="stream">바이너리 스트림</param>
        override public void Save( System.IO.BinaryWriter stream )
        {
            if( bSubMessageFlag == false )
            {
                // 1. MessageID 쓰기
                stream.Write( System.Net.IPAddress.HostToNetworkOrder( nMsgID ) );
            }

            Serializer.SaveMessage( stream, this.header );

            Serializer.SaveString( stream, this.serviceDomain, "utf-8" );

            Serializer.SaveString( stream, this.oauthProvider, "utf-8" );

            Serializer.SaveString( stream, this.gameNo, "utf-8" );

            Serializer.SaveString( stream, this.memberNo, "utf-8" );

        }

        /// <summary>
        /// 메시지 바이트 스트림을 읽는다.
        /// </summary>
        /// <param name="stream">바이너리 스트림</param>
        override public void Load( System.IO.BinaryReader stream )
        {
            if( bSubMessageFlag == false )
            {
                // 1. MessageID 읽기
                int nLoadedMsgID = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32( ) );
                // A mismatched id throws before the header is read, so a wrong message type is
                // never partly decoded.
                if( nLoadedMsgID != nMsgID )
                {
                    throw new RENRELIA.XDR.XDRException( "ReqAmigoMateProposedFromCount.Load() - Invalid message identifier" );
                }
            }

            Serializer.LoadMessage( stream, this.header );

            this.serviceDomain = Serializer.LoadString( stream, "utf-8" );

            this.oauthProvider = Serializer.LoadString( stream, "utf-8" );

            this.gameNo = Serializer.LoadString( stream, "utf-8" );

            this.memberNo = Serializer.LoadString( stream, "utf-8" );

        }

        /// <summary>
        /// Sets the flag of a sub message
        /// </summary>
        /// <param name="bSubMessageFlag">The flag of the sub message</param>
        public override void SetSubMessageFlag( bool bSubMessageFlag )
        {
            this.bSubMessageFlag = bSubMessageFlag;
        }

        /// <summary>
        /// Gets the flag of a sub message
        /// </summary>
        /// <returns>This returns true, if a message instance is created as a sub message</returns>
        public override bool GetSubMessageFlag( )
        {
            return bSubMessageFlag;
        }
    }
}
