// Master-server stand-in (not Unity's master server): lets copies of the game on this machine find each other, over
// the loopback address only. One TCP port on 127.0.0.1 (argument 1, default 23466) serves:
// - as the HTTP proxy that the players' HTTP_PROXY names: GET .../PRIRERENMasterServer3.txt, the address list that
//   MultiPlayer.Init downloads, answers two lines that name this stand-in: the master server's address:port and the
//   NAT facilitator's address:port (127.0.0.1 and this port). No other address is ever fetched (any other path: 404).
// - the host list of MasterServer.RegisterHost / RequestHostList / PollHostList (stubs/UnityEngine/Network.cs):
//   "HOST\t<type>\t<guid>\t<port>\t<name>\t<comment>" lists a game while that connection stays open ("OK"), and
//   "PLAYERS\t<n>" on it updates its player count; "LIST\t<type>" answers one line a game of that type,
//   "<guid>\t<ip>\t<port>\t<players>\t<name>\t<comment>", then an empty line.
// Run: dotnet run --project stubs/MasterServer [port], then start each player with HTTP_PROXY=http://127.0.0.1:<port>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PRIREREN.MasterServer
{
    public sealed class MasterServerStandIn
    {
        private sealed class Host
        {
            public string Type, Guid, Ip, Name, Comment;
            public int Port, Players = 1;
        }

        private readonly TcpListener _listener;
        private readonly List<Host> _hosts = new List<Host>();

        /// <summary>Prints what happens (the program does; tests keep it quiet).</summary>
        public bool Verbose;

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public static int Main(string[] args)
        {
            MasterServerStandIn server = Start(args.Length > 0 ? int.Parse(args[0]) : 23466);
            server.Verbose = true;
            Console.WriteLine("Master-server stand-in on 127.0.0.1:" + server.Port + ". Start each player with HTTP_PROXY=http://127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Listens on 127.0.0.1 at that port (0: any free port) and serves on background threads.</summary>
        public static MasterServerStandIn Start(int port)
        {
            MasterServerStandIn server = new MasterServerStandIn(port);
            server._listener.Start();
            new Thread(server.Accept) { IsBackground = true }.Start();
            return server;
        }

        private MasterServerStandIn(int port) { _listener = new TcpListener(IPAddress.Loopback, port); }

        public void Stop() { _listener.Stop(); }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = _listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            Host host = null;
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
                    StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] f = line.Split('\t');
                        if (line.StartsWith("GET "))
                        {
                            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                            bool found = line.Split(' ')[1].EndsWith("/PRIRERENMasterServer3.txt");
                            string body = found ? "127.0.0.1:" + Port + "\n127.0.0.1:" + Port + "\n" : "not found\n";
                            writer.Write("HTTP/1.1 " + (found ? "200 OK" : "404 Not Found") + "\r\nContent-Type: text/plain\r\nContent-Length: "
                                + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                            Say(line + (found ? ": the address list" : ": 404"));
                            return;
                        }
                        if (f[0] == "HOST" && f.Length == 6)
                        {
                            host = new Host { Type = f[1], Guid = f[2], Port = int.Parse(f[3]), Name = f[4], Comment = f[5],
                                Ip = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString() };
                            lock (_hosts) _hosts.Add(host);
                            writer.WriteLine("OK");
                            Say("listed " + host.Name + " (" + host.Comment + ") at " + host.Ip + ":" + host.Port);
                        }
                        else if (f[0] == "PLAYERS" && host != null)
                        {
                            host.Players = int.Parse(f[1]);
                        }
                        else if (f[0] == "LIST" && f.Length == 2)
                        {
                            lock (_hosts)
                                foreach (Host h in _hosts)
                                    if (h.Type == f[1]) writer.WriteLine(string.Join("\t", h.Guid, h.Ip, h.Port, h.Players, h.Name, h.Comment));
                            writer.WriteLine();
                            return;
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                if (host != null)
                {
                    lock (_hosts) _hosts.Remove(host);
                    Say("unlisted " + host.Name);
                }
            }
        }

        private void Say(string s) { if (Verbose) Console.WriteLine(s); }
    }
}
