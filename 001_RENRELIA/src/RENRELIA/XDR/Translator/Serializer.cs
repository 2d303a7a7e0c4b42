/*
 * Converts primitive values, strings and nested messages to and from a big-endian binary form over
 * BinaryWriter and BinaryReader. Each kind of value has three kinds of static member: a
 * Get...Length that gives the number of bytes the matching Save writes, a Save that writes, and a
 * Load that reads back in the same order. Array overloads loop over the scalar versions and write
 * no element count, so the caller must already know the size and pass a preallocated array to
 * Load. Multi-byte integers go through the IPAddress byte-order helpers, floats and doubles
 * through reversed BitConverter bytes, and strings as a 4-byte length followed by encoded bytes.
 * The message members set a message's sub-message flag around the call, so nested messages carry
 * no ID prefix of their own.
 */
using System;
using System.Text;
using System.IO;
using System.Net;

namespace RENRELIA.XDR.Translator
{
	/// <summary>
	/// Every member is static; an instance built by the public constructor holds no state.
	/// </summary>
	public sealed class Serializer
	{
		public Serializer()
		{

		}

		/// <summary>
		/// BinaryWriter.Write(bool) writes a single byte, so the size is 1 whatever the value.
		/// </summary>
		public static int GetBooleanLength( bool b )
		{
			return 1 /* bool */;
		}

		/// <summary>
		/// One byte per element with no count prefix, so an empty array gives 0.
		/// </summary>
		public static int GetBooleanLength( bool[] b )
		{
			return 1 /* bool */ * b.Length;
		}

		public static void SaveBoolean( BinaryWriter stream, bool b )
		{
			stream.Write( b );
		}

		public static void SaveBoolean( BinaryWriter stream, bool[] b )
		{
			for( int i = 0; i < b.Length; i++ )
			{
				SaveBoolean( stream, b[i] );
			}
		}

		public static bool LoadBoolean( BinaryReader stream )
		{
			// BinaryReader.ReadBoolean treats any nonzero byte as true.
			return stream.ReadBoolean();
		}

		/// <summary>
		/// Fills the array the caller supplies, reading exactly b.Length values; the array length
		/// is the only source of the count.
		/// </summary>
		public static void LoadBoolean( BinaryReader stream, bool[] b )
		{
			for( int i = 0; i < b.Length; i++ )
			{
				b[i] = LoadBoolean( stream );
			}
		}

		public static int GetCharLength( char c )
		{
			// A char is one UTF-16 code unit and always takes two bytes here.
			return 2; /* unicode char */
		}

		public static int GetCharLength( char[] c )
		{
			return 2 /* unicode char */ * c.Length;
		}

		public static void SaveChar( BinaryWriter stream, char c )
		{
			// The char is reinterpreted as a 16-bit signed value so the byte-order helper can swap
			// it; for example 'A' (0x0041) goes out as bytes 00 41.
			stream.Write( IPAddress.HostToNetworkOrder( (short)c ) );
		}

		public static void SaveChar( BinaryWriter stream, char[] c )
		{
			for( int i = 0; i < c.Length; i++ )
			{
				SaveChar( stream, c[i] );
			}
		}

		public static char LoadChar( BinaryReader stream )
		{
			// Reads two big-endian bytes and casts the swapped short back to char, so code units
			// above 0x7FFF keep their bits through the signed value.
			return (char)IPAddress.NetworkToHostOrder( stream.ReadInt16() );
		}

		public static void LoadChar( BinaryReader stream, char[] c )
		{
			for( int i = 0; i < c.Length; i++ )
			{
				c[i] = LoadChar( stream );
			}
		}

		public static int GetByteLength( byte b )
		{
			return 1 /* byte */;
		}

		public static int GetByteLength( byte[] b )
		{
			return 1 /* byte */ * b.Length;
		}

		/// <summary>
		/// A single byte has no byte order, so it is written as is.
		/// </summary>
		public static void SaveByte( BinaryWriter stream, byte b )
		{
			stream.Write( b );
		}

		public static void SaveByte( BinaryWriter stream, byte[] b )
		{
			for( int i = 0; i < b.Length; i++ )
			{
				SaveByte( stream, b[i] );
			}
		}

		public static byte LoadByte( BinaryReader stream )
		{
			return stream.ReadByte();
		}


		public static void LoadByte( BinaryReader stream, byte[] b )
		{
			for( int i = 0; i < b.Length; i++ )
			{
				b[i] = LoadByte( stream );
			}
		}

		public static int GetSByteLength( sbyte b )
		{
			return 1 /* signed byte */;
		}

