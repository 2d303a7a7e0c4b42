/*
 * Runs a non-blocking TCP client on .NET asynchronous callbacks. ConnectToServer resolves the
 * host, connects to the first address and then keeps exactly one receive pending at a time.
 * Incoming bytes gather in a growable NetBuffer, which ReceiveComplete splits into frames. Each
 * frame starts with a compact-U16 giving the whole frame size, header included, and each complete
 * frame goes to the overridable ProcessSinglePacket. Outgoing packets queue in pending_list and
 * StartWrite sends the whole queue as one batch. Shutdown clears connected and socket, and every
 * callback checks socket so that late completions return early.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System;

namespace TelteLor.Net
{
    /// <summary>
    /// Holds received bytes that have not been consumed yet: buffer[0..offset) is data carried over
    /// from earlier reads, and capacity grows together with buffer.
    /// </summary>
    public class NetBuffer
    {
        public byte[] buffer;
        public int capacity;
        public int offset;

        public NetBuffer()
        {
            buffer = new byte[1024];
            capacity = 1024;
            offset = 0;
        }
    };

    public class AsyncSocket
    {
        public bool connected = false;
        public string server;
        public int port;
        protected Socket socket = null;
        private NetBuffer recv_buffer = new NetBuffer();
        private bool sending = false;
        /// <summary>
        /// Packets queued by WritePacket and drained in one batch by StartWrite.
        /// </summary>
        private List<NetWritePacket> pending_list = new List<NetWritePacket>();

        public AsyncSocket()
        {

        }

        public void ConnectToServer(String s, int p)
        {
            server = s;
            port = p;
            // An empty server is only logged and StartConnect still runs; the DNS call sits in a
            // try, so any exception it throws is caught and logged there.
            if (String.IsNullOrEmpty(s)) { Debug.LogError("server ip is null"); }
            StartConnect();
        }

        /// <summary>
        /// Copies the frame into a new NetReadPacket, which parses the size and id; a frame that
        /// fails to parse is logged and dropped, and the connection stays open.
        /// </summary>
        public void ProcessSinglePacket(ref byte[] buffer, int offset, int PacketSize)
        {
            NetReadPacket packet = new NetReadPacket();
            if (!packet.Create(ref buffer, offset, PacketSize))
            {
                Debug.LogError("create NetPacket fail !");
                return;
            }
            ProcessSinglePacket(ref packet);
        }

        /// <summary>
        /// The default handler only logs the id and frame length. It runs inside ReceiveComplete
        /// before the next receive is posted.
        /// </summary>
        protected virtual void ProcessSinglePacket(ref NetReadPacket packet)
        {
            Debug.Log("process single packet : [" + packet.id + "] [" + packet.buffer.Length + "]");
        }

        private void StartConnect()
        {
            this.connected = false;
            try
            {
                Dns.BeginGetHostAddresses(server, new AsyncCallback(ResolutionComplete), null);
            }
            catch (Exception ex)
            {
                Debug.LogError("StartConnect Exception : " + ex.Message);
            }
        }

        void ResolutionComplete(IAsyncResult ar)
        {
            try
            {
                IPAddress[] ipAddress = Dns.EndGetHostAddresses(ar);
                if (ipAddress.Length > 0)
                {
                    Debug.Log("try to connect : " + server + ":" + port);
                    this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    this.socket.Blocking = false;
                    IAsyncResult result = this.socket.BeginConnect(new IPEndPoint(ipAddress[0], this.port), new System.AsyncCallback(ConnectComplete), null);
                }
                else
                {
                    Debug.LogError("Can't resolve ip : " + server);
                }
            }
            catch (Exception ex)
            {
                Debug.LogError("ResolusionComplete Exception : " + ex.Message);
            }
        }

        protected virtual void ConnectComplete(System.IAsyncResult ar)
        {
            try
            {
                // Shutdown may have run before the connect finished; socket is then null and the
                // result is ignored.
                if (socket == null)
                {
                    return;
                }
                Debug.Log("try end connect");
                socket.EndConnect(ar);
                this.connected = true;
                StartReceive();
                Debug.Log("ConnectComplete : " + server + ":" + port);
            }
            catch (Exception ex)
            {
                Debug.LogError("ConnectComplete Exception : " + ex.Message);
                Shutdown();
            }
        }

        private void StartReceive()
        {
            // Reads into the free tail after the offset bytes already held, so a partial frame
            // from the last read continues in place.
            IAsyncResult result = socket.BeginReceive(this.recv_buffer.buffer, this.recv_buffer.offset, this.recv_buffer.capacity - this.recv_buffer.offset, SocketFlags.None, new AsyncCallback(ReceiveComplete), null);
        }

        void ReceiveComplete(IAsyncResult ar)
        {
            try
            {
                if (socket == null) { return; }
                int readyToReadLength = socket.EndReceive(ar);
                // Zero bytes means the peer closed the connection.
                if (readyToReadLength == 0)
                {
                    Shutdown();
                    return;
                }

                int offset = 0;

                // size counts all unconsumed bytes, carried over plus new, and offset walks
                // forward as frames are taken. E.g. 3 left over and 10 new give 13; a 5-byte frame
                // leaves offset 5 and size 8.
                int size = this.recv_buffer.offset + readyToReadLength;
                while (size > 0)
                {
                    int packetSize = 0;
                    int header_size = Util.ReadCompactU16(ref this.recv_buffer.buffer, offset, size, ref packetSize);

                    // Only reached when the first byte announces a two-byte header but just one
                    // byte is present.
                    if (header_size == 0)
                    {
                        //半包
                        break;
                    }

                    // A size smaller than its own header would never move offset forward, so the
                    // stream is closed.
                    if (packetSize < header_size)
                    {
                        Debug.LogError("invalid packet size : " + packetSize);
                        Shutdown();
                        return;
                    }

                    if (header_size > 0 && packetSize > size)
                    {
                        break;
                    }

                    ProcessSinglePacket(ref this.recv_buffer.buffer, offset, packetSize);

                    offset += packetSize;
                    size -= packetSize;
                }
                // Moves a leftover partial frame to the front so the next read appends after it.
                if (offset > 0 && size > 0)
                {
                    Buffer.BlockCopy(this.recv_buffer.buffer, offset, this.recv_buffer.buffer, 0, size);
                }
                this.recv_buffer.offset = size;

                // The buffer is full only when a partial frame fills all of it, e.g. an incomplete
                // frame longer than 1024 bytes in the first 1024-byte buffer, so capacity doubles
                // to 2048 to let it finish.
                if (this.recv_buffer.offset >= this.recv_buffer.capacity)
                {
                    byte[] new_buffer = new byte[this.recv_buffer.capacity * 2];
                    Buffer.BlockCopy(this.recv_buffer.buffer, 0, new_buffer, 0, this.recv_buffer.capacity);
                    this.recv_buffer.capacity = this.recv_buffer.capacity * 2;
                    this.recv_buffer.buffer = new_buffer;
                }
                StartReceive();
            }
            catch (Exception ex)
            {
                // Any error while reading or handling packets closes the connection without
                // logging.
                Shutdown();
            }
        }

        public void Shutdown()
        {
            // The field is cleared before closing, so callbacks still in flight see null and
            // return.
            this.connected = false;
            Socket s = socket;
            socket = null;
            if (s != null)
            {
                try
                {
                    s.Shutdown(SocketShutdown.Both);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Shutdown Exception : " + ex.Message);
                }
                s.Close();
                s = null;
            }

            ShutdownFinished();
        }

        protected virtual void ShutdownFinished()
        {

        }

        /// <summary>
        /// Packets are dropped silently while there is no socket or no connection.
        /// </summary>
        public void WritePacket(NetWritePacket packet)
        {
            if (this.socket == null)
            {
                return;
            }
            if (!connected)
            {
                return;
            }

            lock (pending_list) { pending_list.Add(packet); }
            if (sending)
            {
                return;
            }

            StartWrite();
        }

        public void StartWrite()
        {
            sending = true;
            try
            {
                List<byte> new_list = new List<byte>();

                // All queued packets are framed back to back, and the queue is emptied under the
                // same lock, so a packet added meanwhile waits for a later flush.
                lock (pending_list)
                {
                    foreach (NetWritePacket packet in pending_list)
                    {
                        packet.AppendPacketData(ref new_list);
                    }
                    pending_list.Clear();
                }

                byte[] datas = new_list.ToArray();

                IAsyncResult result = socket.BeginSend(datas, 0, datas.Length, SocketFlags.None, new AsyncCallback(WriteComplete), null);
            }
            catch (Exception ex)
            {
                Debug.LogError("StartWrite Exception : " + ex.Message);
                Shutdown();
            }
            sending = false;
        }

        public void WriteComplete(IAsyncResult ar)
        {
            if (socket == null) { return; }
            int write_length = socket.EndSend(ar);

            // Packets queued while the send was in flight go out in a new batch.
            if (pending_list.Count > 0)
            {
                StartWrite();
            }
        }
    }
}
