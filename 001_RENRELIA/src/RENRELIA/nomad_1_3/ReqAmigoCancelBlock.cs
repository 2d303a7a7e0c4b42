/*
 * Converts a cancel-block request to and from a binary record made of big-endian integers and
 * UTF-8 strings. The field order is the same in sizing, writing and reading: an optional message
 * ID, the header, four strings, then the opponents as a 4-byte count followed by that many
 * strings. The sub-message flag decides whether the ID appears, and it must agree between the
 * writer and the reader of the same bytes. Any field added or moved has to be changed in
 * GetLength, Save and Load together, or the size and the decoded values drift.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using RENRELIA.XDR;
using RENRELIA.XDR.Translator;

namespace RENRELIA.nomad_1_3
{
    public sealed class ReqAmigoCancelBlock : IMessage
    {
        /// <summary>
        /// Message identifier
        /// </summary>
        public const int nMsgID = 45125498;

        /// <summary>
        /// True when this record is embedded in another message; the ID prefix is then skipped on
        /// every path.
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

        /// <summary>
        /// Starts as an empty list, so an untouched instance serializes with a count of zero.
        /// </summary>
        public List<String> opponents = new List<String>( );

        public ReqAmigoCancelBlock( )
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
            return "ReqAmigoCancelBlock";
        }

        /// <summary>
        /// 메시지의 길이를 계산한다.
        /// </summary>
        /// <returns>메시지 길이</returns>
        override public int GetLength( )
        {
            int nLength = 0;

            // Leaving out the ID for a sub-message keeps the computed size equal to what Save
            // actually writes.
            if( bSubMessageFlag == false )
            {
                nLength += Serializer.GetIntLength( nMsgID );
            }

            // The header comes right after the optional ID and before every string, here as in
            // Save and Load.
            nLength += Serializer.GetMessageLength( this.header );

            nLength += Serializer.GetStringLength( this.serviceDomain,  "utf-8" );

            nLength += Serializer.GetStringLength( this.oauthProvider,  "utf-8" );

            nLength += Serializer.GetStringLength( this.gameNo,  "utf-8" );

            nLength += Serializer.GetStringLength( this.memberNo,  "utf-8" );

            // Adds 4 bytes for the list's element count. For example, two opponents take 4 plus
            // the two string lengths reported by GetStringLength.
            nLength += 4;
            foreach( String _opponents in this.opponents )
            {
                nLength += Serializer.GetStringLength( _opponents, "utf-8" );
            }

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

            // The element count is converted to network byte order so that Load's
            // NetworkToHostOrder recovers the same value.
            stream.Write( System.Net.IPAddress.HostToNetworkOrder( opponents.Count ) );
            foreach( String _opponents in this.opponents )
            {
                Serializer.SaveString( stream, _opponents, "utf-8" );
            }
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
                // Throws XDRException as soon as the leading integer is not this message's ID,
                // before the header is read.
                if( nLoadedMsgID != nMsgID )
                {
                    throw new RENRELIA.XDR.XDRException( "ReqAmigoCancelBlock.Load() - Invalid message identifier" );
                }
            }

            Serializer.LoadMessage( stream, this.header );

            this.serviceDomain = Serializer.LoadString( stream, "utf-8" );

            this.oauthProvider = Serializer.LoadString( stream, "utf-8" );

            this.gameNo = Serializer.LoadString( stream, "utf-8" );

            this.memberNo = Serializer.LoadString( stream, "utf-8" );

            // Emptying the list first prevents leftovers from an earlier Load or from caller code
            // from mixing with the decoded entries.
            this.opponents.Clear( );
            int unKnownCount = System.Net.IPAddress.NetworkToHostOrder( stream.ReadInt32( ) );
            // A negative or zero count skips the loop, so no strings are read.
            for( int i = 0; i < unKnownCount; i++ )
            {
                String iter = Serializer.LoadString( stream, "utf-8" );
                this.opponents.Add( iter );
            }
        }

        /// <summary>
        /// Sets the flag of a sub message
        /// </summary>
        /// <param name="bSubMessageFlag">The flag of the sub message</param>
        public override void SetSubMessageFlag( bool bSubMessageFlag )
        {
            // The flag changes the byte layout, so set it before sizing, writing or reading.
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