		public static int GetSByteLength( sbyte[] b )
		{
			return 1 /* signed byte */ * b.Length;
		}

		/// <summary>
		/// Like SaveByte, one byte with no byte-order conversion.
		/// </summary>
		public static void SaveSByte( BinaryWriter stream, sbyte b )
		{
			stream.Write( b );
		}

		public static void SaveSByte( BinaryWriter stream, sbyte[] b )
		{
			for( int i = 0; i < b.Length; i++ )
			{
				SaveSByte( stream, b[i] );
			}
		}

		public static sbyte LoadSByte( BinaryReader stream )
		{
			return stream.ReadSByte();
		}

		public static void LoadSByte( BinaryReader stream, sbyte[] b )
		{
			for( int i = 0; i < b.Length; i++ )
			{
				b[i] = LoadSByte( stream );
			}
		}

		public static int GetUShortLength( UInt16 s )
		{
			return 2 /* unsigned short */;
		}

		public static int GetUShortLength( UInt16[] s )
		{
			return 2 /* unsigned short */ * s.Length;
		}

		public static void SaveUShort( BinaryWriter stream, UInt16 s )
		{
			// The cast to short only reaches the signed byte-order overload; 65535 becomes -1,
			// written as FF FF, and LoadUShort casts it back to 65535.
			stream.Write( IPAddress.HostToNetworkOrder( (short)s ) );
		}

		public static void SaveUShort( BinaryWriter stream, UInt16[] s )
		{
			for( int i = 0; i < s.Length; i++ )
			{
				SaveUShort( stream, s[i] );
			}
		}

		public static UInt16 LoadUShort( BinaryReader stream )
		{
			return (UInt16)IPAddress.NetworkToHostOrder( stream.ReadInt16() );
		}

		public static void LoadUShort( BinaryReader stream, UInt16[] s )
		{
			for( int i = 0; i < s.Length; i++ )
			{
				s[i] = LoadUShort( stream );
			}
		}

		public static int GetShortLength( Int16 s )
		{
			return 2 /* signed short */;
		}

		public static int GetShortLength( Int16[] s )
		{
			return 2 /* signed short */ * s.Length;
		}

		public static void SaveShort( BinaryWriter stream, Int16 s )
		{
			// Example: 258 is written as bytes 01 02.
			stream.Write( IPAddress.HostToNetworkOrder( s ) );
		}

		public static void SaveShort( BinaryWriter stream, Int16[] s )
		{
			for( int i = 0; i < s.Length; i++ )
			{
				SaveShort( stream, s[i] );
			}
		}

		public static Int16 LoadShort( BinaryReader stream )
		{
			return IPAddress.NetworkToHostOrder( stream.ReadInt16() );
		}

		public static void LoadShort( BinaryReader stream, Int16[] s )
		{
			for( int i = 0; i < s.Length; i++ )
			{
				s[i] = LoadShort( stream );
			}
		}

		public static int GetUIntLength( UInt32 n )
		{
			return 4 /* unsigned int */;
		}

		public static int GetUIntLength( UInt32[] n )
		{
			return 4 /* unsigned int */ * n.Length;
		}

		public static void SaveUInt( BinaryWriter stream, UInt32 n )
		{
			// The cast to Int32 keeps the same 32 bits in an unchecked context, so values above
			// Int32.MaxValue go out as their bit pattern and LoadUInt restores them.
			stream.Write( IPAddress.HostToNetworkOrder( (Int32)n ) );
		}

		public static void SaveUInt( BinaryWriter stream, UInt32[] n )
		{
			for( int i = 0; i < n.Length; i++ )
			{
				SaveUInt( stream, n[i] );
			}
		}

		public static UInt32 LoadUInt( BinaryReader stream )
		{
			return (UInt32)IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		}

		public static void LoadUInt( BinaryReader stream, UInt32[] n )
		{
			for( int i = 0; i < n.Length; i++ )
			{
				n[i] = LoadUInt( stream );
			}
		}

		public static int GetIntLength( Int32 n )
		{
			return 4 /* signed int */;
		}

		public static int GetIntLength( Int32[] n )
		{
			return 4 /* signed int */ * n.Length;
		}

		public static void SaveInt( BinaryWriter stream, Int32 n )
		{
			// Example: 1 is written as bytes 00 00 00 01.
			stream.Write( IPAddress.HostToNetworkOrder( n ) );
		}

		public static void SaveInt( BinaryWriter stream, Int32[] n )
		{
			for( int i = 0; i < n.Length; i++ )
			{
				SaveInt( stream, n[i] );
			}
		}

