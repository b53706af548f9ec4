// A plain stand-in for the real server, which is not part of this project. It does no more than
// echo: it listens on 127.0.0.1 at the port given, and writes each complete datagram (255, a 4-byte
// big-endian body length, the body) back unchanged on the connection that sent it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EchoServer
{
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: EchoServer.exe PORT");
                return 1;
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("echoing on 127.0.0.1:" + args[0]);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Echo(client)) { IsBackground = true }.Start();
            }
        }

        private static void Echo(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream ns = client.GetStream();
                    List<byte> pending = new List<byte>();
                    byte[] chunk = new byte[65536];
                    int read;
                    while ((read = ns.Read(chunk, 0, chunk.Length)) > 0)
                    {
                        pending.AddRange(new ArraySegment<byte>(chunk, 0, read));
                        // A datagram may arrive in pieces, or several in one read.
                        while (pending.Count >= 5)
                        {
                            int length = 5 + ((pending[1] << 24) | (pending[2] << 16) | (pending[3] << 8) | pending[4]);
                            if (pending.Count < length)
                            {
                                break;
                            }
                            ns.Write(pending.GetRange(0, length).ToArray(), 0, length);
                            pending.RemoveRange(0, length);
                            Console.WriteLine("echoed a datagram of " + length + " bytes");
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
