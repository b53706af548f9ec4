/*
 * Tests MClient against a TcpListener that plays the server on a free loopback port. Each test
 * accepts the client's connection, parses its datagrams with ReadFrame, and writes datagrams back.
 * Every MessagePackage the client raises through OnRecved lands in m_received for timed takes.
 * Each connection starts with a welcome datagram, code 10000, whose payload is the welcome info as
 * JSON encrypted under the client name.
 */
using Common.Client;
using Common.Interface.Default;
using Common.Utils;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Common.Tests
{
    public class MClientTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, and the constructor reads it back from
        /// LocalEndpoint.
        /// </summary>
        private readonly TcpListener m_listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly BlockingCollection<MessagePackage> m_received = new BlockingCollection<MessagePackage>();
        private readonly WelcomInfo m_welcom = new WelcomInfo("tests", "li");
        private readonly MClient m_client;

        public MClientTests()
        {
            m_listener.Start();
            m_client = new MClient("Alpha", "127.0.0.1", ((IPEndPoint)m_listener.LocalEndpoint).Port, m_welcom);
            m_client.OnRecved += (sender, e) => m_received.Add(e);
        }

        public void Dispose()
        {
            m_client.Disconnect();
            m_listener.Stop();
        }

        private NetworkStream Accept()
        {
            System.Threading.Tasks.Task<TcpClient> accept = m_listener.AcceptTcpClientAsync();
            Assert.True(accept.Wait(5000));
            NetworkStream ns = accept.Result.GetStream();
            ns.ReadTimeout = 5000;
            return ns;
        }

        private static byte[] ReadExactly(NetworkStream ns, int count)
        {
            byte[] data = new byte[count];
            // Read may return fewer bytes than asked, so this loops. A return of 0 means the
            // client closed the connection, which fails the test.
            for (int read = 0; read < count; )
            {
                int n = ns.Read(data, read, count - read);
                Assert.True(n > 0);
                read += n;
            }
            return data;
        }

        // Reads one datagram as the server sees it: 255, the body length, then 60 name 44 code payload 62.
        private static MessagePackage ReadFrame(NetworkStream ns)
        {
            byte[] head = ReadExactly(ns, 5);
            Assert.Equal(255, head[0]);
            byte[] body = ReadExactly(ns, (head[1] << 24) | (head[2] << 16) | (head[3] << 8) | head[4]);
            // This assumes the name contains no byte 44, as holds for "Alpha".
            int comma = Array.IndexOf(body, (byte)44);
            // For a 12-byte body with a five-byte name, the comma is at 6 and the code at 7 to 10.
            // The payload then takes 12 - 6 - 6 = 0 bytes, leaving out the closing 62.
            MessagePackage package = new MessagePackage();
            package.ClientName = Encoding.UTF8.GetString(body, 1, comma - 1);
            package.Code = (body[comma + 1] << 24) | (body[comma + 2] << 16) | (body[comma + 3] << 8) | body[comma + 4];
            package.Data = body.Skip(comma + 5).Take(body.Length - comma - 6).ToArray();
            return package;
        }

        private NetworkStream ConnectAndReadWelcome()
        {
            m_client.Connect();
            NetworkStream ns = Accept();
            MessagePackage welcome = ReadFrame(ns);
            Assert.Equal(10000, welcome.Code);
            Assert.Equal("Alpha", welcome.ClientName);
            Assert.Equal(ClientJsonParse.ToJson(m_welcom), Encoding.UTF8.GetString(EFile.AESDecrypt(welcome.Data, "Alpha")));
            return ns;
        }

        private int[] Codes(int count)
        {
            MessagePackage package;
            int[] codes = new int[count];
            for (int i = 0; i < count; i++)
            {
                Assert.True(m_received.TryTake(out package, 5000));
                codes[i] = package.Code;
            }
            // Sorting means the order in which packages are raised does not matter.
            Array.Sort(codes);
            return codes;
        }

        [Fact]
        public void ConnectSendsWelcomeAndReassemblesFramesAcrossReads()
        {
            NetworkStream ns = ConnectAndReadWelcome();

            ServiceRetData sent = new ServiceRetData { Code = 4, Message = "split" };
            byte[] frame = BMessage.GetBytes("Alpha", 2001, sent);
            // The cut at 9 bytes falls inside the body after the 5-byte header. Flushing and
            // sleeping 50 ms make it likely the client sees the two parts in separate reads.
            ns.Write(frame, 0, 9);
            ns.Flush();
            Thread.Sleep(50);
            ns.Write(frame, 9, frame.Length - 9);
            MessagePackage package;
            Assert.True(m_received.TryTake(out package, 5000));
            Assert.Equal("Alpha", package.ClientName);
            Assert.Equal(2001, package.Code);
            ServiceRetData ret = BMessage.GetResult("Alpha", package.Data);
            Assert.Equal(4, ret.Code);
            Assert.Equal("split", ret.Message);

            // Two whole frames in one write must yield two packages.
            byte[] two = BMessage.GetBytes("Alpha", 2002).Concat(BMessage.GetBytes("Alpha", 2003, sent)).ToArray();
            ns.Write(two, 0, two.Length);
            Assert.Equal(new[] { 2002, 2003 }, Codes(2));

            byte[] first = BMessage.GetBytes("Alpha", 2004, sent);
            ns.Write(first, 0, 10);
            ns.Flush();
            Thread.Sleep(50);
            byte[] rest = first.Skip(10).Concat(BMessage.GetBytes("Alpha", 2005, sent)).ToArray();
            // The rest of 2004 and most of 2005 arrive together, leaving 8 bytes of 2005 for a
            // third write.
            ns.Write(rest, 0, rest.Length - 8);
            ns.Flush();
            Thread.Sleep(50);
            ns.Write(rest, rest.Length - 8, 8);
            Assert.Equal(new[] { 2004, 2005 }, Codes(2));

            // The first read ends inside the 5-byte header.
            ns.Write(first, 0, 3);
            ns.Flush();
            Thread.Sleep(50);
            ns.Write(first, 3, first.Length - 3);
            Assert.Equal(new[] { 2004 }, Codes(1));

            // A part of a frame from the old connection is not joined to the new one.
            ns.Write(first, 0, 10);
            ns.Flush();
            // The pause gives the client time to read the 10 leftover bytes before Connect runs
            // again.
            Thread.Sleep(300);
            ns = ConnectAndReadWelcome();
            byte[] next = BMessage.GetBytes("Alpha", 2006, sent);
            ns.Write(next, 0, next.Length);
            Assert.Equal(new[] { 2006 }, Codes(1));
            // Nothing else may arrive, so the leftover bytes produced no package on either
            // connection.
            Assert.False(m_received.TryTake(out package, 200));
        }

        [Fact]
        public void SendWithoutConnectionConnectsAndSendsWelcomeFirst()
        {
            // The second round follows a Disconnect, so it checks that Send reconnects on its own
            // each time.
            for (int round = 0; round < 2; round++)
            {
                m_client.Send(BMessage.GetBytes("Alpha", 3000 + round));
                NetworkStream ns = Accept();
                Assert.Equal(10000, ReadFrame(ns).Code);
                Assert.Equal(3000 + round, ReadFrame(ns).Code);
                Assert.True(m_client.Connected);
                m_client.Disconnect();
                Assert.False(m_client.Connected);
            }

            // The log sits in a Log folder beside the MClient assembly, one file per day, named
            // Client plus the yyMMdd date.
            string log = Path.Combine(Path.GetDirectoryName(typeof(MClient).Assembly.Location), "Log", "Client" + DateTime.Now.ToString("yyMMdd") + ".txt");
            // ReadWrite sharing lets the file open even if it is still held open for writing.
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                Assert.Contains("client connected.", reader.ReadToEnd());
            }
        }
    }
}