		public static Int32 LoadInt( BinaryReader stream )
		{
			return IPAddress.NetworkToHostOrder( stream.ReadInt32() );
		}

		public static void LoadInt( BinaryReader stream, Int32[] n )
		{
			for( int i = 0; i < n.Length; i++ )
			{
				n[i] = LoadInt( stream );
			}
		}

		public static int GetULongLength( UInt64 l )
		{
			return 8 /* unsigned long */;
		}

		public static int GetULongLength( UInt64[] l )
		{
			return 8 /* unsigned long */ * l.Length;
		}

		public static void SaveULong( BinaryWriter stream, UInt64 l )
		{
			// Same bit-pattern cast as SaveUInt, widened to 64 bits.
			stream.Write( IPAddress.HostToNetworkOrder( (Int64)l ) );
		}

		public static void SaveULong( BinaryWriter stream, UInt64[] l )
		{
			for( int i = 0; i < l.Length; i++ )
			{
				SaveULong( stream, l[i] );
			}
		}

		public static UInt64 LoadULong( BinaryReader stream )
		{
			return (UInt64)IPAddress.NetworkToHostOrder( stream.ReadInt64() );
		}

		public static void LoadULong( BinaryReader stream, UInt64[] l )
		{
			for( int i = 0; i < l.Length; i++ )
			{
				l[i] = LoadULong( stream );
			}
		}

		public static int GetLongLength( Int64 l )
		{
			return 8 /* signed long */;
		}

		public static int GetLongLength( Int64[] l )
		{
			return 8 /* signed long */ * l.Length;
		}

		public static void SaveLong( BinaryWriter stream, Int64 l )
		{
			stream.Write( IPAddress.HostToNetworkOrder( l ) );
		}

		public static void SaveLong( BinaryWriter stream, Int64[] l )
		{
			for( int i = 0; i < l.Length; i++ )
			{
				SaveLong( stream, l[i] );
			}
		}

		public static Int64 LoadLong( BinaryReader stream )
		{
			return IPAddress.NetworkToHostOrder( stream.ReadInt64() );
		}

		public static void LoadLong( BinaryReader stream, Int64[] l )
		{
			for( int i = 0; i < l.Length; i++ )
			{
				l[i] = LoadLong( stream );
			}
		}

		public static int GetFloatLength( float f )
		{
			return 4 /* float */;
		}

		public static int GetFloatLength( float[] f )
		{
			return 4 /* float */ * f.Length;
		}

		public static void SaveFloat( BinaryWriter stream, float f )
		{
            // BitConverter returns the bytes in host order; reversing them gives the most
            // significant byte first on a little-endian host, the order the integer members use.
            byte[] byteArray = BitConverter.GetBytes( f );
            Array.Reverse( byteArray );
            stream.Write( byteArray );
		}

		public static void SaveFloat( BinaryWriter stream, float[] f )
		{
			for( int i = 0; i < f.Length; i++ )
			{
				SaveFloat( stream, f[i] );
			}
		}

		public static float LoadFloat( BinaryReader stream )
		{
            // If the stream ends early, ReadBytes returns fewer than four bytes and
            // BitConverter.ToSingle throws.
            byte[] byteArray = stream.ReadBytes( sizeof( float ) );
            Array.Reverse( byteArray );

			return BitConverter.ToSingle( byteArray, 0 );
		}

		public static void LoadFloat( BinaryReader stream, float[] f )
		{
			for( int i = 0; i < f.Length; i++ )
			{
				f[i] = LoadFloat( stream );
			}
		}

		public static int GetDoubleLength( double d )
		{
			return 8 /*double */;
		}

		public static int GetDoubleLength( double[] d )
		{
			return 8 /* double */ * d.Length;
		}

		public static void SaveDouble( BinaryWriter stream, double d )
		{
            // Eight bytes reversed, the same as SaveFloat.
            byte[] byteArray = BitConverter.GetBytes( d );
            Array.Reverse( byteArray );
            stream.Write( byteArray );
		}

		public static void SaveDouble( BinaryWriter stream, double[] d )
		{
			for( int i = 0; i < d.Length; i++ )
			{
				SaveDouble( stream, d[i] );
			}
		}

		public static double LoadDouble( BinaryReader stream )
		{
			byte[] byteArray = stream.ReadBytes( sizeof( double ) );

			Array.Reverse( byteArray );

			return BitConverter.ToDouble( byteArray, 0 );
		}

		public static void LoadDouble( BinaryReader stream, double[] d )
		{
			for( int i = 0; i < d.Length; i++ )
			{
				d[i] = LoadDouble( stream );
			}
		}

		public static int GetStringLength( String strValue )
		{
			return GetStringLength( strValue, String.Empty );
		}

