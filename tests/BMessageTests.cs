/*
 * Checks BMessage framing. It compares the exact bytes of a datagram with no payload, and checks
 * that a payload encrypted under one client name decodes under that name but not under another.
 */
using Common.Client;
using Common.Interface.Default;
using System;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace Common.Tests
{
    public class BMessageTests
    {
        [Fact]
        public void GetBytesWithoutPayloadFramesNameAndCode()
        {
            // The length field 12 counts the body after the 5-byte header: 60, the five UTF-8
            // bytes of the name, 44, the big-endian code, and the closing 62.
            byte[] expected = { 255, 0, 0, 0, 12, 60, 65, 108, 112, 104, 97, 44, 0, 0, 0, 7, 62 };
            Assert.Equal(expected, BMessage.GetBytes("Alpha", 7));
        }

        private static ServiceRetData NewRetData()
        {
            DataTable table = new DataTable("Items");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Count", typeof(int));
            table.Rows.Add("first", 1);
            table.Rows.Add("second", 2);
            DataSet set = new DataSet();
            set.Tables.Add(table);
            return new ServiceRetData { Code = 3, Message = "done", Data = set };
        }

        // The bytes between the code and the closing 62.
        private static byte[] Payload(byte[] datagram, string name)
        {
            // For "Alpha" this is 5 + 1 + 5 + 1 + 4 = 16, and the Take then drops the final byte.
            int start = 5 + 1 + Encoding.UTF8.GetByteCount(name) + 1 + 4;
            return datagram.Skip(start).Take(datagram.Length - start - 1).ToArray();
        }

        [Fact]
        public void PayloadIsEncryptedAndDecodedOnlyWithTheSameName()
        {
            byte[] datagram = BMessage.GetBytes("Alpha", 2001, NewRetData());
            Assert.Equal(62, datagram[datagram.Length - 1]);
            // The message text must not appear in readable form anywhere in the datagram.
            Assert.DoesNotContain("done", Encoding.UTF8.GetString(datagram));

            ServiceRetData ret = BMessage.GetResult("Alpha", Payload(datagram, "Alpha"));
            Assert.Equal(3, ret.Code);
            Assert.Equal("done", ret.Message);
            DataTable table = ret.Data.Tables["Items"];
            Assert.Equal(new object[] { "first", "second" }, table.Rows.Cast<DataRow>().Select(r => r["Name"]).ToArray());

            ServiceRetData other = null;
            try
            {
                other = BMessage.GetResult("Bravo", Payload(datagram, "Alpha"));
            }
            catch (CryptographicException)
            {
            }
            Assert.True(other == null || other.Message != "done");
        }
    }
}
