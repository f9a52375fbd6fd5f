// Stand-in for Microsoft SQL Server, written for this project: TDS packets (MS-TDS 2.2.3). A message is read from
// the client packet by packet, and a reply is built in memory and sent in packets of the negotiated size.
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads the client's messages, one at a time, across the packets they are split into.</summary>
    internal sealed class TdsReader
    {
        private readonly Stream m_stream;
        private readonly byte[] m_packet = new byte[65536];
        private int m_pos, m_end;
        private bool m_last = true;

        public TdsReader(Stream stream)
        {
            m_stream = stream;
        }

        /// <summary>The packet type and the status bits of the current message's first packet.</summary>
        public byte Type { get; private set; }
        public byte Status { get; private set; }

        /// <summary>Skips what is left of the current message and starts the next one; false when the client has gone.</summary>
        public bool NextMessage()
        {
            SkipMessage();
            if (!ReadPacket())
                return false;
            Type = m_packet[0];
            Status = m_packet[1];
            return true;
        }

        /// <summary>Skips what is left of the current message.</summary>
        public void SkipMessage()
        {
            m_pos = m_end;
            while (!m_last)
            {
                NextPacket();
                m_pos = m_end;
            }
        }

        /// <summary>True when the current message has no more data.</summary>
        public bool AtEnd
        {
            get
            {
                while (m_pos == m_end && !m_last)
                    NextPacket();
                return m_pos == m_end;
            }
        }

        public byte Peek()
        {
            if (AtEnd)
                throw new InvalidDataException("the TDS message ended early");
            return m_packet[m_pos];
        }

        public byte Byte()
        {
            Peek();
            return m_packet[m_pos++];
        }

        public ushort UInt16() => (ushort)(Byte() | Byte() << 8);

        public int Int32() => UInt16() | UInt16() << 16;

        public long Int64() => (uint)Int32() | (long)Int32() << 32;

        public byte[] Bytes(int count)
        {
            var bytes = new byte[count];
            for (int done = 0; done < count;)
            {
                Peek();
                int n = Math.Min(count - done, m_end - m_pos);
                Buffer.BlockCopy(m_packet, m_pos, bytes, done, n);
                m_pos += n;
                done += n;
            }
            return bytes;
        }

        public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

        public string BVarChar() => Unicode(Byte());

        /// <summary>The rest of the current message.</summary>
        public byte[] Rest()
        {
            var rest = new MemoryStream();
            while (!AtEnd)
            {
                rest.Write(m_packet, m_pos, m_end - m_pos);
                m_pos = m_end;
            }
            return rest.ToArray();
        }

        private void NextPacket()
        {
            if (m_last)
                throw new InvalidDataException("the TDS message ended early");
            if (!ReadPacket())
                throw new EndOfStreamException();
        }

        private bool ReadPacket()
        {
            if (!Fill(0, 8))
                return false;
            int length = m_packet[2] << 8 | m_packet[3];
            if (length < 8)
                throw new InvalidDataException("bad TDS packet length " + length);
            Fill(8, length - 8);
            m_last = (m_packet[1] & 0x01) != 0;
            m_pos = 8;
            m_end = length;
            return true;
        }

        private bool Fill(int offset, int count)
        {
            while (count > 0)
            {
                int n = m_stream.Read(m_packet, offset, count);
                if (n <= 0)
                {
                    if (offset == 0)
                        return false;
                    throw new EndOfStreamException();
                }
                offset += n;
                count -= n;
            }
            return true;
        }
    }

    /// <summary>Builds a reply message and sends it as tabular-result packets of <see cref="PacketSize"/> bytes.</summary>
    internal sealed class TdsWriter
    {
        private readonly Stream m_stream;
        private byte[] m_buffer = new byte[16384];
        private byte[] m_packet = new byte[0];
        private int m_length;
        private byte m_packetId;

        public TdsWriter(Stream stream)
        {
            m_stream = stream;
        }

        /// <summary>The session id put in the packet headers (0 until the login).</summary>
        public int Spid { get; set; }

        /// <summary>The negotiated packet size (4096 until the login says otherwise).</summary>
        public int PacketSize { get; set; } = 4096;

        /// <summary>The number of bytes not sent yet; a row that fails half-way is cut off with <see cref="Truncate"/>.</summary>
        public int Position => m_length;

        public void Truncate(int position) => m_length = position;

        public void Byte(int value)
        {
            Room(1);
            m_buffer[m_length++] = (byte)value;
        }

        public void UInt16(int value)
        {
            Byte(value);
            Byte(value >> 8);
        }

        public void Int32(int value)
        {
            UInt16(value);
            UInt16(value >> 16);
        }

        public void Int64(long value)
        {
            Int32((int)value);
            Int32((int)(value >> 32));
        }

        public void Bytes(byte[] bytes)
        {
            Room(bytes.Length);
            Buffer.BlockCopy(bytes, 0, m_buffer, m_length, bytes.Length);
            m_length += bytes.Length;
        }

        public void Unicode(string text) => Bytes(Encoding.Unicode.GetBytes(text ?? ""));

        public void BVarChar(string text)
        {
            text = text ?? "";
            if (text.Length > 255)
                text = text.Substring(0, 255);
            Byte(text.Length);
            Unicode(text);
        }

        public void UsVarChar(string text)
        {
            text = text ?? "";
            UInt16(text.Length);
            Unicode(text);
        }

        /// <summary>Writes a USHORT length to be filled in by <see cref="Patch"/> once the data after it is written.</summary>
        public int Mark()
        {
            UInt16(0);
            return m_length;
        }

        public void Patch(int mark)
        {
            int length = m_length - mark;
            m_buffer[mark - 2] = (byte)length;
            m_buffer[mark - 1] = (byte)(length >> 8);
        }

        /// <summary>Sends the full packets built so far; with <paramref name="end"/>, everything, the last packet marked end of message.</summary>
        public void Flush(bool end)
        {
            int body = PacketSize - 8, sent = 0;
            while (m_length - sent > body || end)
            {
                int n = Math.Min(body, m_length - sent);
                bool last = end && sent + n == m_length;
                Send(sent, n, last);
                sent += n;
                if (last)
                    break;
            }
            Buffer.BlockCopy(m_buffer, sent, m_buffer, 0, m_length - sent);
            m_length -= sent;
            if (end)
                m_stream.Flush();
        }

        private void Send(int offset, int count, bool last)
        {
            if (m_packet.Length < count + 8)
                m_packet = new byte[Math.Max(count + 8, PacketSize)];
            m_packet[0] = 0x04;
            m_packet[1] = (byte)(last ? 0x01 : 0x00);
            m_packet[2] = (byte)((count + 8) >> 8);
            m_packet[3] = (byte)(count + 8);
            m_packet[4] = (byte)(Spid >> 8);
            m_packet[5] = (byte)Spid;
            m_packet[6] = ++m_packetId;
            m_packet[7] = 0;
            Buffer.BlockCopy(m_buffer, offset, m_packet, 8, count);
            m_stream.Write(m_packet, 0, count + 8);
        }

        private void Room(int count)
        {
            if (m_length + count > m_buffer.Length)
                Array.Resize(ref m_buffer, Math.Max(m_buffer.Length * 2, m_length + count));
        }
    }
}
