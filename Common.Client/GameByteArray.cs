using System;
using System.IO;
using System.Text;

namespace Common.Foundation
{
    /// <summary>
    /// A growable byte buffer with one read/write cursor. Writes go at the cursor and move it,
    /// reads move it, and a read past the end throws. Integers are big-endian.
    /// </summary>
    public class GameByteArray
    {
        private MemoryStream m_stream = new MemoryStream();

        public int position
        {
            get { return (int)m_stream.Position; }
            set { m_stream.Position = value; }
        }

        public int DataCount
        {
            get { return (int)m_stream.Length; }
        }

        public int bytesAvailable
        {
            get { return DataCount - position; }
        }

        /// <summary>
        /// A copy of exactly the DataCount bytes held.
        /// </summary>
        public byte[] Buffer
        {
            get { return m_stream.ToArray(); }
        }

        public void writeByte(int value)
        {
            m_stream.WriteByte((byte)value);
        }

        public void writeInt(int value)
        {
            writeByte(value >> 24);
            writeByte(value >> 16);
            writeByte(value >> 8);
            writeByte(value);
        }

        public void writeBytes(byte[] bytes)
        {
            writeBytes(bytes, 0, bytes.Length);
        }

        public void writeBytes(byte[] bytes, int offset, int length)
        {
            m_stream.Write(bytes, offset, length);
        }

        public byte readByte()
        {
            int value = m_stream.ReadByte();
            if (value < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)value;
        }

        public int readUnsignedByte()
        {
            return readByte();
        }

        public int readInt()
        {
            return (readByte() << 24) | (readByte() << 16) | (readByte() << 8) | readByte();
        }

        /// <summary>
        /// Copies length bytes from the cursor into bytes, starting at offset there.
        /// </summary>
        public void readBytes(GameByteArray bytes, int offset, int length)
        {
            bytes.position = offset;
            bytes.writeBytes(read(length));
        }

        public string readUTFBytes(int length)
        {
            return Encoding.UTF8.GetString(read(length));
        }

        private byte[] read(int length)
        {
            if (length < 0 || length > bytesAvailable)
            {
                throw new EndOfStreamException();
            }
            byte[] data = new byte[length];
            m_stream.Read(data, 0, length);
            return data;
        }
    }
}
