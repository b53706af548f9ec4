/*
 * Checks that GameByteArray writes from an offset, reads UTF-8 text back, and throws when read
 * past the end.
 */
using Common.Foundation;
using System.IO;
using Xunit;

namespace Common.Tests
{
    public class GameByteArrayTests
    {
        [Fact]
        public void WritesWithOffsetAndReadsUtf8ThenThrowsPastEnd()
        {
            byte[] text = System.Text.Encoding.UTF8.GetBytes("xx客户端");
            GameByteArray bytes = new GameByteArray();
            bytes.writeBytes(text, 2, text.Length - 2);
            // Writing left the cursor at the end, so reading must start from 0.
            bytes.position = 0;
            Assert.Equal("客户端", bytes.readUTFBytes(bytes.DataCount));
            Assert.Throws<EndOfStreamException>(() => bytes.readByte());
        }
    }
}