		/// <summary>
		/// Returns the exact byte count SaveString writes, a 4-byte length plus the encoded bytes.
		/// Null and empty both give 4, matching the bare zero length SaveString writes for them. An
		/// empty encodingType selects Encoding.Default; any other name goes to
		/// Encoding.GetEncoding, which throws on an unknown name. Example: "héllo" in utf-8 is 6
		/// bytes, so the result is 10.
		/// </summary>
		public static int GetStringLength( String strValue, String encodingType )
		{
			if( strValue == null || strValue.Length == 0 )
			{
				return 4;
			}
			
			if( encodingType.Length == 0 )
			{
				return 4 /* string length*/ + System.Text.Encoding.Default.GetBytes( strValue ).Length;
			}
			else
			{
				return 4 /* string length*/ + System.Text.Encoding.GetEncoding( encodingType ).GetBytes( strValue ).Length;
			}
		}

		public static int GetStringLength( String[] strValue )
		{
			return GetStringLength( strValue, String.Empty );
		}

		/// <summary>
		/// Adds up per-element sizes under the same rules as the scalar overload; there is no
		/// prefix for the element count.
		/// </summary>
		public static int GetStringLength( String[] strValue, String encodingType )
		{
			int totalLength = 0;
			for( int i = 0; i < strValue.Length; i++ )
			{
				int length = 4;
				if( strValue[i] == null || strValue[i].Length == 0 )
				{
					totalLength += length;
				}
				else if( encodingType.Length == 0 )
				{
					totalLength += System.Text.Encoding.Default.GetBytes( strValue[i] ).Length + length;
				}
				else
				{
					totalLength += System.Text.Encoding.GetEncoding( encodingType ).GetBytes( strValue[i] ).Length + length;
				}
			}
			
			return totalLength;
		}

		public static void SaveString( BinaryWriter stream, String strValue )
		{
			SaveString( stream, strValue, String.Empty );
		}

		public static void SaveString( BinaryWriter stream, String strValue, String encodingType  )
		{
			// Null and empty are both written as a four-byte zero, which reads the same in either
			// byte order; LoadString turns it back into null, not an empty string.
			if( strValue == null || strValue.Length == 0 )
			{
				stream.Write( 0 );
			}
			else 
			{
				if( encodingType.Length == 0 )
				{
					// The length prefix is the encoded byte count, not the character count, so it
					// matches the number of bytes the next line writes.
					stream.Write( (Int32)IPAddress.HostToNetworkOrder( System.Text.Encoding.Default.GetBytes( strValue ).Length ) );
					stream.Write( System.Text.Encoding.Default.GetBytes( strValue ) );
				}
				else
				{
					stream.Write( (Int32)IPAddress.HostToNetworkOrder( System.Text.Encoding.GetEncoding( encodingType ).GetBytes( strValue ).Length ) );
					stream.Write( System.Text.Encoding.GetEncoding( encodingType ).GetBytes( strValue ) );
				}
			}
		}

		public static void SaveString( BinaryWriter stream, String[] strValue )
		{
			SaveString( stream, strValue, String.Empty );
		}

		public static void SaveString( BinaryWriter stream, String[] strValue, String encodingType )
		{
			// Each element becomes a four-byte big-endian length followed by its encoded bytes,
			// and a null element becomes a bare zero length.
			for( int i = 0; i < strValue.Length; i++ )
			{
				if( strValue[i] == null || strValue.Length == 0 )
				{
					stream.Write( 0 );

					continue;
				}
				
				if( encodingType.Length == 0 )
				{
					stream.Write( (Int32)IPAddress.HostToNetworkOrder( System.Text.Encoding.Default.GetBytes( strValue[i] ).Length ) );
					stream.Write( System.Text.Encoding.Default.GetBytes( strValue[i] ) );
				}
				else
				{
					stream.Write( (Int32)IPAddress.HostToNetworkOrder( System.Text.Encoding.GetEncoding( encodingType ).GetBytes( strValue[i] ).Length ) );
					stream.Write( System.Text.Encoding.GetEncoding( encodingType ).GetBytes( strValue[i] ) );
				}
			}
		}

		public static String LoadString( BinaryReader stream )
		{
			return LoadString( stream, String.Empty );
		}

