/*
 * Keeps one TCP connection to a server and exchanges frames with it. Connect starts an
 * asynchronous connect, while Send connects synchronously when no socket is up; both paths send a
 * welcome frame with code 10000 and start a read loop. Each read copies its bytes into a
 * concurrent queue, and a pool thread started in InitClient drains that queue and reassembles
 * frames across chunks using LeftHead, LeftBuffer and needLen. Each complete body is parsed on a
 * separate asynchronous call and raised through OnRecved, and the steps log to a per-day file.
 */
using Common.Foundation;
using Common.Interface.Default;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Common.Client
{
    [Serializable]
    public class MClient
    {
        /// <summary>
        /// Raised once per parsed frame with its name, code and raw payload, on the asynchronous
        /// call that parses the frame rather than on the reading thread.
        /// </summary>
        public delegate void OnRecvedHandle(object sender, MessagePackage e);
        public event OnRecvedHandle OnRecved;
        private TcpClient m_socketClient;

        private int m_MinLength;
        private int m_recvCount;
        private bool m_run;
        
        /// <summary>
        /// Carries received chunks in arrival order from the read callback to the queue thread; it
        /// is replaced on every connect, before the socket field is set.
        /// </summary>
        private ConcurrentQueue<Byte[]> m_datagramQueue;

        public MClient(string ip, int port, WelcomInfo welcom)
        {
            // The name is C plus minutes, seconds and tenths of a second, so 10:34:56.7 gives
            // C34567.
            InitClient("C" + DateTime.Now.ToString("mmssf"), ip, port, welcom);
        }

        public MClient(string clientName, string ip, int port, WelcomInfo welcom)
        {
            InitClient(clientName, ip, port, welcom);
        }


        /// <summary>
        /// Must run before any connect: it fixes the log file, stores the endpoint and starts the
        /// queue thread, which runs until CloseClientSocket clears m_run.
        /// </summary>
        public void InitClient(string clientName, string ip, int port, WelcomInfo welcom)
        {
            Welcom = welcom;
            // The log goes into a Log folder beside this assembly, on any path separator.
            logPath = Path.GetDirectoryName(GetType().Assembly.Location);
            logPath = Path.Combine(logPath, "Log");
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }
            // The date is taken once here, so a client running past midnight keeps writing to the
            // file of the day it was created.
            logPath = Path.Combine(logPath, string.Format("Client{0}.txt", DateTime.Now.ToString("yyMMdd")));
            ClientName = clientName;
            IpAddress = ip;
            Port = port;

            m_MinLength = Encoding.UTF8.GetBytes(ClientName).Length + 10;
            m_run = true;
            ThreadPool.QueueUserWorkItem(new WaitCallback(CheckDatagramQueue));
        }

        public string ClientName { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public WelcomInfo Welcom { get; set; }
        private string logPath { get; set; }
        /// <summary>
        /// Reassembly state kept between chunks: LeftBuffer holds a frame still missing bytes,
        /// LeftHead holds a header cut off at a chunk end, and needLen holds the body length of the
        /// pending frame.
        /// </summary>
        private GameByteArray LeftBuffer;
        private byte[] LeftHead;
        private int needLen;

        /// <summary>
        /// False when no socket exists or reading its state throws.
        /// </summary>
        public bool Connected
        {
            get
            {
                try
                {
                    if (m_socketClient == null)
                        return false;
                    return m_socketClient.Connected;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Synchronous connect used by Send; the TcpClient constructor connects, and a failure is
        /// only logged, leaving m_socketClient null.
        /// </summary>
        private void MyConnect()
        {
            try
            {
                if (m_socketClient != null)
                    Disconnect();
                // A new queue is created on every connect, so chunks not yet processed from the
                // previous connection are lost, and so is a frame that it left incomplete.
                m_datagramQueue = new ConcurrentQueue<byte[]>();
                LeftBuffer = null;
                LeftHead = null;
                m_socketClient = new TcpClient(IpAddress, Port);
                m_socketClient.ReceiveTimeout = 30000;
                if (m_socketClient != null && m_socketClient.Connected)
                {
                    // Send sees a connected socket here, so it does not re-enter MyConnect.
                    Send(BMessage.GetBytes(ClientName, 10000, Welcom));
                    AsyncRead(m_socketClient);
                }
            }
            catch (Exception ex)
            {
                AddInfo("Connect Err " + ex.Message);
            }
        }


        /// <summary>
        /// Returns at once; the connect completes in EndConnect on a callback thread, and failures
        /// are logged rather than thrown.
        /// </summary>
        public void Connect()
        {
            try
            {
                if (m_socketClient != null)
                    Disconnect();
                StartConnect();
            }
            catch (Exception ex)
            {
                AddInfo("Connect Err " + ex.Message);
            }
        }

        private void StartConnect()
        {
            m_datagramQueue = new ConcurrentQueue<byte[]>();
            LeftBuffer = null;
            LeftHead = null;
            m_socketClient = new TcpClient();
            m_socketClient.ReceiveTimeout = 30000;
            m_socketClient.BeginConnect(this.IpAddress, this.Port, new AsyncCallback(EndConnect), m_socketClient);
        }

        private void EndConnect(IAsyncResult iar)
        {
            try
            {
                // AsyncState is the TcpClient passed to BeginConnect, so the field points at the
                // socket this callback completes.
                m_socketClient = (TcpClient)iar.AsyncState;
                m_socketClient.EndConnect(iar);
                if (m_socketClient != null && m_socketClient.Connected)
                {
                    Send(BMessage.GetBytes(ClientName, 10000, Welcom));
                    AsyncRead(m_socketClient);
                }
            }
            catch (Exception ex)
            {
                AddInfo("EndConnect exception " + ex.Message);
            }
        }


        public void Disconnect()
        {
            // Clearing the field in finally means the next Send reconnects even when Close throws.
            lock (this)
            {
                if (m_socketClient == null)
                {
                    return;
                }

                try
                {
                    m_socketClient.Close();
                    AddInfo("client disconnected successfully.");
                }
                catch (Exception err)
                {
                    AddInfo("client disconnected exception: " + err.Message);
                }
                finally
                {
                    m_socketClient = null;
                }
            }
        }

        public void CloseClientSocket()
        {
            try
            {
                // m_run is cleared first so the queue thread ends even if the socket calls below
                // throw; only InitClient sets it again and starts a new thread.
                m_run = false;
                m_socketClient.Client.Shutdown(SocketShutdown.Both);
                m_socketClient.Client.Close();
                m_socketClient.Client = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 开始异步读取数据
        /// </summary>
        private void AsyncRead(TcpClient sock)
        {
            // Each connection gets a fresh StateObject, whose 2 MB buffer is reused by every read
            // on that connection.
            StateObject state = new StateObject();
            state.client = sock;               // 在状态中保存接口变量

            NetworkStream ns = sock.GetStream();    // 获得网络数据流

            AddInfo("client connected.");

            if (ns.CanRead)
            {
                try
                {
                    ns.BeginRead(state.buffer, 0, StateObject.BufferSize, new AsyncCallback(EndAsyncRead), state);
                }
                catch (Exception ex)
                {
                    AddInfo("Read Err " + ex.ToString());
                }
            }
        }
        /// <summary>
        /// 异步读取结束
        /// </summary>
        private void EndAsyncRead(IAsyncResult ar)
        {
            try
            {
                StateObject state = (StateObject)ar.AsyncState;
                // A cleared or closed client ends the read loop silently, since no further
                // BeginRead is issued.
                if (state.client == null)
                {
                    return;
                }
                if (!state.client.Connected)
                {
                    return;
                }
                NetworkStream ns = state.client.GetStream();   // 读取网络数据流
                int intBytes = ns.EndRead(ar);                 // 读取的字节数
                state.totalBytesRead += intBytes;              // netstream中可读取的字节数
                if (intBytes > 0)
                {
                    // The bytes are copied out because the next BeginRead overwrites state.buffer
                    // while the queue thread may not yet have processed this chunk.
                    byte[] chunk = new byte[intBytes];

                    Array.Copy(state.buffer, 0, chunk, 0, intBytes);
                    m_datagramQueue.Enqueue(chunk);
                    ns.BeginRead(state.buffer, 0, StateObject.BufferSize, new AsyncCallback(EndAsyncRead), state);
                }
                else
                {
                    // Zero bytes means the server closed its side, so the stream and the client
                    // are closed and reading stops.
                    ns.Close();            // 关闭网络连接
                    state.client.Close();
                }
            }
            catch (Exception ex)
            {
                AddInfo("EndAsyncRead Err " + ex.Message);
            }
        }

        /// <summary>
        /// Handles one chunk at a time in order, so the reassembly fields need no lock; the socket
        /// is checked first because the queue is null until the first connect.
        /// </summary>
        private void CheckDatagramQueue(object state)
        {
            while (m_run)
            {
                byte[] datagram;
                if (m_socketClient != null && m_datagramQueue.TryDequeue(out datagram))
                {
                    ResolveBuffer(datagram);
                    Thread.Sleep(1);
                }
                else
                {
                    Thread.Sleep(100);
                }
            }
        }


        /// <summary>
        /// 解析网络发送过来的数据： 60 xxxxxx xxxxxx 个数据字节 44 操作码  数据流 62
        /// </summary>
        protected virtual void ResolveBuffer(byte[] buffer)
        {
            m_recvCount++;
            try
            {
                if (LeftHead != null)
                {
                    // The last chunk ended inside a frame header.
                    buffer = LeftHead.Concat(buffer).ToArray();
                    LeftHead = null;
                }
                // The buffer is written from position 0, so bytes.position also indexes buffer
                // directly in the checks below.
                GameByteArray bytes = new GameByteArray();
                bytes.writeBytes(buffer);
                AddInfo("recv len = " + bytes.DataCount);
                bytes.position = 0;

                // Example: a chunk of 255, a length of 8 and 6 body bytes leaves a frame pending
                // with 6 of its 8 bytes. A next chunk of 2 bytes, 255, a length and more bytes
                // first gives those 2 bytes to the pending frame, completing it, then starts the
                // next frame at the 255.
                while (bytes.bytesAvailable > 0)
                {
                    // A 255 begins a new frame only when no partial frame is pending. Otherwise it
                    // counts as a continuation, even if it is 255.
                    if (buffer[bytes.position] == 255 && LeftBuffer == null)
                    {
                        // The header needs five bytes, the 255 and the length; with fewer, for
                        // example 255 and two more bytes at the chunk end, they wait in LeftHead.
                        if (bytes.bytesAvailable < 5)
                        {
                            // The rest of the header comes with the next chunk.
                            LeftHead = buffer.Skip(bytes.position).ToArray();
                            break;
                        }
                        LeftBuffer = new GameByteArray();
                        bytes.readUnsignedByte();
                        needLen = bytes.readInt();
                    }
                    // Takes only the bytes that the pending frame still needs; what follows in the
                    // chunk begins the next frame.
                    int take = Math.Min(needLen - LeftBuffer.DataCount, bytes.bytesAvailable);
                    LeftBuffer.writeBytes(buffer, bytes.position, take);
                    bytes.position += take;
                    // A complete frame is copied out and handed to CheckReplyDatagram through
                    // BeginInvoke, so the queue thread keeps parsing while the frame is handled;
                    // clearing LeftBuffer lets the next 255 start a frame.
                    if (LeftBuffer.DataCount == needLen)
                    {
                        LeftBuffer.position = 0;
                        GameByteArray body = new GameByteArray();
                        LeftBuffer.readBytes(body, 0, needLen);
                        CheckReplyHandle handle = CheckReplyDatagram;
                        handle.BeginInvoke(body, null, null);
                        LeftBuffer = null;
                    }
                }
            }
            catch (Exception ex)
            {
                AddInfo("ResolveBuffer Err " + ex.Message);
            }
        }

        private delegate void CheckReplyHandle(GameByteArray body);

        /// <summary>
        /// Checks the 60 and 62 markers and finds the end of the name by scanning for the first 44,
        /// then reads the code and the payload up to the final 62.
        /// </summary>
        private void CheckReplyDatagram(GameByteArray body)
        {
            body.position = 0;
            if (body.bytesAvailable <= 0 || body.Buffer[0] != 60 || body.Buffer[body.DataCount - 1] != 62)
            {
                return;
            }
            body.readByte();    // 60
            while (body.bytesAvailable > 0)
            {
                byte actByte = body.readByte();
                if (actByte == 44)
                {
                    break;
                }
            }
            // The position now sits just past the 44, so subtracting the leading 60 and the 44
            // gives the name length: 60, A, B, 44 leaves position 4 and a length of 2. A name
            // containing a 44 byte would end at that byte.
            int nameLength = body.position - 2;
            body.position = 1;
            String clientName = body.readUTFBytes(nameLength);
            body.readByte();    // 44
            int code = body.readInt();
            GameByteArray payload = new GameByteArray();

            // The last byte is the 62 marker and is left out; the payload stays as sent, and
            // BMessage.GetResult is the shown routine that decrypts such bytes.
            body.readBytes(payload, 0, body.bytesAvailable - 1);

            if (OnRecved != null)
            {
                MessagePackage package = new MessagePackage();
                package.ClientName = clientName;
                package.Code = code;
                package.Data = payload.Buffer;

                OnRecved(this, package);
            }
        }

        public void Send(GameByteArray datagram)
        {
            Send(datagram.Buffer);
        }

        /// <summary>
        /// 数据发送
        /// </summary>
        public void Send(byte[] datagram)
        {
            try
            {
                if (datagram == null || datagram.Length == 0)
                {
                    return;
                }
                // Reconnects synchronously when no connected socket exists; MyConnect sends the
                // welcome frame first, so on a new connection the welcome precedes this datagram.
                if (m_socketClient == null || m_socketClient.Client == null || !m_socketClient.Client.Connected)
                {
                    MyConnect();
                }

                m_socketClient.Client.Send(datagram);
                AddInfo("send text len = " + datagram.Length.ToString());
            }
            catch (Exception ex)
            {
                // A failed reconnect leaves m_socketClient null, so the send throws and ends here
                // too; Disconnect then clears the socket so the next Send connects again.
                AddInfo("send exception: " + ex.Message);

                Disconnect();
            }
        }

        /// <summary>
        /// Static, so every MClient in the process serializes its log writes through this one lock.
        /// </summary>
        private static readonly object m_logLock = new object();

        /// <summary>
        /// Appends one line with the time to logPath. Several threads and clients share the file,
        /// and a failed write is dropped, since this is called inside catch blocks.
        /// </summary>
        private void AddInfo(string message)
        {
            try
            {
                lock (m_logLock)
                {
                    File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Holds one connection's read state; the same buffer serves every BeginRead on that
    /// connection, which is why EndAsyncRead copies each chunk out.
    /// </summary>
    internal class StateObject
    {
        public TcpClient client;                        // 接口
        public int totalBytesRead;                         // 从netstream中读取的字节数
        public const int BufferSize = 1024 * 1024 * 2;     // 缓冲区大小
        public byte[] buffer = new byte[BufferSize];       // 缓冲区
        public string readType;
    }
}
