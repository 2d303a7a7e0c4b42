/*
 * Defines the frame format that both directions share. A frame is a compact-U16 total size, then a
 * compact-U16 id, then a payload of BitConverter integers and length-prefixed UTF-8 strings.
 * NetReadPacket copies one frame and reads its payload in order with a moving offset.
 * NetWritePacket collects a payload and adds the header when its bytes are appended to an outgoing
 * list. Util encodes compact values in one byte up to 127 or in two bytes up to 32767.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TelteLor.Net
{
    public class NetReadPacket
    {
        public byte[] buffer;
        public int offset;
        public int id;

        public NetReadPacket() { }

        /// <summary>
        /// s must be the whole frame length; after both headers are skipped, offset points at the
        /// first payload byte.
        /// </summary>
        public bool Create(ref byte[] b, int o, int s)
        {
            buffer = new byte[s];
            offset = 0;
            System.Buffer.BlockCopy(b, o, buffer, 0, s);

            int packetSize = 0;
            int header_size = 0;
            header_size = Util.ReadCompactU16(ref buffer, offset, s, ref packetSize);
            if (header_size == 0)
            {
                Debug.LogError("read packet size fail!!");
                return false;
            }
            offset += header_size;

            // Uses only the bytes after the size header, so a frame too short to hold an id fails
            // here.
            header_size = Util.ReadCompactU16(ref buffer, offset, s - offset, ref this.id);
            if (header_size == 0)
            {
                Debug.LogError("read packet id fail!!");
                return false;
            }
            offset += header_size;

            return true;
        }

        public UInt16 ReadU16()
        {
            // Reading past the end returns 0 and leaves offset where it is, so a short payload
            // yields zeros instead of an exception.
            if (offset + 2 > buffer.Length) { return 0; }
            UInt16 value = BitConverter.ToUInt16(buffer, offset);
            offset += 2;
            return value;
        }

        public int ReadInt()
        {
            if (offset + 4 > buffer.Length) { return 0; }
            int value = BitConverter.ToInt32(buffer, offset);
            offset += 4;
            return value;
        }

        public string ReadString()
        {
            UInt16 len = ReadU16();
            // If the announced length runs past the end, the two length bytes are still consumed
            // and an empty string comes back.
            if (offset + len > buffer.Length) { return string.Empty; }
            string value = Encoding.UTF8.GetString(buffer, offset, len);
            offset += len;
            return value;
        }
    };

    public class NetWritePacket
    {
        public List<byte> data_list;
        public int id;

        public NetWritePacket(int i)
        {
            id = i;
            data_list = new List<byte>();
        }

        public void Write(UInt16 value)
        {
            byte[] datas = BitConverter.GetBytes(value);
            Write(ref datas);
        }

        public void Write(int value)
        {
            byte[] datas = BitConverter.GetBytes(value);
            Write(ref datas);
        }

        public void Write(ref byte[] datas)
        {
            data_list.AddRange(datas);
        }

        public void WriteString(string str)
        {
            byte[] datas = Encoding.UTF8.GetBytes(str);
            // Matches ReadString: two length bytes, then the bytes; an empty string writes only
            // the prefix.
            UInt16 len = (UInt16)datas.Length;
            Write(len);
            if (len > 0)
            {
                Write(ref datas);
            }
        }

        /// <summary>
        /// Total size is payload plus 1 or 2 bytes for the id plus 1 or 2 for the size field
        /// itself. E.g. id 5 with 10 payload bytes gives 11, then 12, written as bytes 12, 5 and
        /// the payload.
        /// </summary>
        public void AppendPacketData(ref List<byte> buffer)
        {
            int data_length = data_list.Count;
            int packageLen = data_length;
            if (id > 127)
            {
                packageLen += 2;
            }
            else
            {
                packageLen += 1;
            }

            // The limit is 126 because a size of 127 plus one header byte would reach 128, which
            // needs the two-byte form.
            if (packageLen > 126)
            {
                packageLen += 2;
            }
            else
            {
                packageLen += 1;
            }

            // A value above 32767 adds no bytes and only logs an error.
            int packet_size = Util.WriteCompactU16(ref buffer, packageLen);
            int packetId = Util.WriteCompactU16(ref buffer, id);
          
            buffer.AddRange(data_list);
        }
    };

    public class Util
    {

        public Util() { }

        /// <summary>
        /// Returns the header length (1 or 2) and sets Value, or returns 0 and leaves Value
        /// unchanged when bytes run short. A set top bit marks the two-byte big-endian form: 0x81
        /// 0x2C gives (1&lt;&lt;8)+0x2C = 300.
        /// </summary>
        public static int ReadCompactU16(ref byte[] buffer, int offset, int size, ref int Value)
        {
            if (size < 1) { return 0; }

            if ((buffer[offset] & 0x80) != 0)
            {
                if (size < 2) { return 0; }
                Value = ((buffer[offset] & 0x7F) << 8) + buffer[offset + 1];
                return 2;
            }
            else
            {
                Value = buffer[offset];
                return 1;
            }
        }

        public static int WriteCompactU16(ref List<byte> buffer, int Value)
        {
            if (Value > 0x7FFF)
            {
                Debug.LogError("WriteCompactU16 fail : value > 32767");
                return 0;
            }
            if (Value > 127)
            {
                buffer.Add((byte)((Value >> 8) | 0x80));
                buffer.Add((byte)(Value & 0xFF));
                return 2;
            }
            else
            {
                buffer.Add((byte)(Value & 0xFF));
                return 1;
            }
        }
    };
}