		public static String LoadString( BinaryReader stream, String encodingType )
		{
			// A length of zero or less reads no payload and returns null. A larger one goes
			// through ReadBytesInChunks, so memory grows with the bytes actually present rather
			// than with the claimed length.
			int stringLength = IPAddress.NetworkToHostOrder( stream.ReadInt32() );

			if( stringLength > 0 )
			{
				// If the stream ends early, the array is shorter than stringLength and only those
				// bytes are decoded.
				byte[] str = ReadBytesInChunks( stream, stringLength );

				if( encodingType.Length == 0 )
				{
					return System.Text.Encoding.Default.GetString( str );
				}
				else
				{
					return System.Text.Encoding.GetEncoding( encodingType ).GetString( str );
				}
			}
			
			return null;
		}

		public static void LoadString( BinaryReader stream, String[] strValue )
		{
			LoadString( stream, strValue, String.Empty );
		}

		public static void LoadString( BinaryReader stream, String[] strValue, String encodingType )
		{
			for( int i = 0; i < strValue.Length; i++ )
			{
				// Uses the same length-then-bytes layout as the scalar LoadString, once per
				// element.
				int stringLength = IPAddress.NetworkToHostOrder( stream.ReadInt32() );

				if( stringLength > 0 )
				{
					byte[] str = ReadBytesInChunks( stream, stringLength );

					if( encodingType.Length == 0 )
					{
						strValue[i] = System.Text.Encoding.Default.GetString( str );
					}
					else
					{
						strValue[i] = System.Text.Encoding.GetEncoding( encodingType ).GetString( str );
					}
				}
				else
				{
					// A zero or negative length stores null and overwrites whatever the caller's
					// array held.
					strValue[i] = null;
				}
			}
		}

		/// <summary>
		/// A count of up to 4096 goes to a single ReadBytes call. Larger counts are read 4096 at a
		/// time into a MemoryStream, stopping at the first short read, which ReadBytes returns only
		/// at end of stream. Example: a count of 10000 reads 4096, 4096 and 1808; if only 5000
		/// bytes remain, the second read returns 904 and the result holds 5000 bytes.
		/// </summary>
		private static byte[] ReadBytesInChunks( BinaryReader stream, int count )
		{
			const int chunkSize = 4096;

			if( count <= chunkSize )
			{
				return stream.ReadBytes( count );
			}

			using( MemoryStream buffer = new MemoryStream() )
			{
				while( count > 0 )
				{
					int requested = Math.Min( count, chunkSize );
					byte[] chunk = stream.ReadBytes( requested );
					buffer.Write( chunk, 0, chunk.Length );

					if( chunk.Length < requested )
					{
						break;
					}

					count -= chunk.Length;
				}

				return buffer.ToArray();
			}
		}

		/// <summary>
		/// Measures the message as a nested one: with the flag forced to true, GetLength leaves out
		/// the 4-byte ID, and the previous flag value is then put back.
		/// </summary>
		public static int GetMessageLength( IMessage Message )
		{
			bool bSubMessageFlag = Message.GetSubMessageFlag();

			Message.SetSubMessageFlag( true );

			int length = Message.GetLength();

			Message.SetSubMessageFlag( bSubMessageFlag );

			return length;
		}

		public static int GetMessageLength( IMessage[] Message )
		{
			int length = 0;
			
			for( int i = 0; i < Message.Length; i++ )
			{
				length += GetMessageLength( Message[i] );
			}

			return length;
		}

		public static void SaveMessage( BinaryWriter stream, IMessage Message )
		{
			// The caller's flag value is saved first and restored in finally, so the message
			// returns to its earlier mode even when Save throws.
			bool bSubMessageFlag = Message.GetSubMessageFlag();

			Message.SetSubMessageFlag( true );

			try
			{
				Message.Save( stream );
			}
			finally
			{
				Message.SetSubMessageFlag( bSubMessageFlag );
			}
		}

		public static void SaveMessage( BinaryWriter stream, IMessage[] Message )
		{
			for( int i = 0; i < Message.Length; i++ )
			{
				SaveMessage( stream, Message[i] );
			}
		}

		/// <summary>
		/// Loads into an existing message object; with the flag set, its Load neither reads nor
		/// checks an ID.
		/// </summary>
		public static void LoadMessage( BinaryReader stream, IMessage Message )
		{
			bool bSubMessageFlag = Message.GetSubMessageFlag();

			Message.SetSubMessageFlag( true );

			try
			{
				Message.Load( stream );
			}
			finally
			{
				Message.SetSubMessageFlag( bSubMessageFlag );
			}
		}

		/// <summary>
		/// Each element must already be a constructed message, and the array length sets how many
		/// are read.
		/// </summary>
		public static void LoadMessage( BinaryReader stream, IMessage[] Message )
		{

			for( int i = 0; i < Message.Length; i++ )
			{
				LoadMessage( stream, Message[i] );
			}
		}
	}
}
