/*
 * Sends each TEXT argument to HOST:PORT through an MClient and checks that a reply comes back for
 * every one. Text i goes out with code 2001 + i. The OnRecved handler records replies by code in a
 * concurrent dictionary, which Main polls through WaitFor. The exit code is 0 only when every sent
 * code has a recorded reply, and 1 on bad usage or any missing reply.
 */
using Common.Client;
using Common.Interface.Default;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace ClientExample
{
    /// <summary>
    /// A caller's use of MClient: ClientExample.exe HOST PORT TEXT... sends each TEXT with its own
    /// code and prints the replies that come back.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: ClientExample.exe HOST PORT TEXT...");
                return 1;
            }
            string[] texts = args.Skip(2).ToArray();
            ConcurrentDictionary<int, string> replies = new ConcurrentDictionary<int, string>();
            MClient client = new MClient(args[0], int.Parse(args[1]), new WelcomInfo("ClientExample", Environment.UserName));
            client.OnRecved += (sender, e) =>
            {
                // Code 10000 is skipped so the welcome reply is not counted as an answer to a
                // text.
                if (e.Code == 10000)
                {
                    Console.WriteLine("reply 10000 (welcome)");
                    return;
                }
                string message = BMessage.GetResult(client.ClientName, e.Data).Message;
                Console.WriteLine("reply " + e.Code + ": " + message);
                // Replies are keyed by code, so a repeated reply overwrites the entry rather than
                // raising Count.
                replies[e.Code] = message;
            };

            client.Connect();
            WaitFor(() => client.Connected);
            for (int i = 0; i < texts.Length; i++)
            {
                client.Send(BMessage.GetBytes(client.ClientName, 2001 + i, new ServiceRetData { Code = i, Message = texts[i] }));
            }
            // With three texts this waits for codes 2001, 2002 and 2003. It returns after five
            // seconds either way, so the check on missing below decides the result.
            WaitFor(() => replies.Count == texts.Length);
            client.Disconnect();

            string[] missing = texts.Where((text, i) => !replies.ContainsKey(2001 + i)).ToArray();
            if (missing.Length > 0)
            {
                Console.WriteLine("no reply to: " + string.Join(", ", missing));
                return 1;
            }
            return 0;
        }

        // Waits until done, or five seconds have passed.
        private static void WaitFor(Func<bool> done)
        {
            // 100 rounds of 50 ms give the five-second limit, and the loop stops early as soon as
            // done returns true.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(50);
            }
        }
    }
}
