// Stand-in for Unity's legacy networking (not Unity): Network, NetworkView, RPC and MasterServer between copies of the
// game on this machine, over the loopback address only (TCP, one line a message; it never connects elsewhere).
// - Network.InitializeServer listens on 127.0.0.1 at the port given (at most `connections` players); Network.Connect(guid)
//   takes the server's address from the host list last received from the master server and connects to it.
// - MasterServer.RegisterHost / RequestHostList / PollHostList talk to the master server at MasterServer.ipAddress:port
//   (the master-server stand-in, stubs/MasterServer): a game stays listed while its server runs.
// - NetworkView.RPC(name, mode, args) (ints, floats, strings) goes to the other side (Server, Others) and, for All, runs
//   here at once; Buffered calls are kept by the server and sent to players who connect later. The receiving side calls
//   the [RPC] method of that name on the component that its NetworkView observes.
// - What arrives from the network is handled on the frame loop (Engine.RunFrame calls Network.Poll), never on a socket
//   thread: OnServerInitialized, OnPlayerConnected, OnPlayerDisconnected, OnConnectedToServer, OnFailedToConnect,
//   OnDisconnectedFromServer, OnFailedToConnectToMasterServer and OnMasterServerEvent go by name to the scene's
//   behaviours, as Unity sends them. Network.Disconnect sends OnDisconnectedFromServer to this side at once.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError = 0,
        ConnectionFailed = 15,
        TooManyConnectedPlayers = 18,
        AlreadyConnectedToAnotherServer = -1,
        CreateSocketOrThreadFailure = -2,
    }

    public enum NetworkDisconnection
    {
        LostConnection = 20,
        Disconnected = 19,
    }

    public enum NetworkStateSynchronization
    {
        Off = 0,
        ReliableDeltaCompressed = 1,
        Unreliable = 2,
    }

    public enum RPCMode
    {
        Server = 0,
        Others = 1,
        All = 2,
        OthersBuffered = 5,
        AllBuffered = 6,
    }

    public enum MasterServerEvent
    {
        RegistrationFailedGameName = 0,
        RegistrationFailedGameType = 1,
        RegistrationFailedNoServer = 2,
        RegistrationSucceeded = 3,
        HostListReceived = 4,
    }

    public struct NetworkPlayer
    {
        internal int index;

        public override string ToString() { return index.ToString(); }
    }

    public sealed class HostData
    {
        public string gameName;
        public string comment;
        public int connectedPlayers;
        public string guid;
        public string[] ip;
        public int port;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute
    {
    }

    public sealed class Network
    {
        public static string natFacilitatorIP = "";
        public static int natFacilitatorPort = 50005;

        /// <summary>A connection: on the server, a player; on a client, the server.</summary>
        private sealed class Peer
        {
            public TcpClient Client;
            public StreamWriter Writer;
            public NetworkPlayer Player;
        }

        private static readonly ConcurrentQueue<Action> _incoming = new ConcurrentQueue<Action>();
        private static readonly List<Peer> _peers = new List<Peer>();
        private static readonly List<string> _buffered = new List<string>();
        private static TcpListener _listener;
        private static int _maxConnections, _lastPlayer;
        private static bool _connected;
        internal static string guid = "";

        public static bool isClient { get { return _connected; } }
        public static bool isServer { get { return _listener != null; } }
        public static NetworkPlayer[] connections { get { return _peers.Where(p => isServer || _connected).Select(p => p.Player).ToArray(); } }

        internal static int listenPort { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (isServer || _peers.Count > 0) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            TcpListener listener = new TcpListener(IPAddress.Loopback, listenPort);
            try { listener.Start(); }
            catch (SocketException e)
            {
                Debug.LogError("Network.InitializeServer: port " + listenPort + ": " + e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            _listener = listener;
            _maxConnections = connections;
            guid = Guid.NewGuid().ToString("N");
            new Thread(() =>
            {
                try { while (true) { TcpClient c = listener.AcceptTcpClient(); _incoming.Enqueue(() => Accepted(listener, c)); } }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            Later(() => { if (_listener == listener) Engine.SendToAll("OnServerInitialized"); });
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string GUID)
        {
            if (isServer || _peers.Count > 0) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            // Unity connects by GUID through the NAT facilitator. This stub looks the GUID up only
            // in the host list that RequestHostList last delivered, so the connection fails unless
            // that list is already in and names the host.
            HostData host = MasterServer.PollHostList().FirstOrDefault(h => h.guid == GUID);
            TcpClient c = host == null ? null : Open(host.ip[0], host.port);
            if (c == null)
            {
                Later(() => Engine.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
                return NetworkConnectionError.ConnectionFailed;
            }
            _peers.Add(Listen(c));
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            bool wasConnected = isServer || _peers.Count > 0;
            Close();
            if (wasConnected) Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
        }

        /// <summary>
        /// This stub ignores sendDisconnectionNotification and just closes the player's socket,
        /// where Unity can first tell the player it is being disconnected. On that player's side
        /// the closed socket arrives as OnDisconnectedFromServer with LostConnection.
        /// </summary>
        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
        {
            Peer p = _peers.FirstOrDefault(x => x.Player.index == target.index);
            if (p != null) p.Client.Close();
        }

        /// <summary>
        /// This stub always returns false, unlike Unity, which reports whether this machine has a
        /// public address.
        /// </summary>
        public static bool HavePublicAddress() { return false; }

        // ---------------------------------------------------------------- the stand-in's own

        /// <summary>Handles what arrived since the last frame (Engine.RunFrame calls it once a frame).</summary>
        internal static void Poll()
        {
            Action a;
            for (int n = _incoming.Count; n > 0 && _incoming.TryDequeue(out a); n--) a();
        }

        /// <summary>Closes everything without messages and forgets what was pending (Engine.Reset).</summary>
        internal static void Reset()
        {
            Close();
            Action a;
            while (_incoming.TryDequeue(out a)) { }
        }

        /// <summary>Runs on the next frame's poll.</summary>
        internal static void Later(Action a) { _incoming.Enqueue(a); }

        /// <summary>A connection to a loopback address (refused for any other), or null.</summary>
        internal static TcpClient Open(string ip, int port)
        {
            IPAddress address;
            if (!IPAddress.TryParse(ip, out address) || !IPAddress.IsLoopback(address))
            {
                Debug.LogError("Network stand-in: " + ip + " is not a loopback address");
                return null;
            }
            TcpClient c = new TcpClient();
            try { if (c.ConnectAsync(address, port).Wait(2000)) return c; }
            catch (Exception) { }
            c.Close();
            return null;
        }

        private static void Close()
        {
            if (_listener != null) _listener.Stop();
            _listener = null;
            foreach (Peer p in _peers) p.Client.Close();
            _peers.Clear();
            _buffered.Clear();
            _connected = false;
            MasterServer.Unregister();
        }

        /// <summary>A peer over that connection whose lines are read on a thread of their own and handled by Poll.</summary>
        private static Peer Listen(TcpClient c)
        {
            c.NoDelay = true;
            Peer p = new Peer { Client = c, Writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
            new Thread(() =>
            {
                try
                {
                    StreamReader reader = new StreamReader(c.GetStream(), new UTF8Encoding(false));
                    string line;
                    while ((line = reader.ReadLine()) != null) { string l = line; _incoming.Enqueue(() => Received(p, l)); }
                }
                catch (Exception) { }
                _incoming.Enqueue(() => Dropped(p));
            }) { IsBackground = true }.Start();
            return p;
        }

        private static void Write(Peer p, string line)
        {
            try { p.Writer.WriteLine(line); }
            catch (Exception) { }
        }

        private static void Accepted(TcpListener listener, TcpClient c)
        {
            if (_listener != listener) { c.Close(); return; }
            Peer p = Listen(c);
            if (_peers.Count >= _maxConnections)
            {
                Write(p, "FULL");
                c.Close();
                return;
            }
            p.Player = new NetworkPlayer { index = ++_lastPlayer };
            _peers.Add(p);
            Write(p, "OK");
            foreach (string line in _buffered) Write(p, line);
            MasterServer.UpdatePlayers(_peers.Count + 1);
            Engine.SendToAll("OnPlayerConnected", p.Player);
        }

        private static void Received(Peer p, string line)
        {
            if (!_peers.Contains(p)) return;
            if (line == "OK")
            {
                _connected = true;
                Engine.SendToAll("OnConnectedToServer");
                return;
            }
            if (line == "FULL")
            {
                _peers.Remove(p);
                p.Client.Close();
                Engine.SendToAll("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers);
                return;
            }
            string[] f = line.Split('\t');
            RPCMode mode = (RPCMode)int.Parse(f[1]);
            if (isServer && mode != RPCMode.Server)
            {
                if (mode == RPCMode.OthersBuffered || mode == RPCMode.AllBuffered) _buffered.Add(line);
                foreach (Peer other in _peers.ToList()) if (other != p) Write(other, line);
            }
            object[] args = f.Skip(3).Select(Decode).ToArray();
            // Unity routes an RPC to the NetworkView with the same view ID and calls it on every
            // script of that view's GameObject. This stub instead invokes the name on the observed
            // component of every NetworkView in the scene.
            foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView))) view.Invoke(f[2], args);
        }

        private static void Dropped(Peer p)
        {
            if (!_peers.Remove(p)) return;
            p.Client.Close();
            if (isServer)
            {
                MasterServer.UpdatePlayers(_peers.Count + 1);
                Engine.SendToAll("OnPlayerDisconnected", p.Player);
            }
            else if (_connected)
            {
                _connected = false;
                Engine.SendToAll("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
            }
            else Engine.SendToAll("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
        }

        internal static void Rpc(NetworkView view, string name, RPCMode mode, object[] args)
        {
            string line = "RPC\t" + (int)mode + "\t" + name + string.Concat(args.Select(a => "\t" + Encode(a)));
            if (!(isServer && mode == RPCMode.Server))
                foreach (Peer p in _peers.ToList()) Write(p, line);
            if (isServer && (mode == RPCMode.OthersBuffered || mode == RPCMode.AllBuffered)) _buffered.Add(line);
            if (mode == RPCMode.All || mode == RPCMode.AllBuffered || (isServer && mode == RPCMode.Server)) view.Invoke(name, args);
        }

        /// <summary>
        /// This stub sends only ints, floats and strings. Unity's RPCs also carry types such as
        /// Vector3, Quaternion, NetworkPlayer and NetworkViewID, which throw ArgumentException
        /// here.
        /// </summary>
        private static string Encode(object a)
        {
            if (a is int) return "i" + ((int)a).ToString(CultureInfo.InvariantCulture);
            if (a is float) return "f" + ((float)a).ToString("R", CultureInfo.InvariantCulture);
            if (a is string) return "s" + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)a));
            throw new ArgumentException("RPC argument of a type the stand-in does not send: " + (a == null ? "null" : a.GetType().Name));
        }

        private static object Decode(string a)
        {
            if (a[0] == 'i') return int.Parse(a.Substring(1), CultureInfo.InvariantCulture);
            if (a[0] == 'f') return float.Parse(a.Substring(1), CultureInfo.InvariantCulture);
            return Encoding.UTF8.GetString(Convert.FromBase64String(a.Substring(1)));
        }
    }

    public sealed class NetworkView : Behaviour
    {
        public Component observed;
        /// <summary>
        /// Nothing in this stub reads this field, so no state is synchronized. In Unity the
        /// observed component is serialized through OnSerializeNetworkView.
        /// </summary>
        public NetworkStateSynchronization stateSynchronization;

        public void RPC(string name, RPCMode mode, params object[] args) { Network.Rpc(this, name, mode, args); }

        /// <summary>Calls the [RPC] method of that name on the observed component.</summary>
        internal void Invoke(string name, object[] args)
        {
            if (observed != null && !observed.destroyed) Engine.Send(observed, name, args);
        }
    }

    public sealed class MasterServer
    {
        public static bool dedicatedServer;
        public static string ipAddress = "";
        public static int port = 23466;

        private static HostData[] _hosts = new HostData[0];
        private static TcpClient _registration;

        /// <summary>
        /// This stub blocks the caller while it talks to the master server, up to the 2-second
        /// timeouts, where Unity's request is asynchronous. The list and HostListReceived still
        /// arrive on the next frame's poll.
        /// </summary>
        public static void RequestHostList(string gameTypeName)
        {
            List<HostData> hosts = new List<HostData>();
            TcpClient c = Network.Open(ipAddress, port);
            try
            {
                using (c)
                {
                    StreamReader reader = Exchange(c, "LIST\t" + gameTypeName);
                    string line;
                    while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                    {
                        string[] f = line.Split('\t');
                        hosts.Add(new HostData { guid = f[0], ip = new[] { f[1] }, port = int.Parse(f[2]), connectedPlayers = int.Parse(f[3]), gameName = f[4], comment = f[5] });
                    }
                }
            }
            catch (Exception)
            {
                Network.Later(() => Engine.SendToAll("OnFailedToConnectToMasterServer", NetworkConnectionError.ConnectionFailed));
                return;
            }
            Network.Later(() =>
            {
                _hosts = hosts.ToArray();
                Engine.SendToAll("OnMasterServerEvent", MasterServerEvent.HostListReceived);
            });
        }

        public static HostData[] PollHostList() { return (HostData[])_hosts.Clone(); }

        public static void RegisterHost(string gameTypeName, string gameName, string comment)
        {
            if (!Network.isServer)
            {
                Network.Later(() => Engine.SendToAll("OnMasterServerEvent", MasterServerEvent.RegistrationFailedNoServer));
                return;
            }
            Unregister();
            TcpClient c = Network.Open(ipAddress, port);
            try
            {
                if (Exchange(c, string.Join("\t", "HOST", gameTypeName, Network.guid, Network.listenPort, gameName, comment)).ReadLine() != "OK")
                    throw new IOException("not registered");
            }
            catch (Exception)
            {
                if (c != null) c.Close();
                Network.Later(() => Engine.SendToAll("OnFailedToConnectToMasterServer", NetworkConnectionError.ConnectionFailed));
                return;
            }
            _registration = c;
            Network.Later(() => Engine.SendToAll("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded));
        }

        /// <summary>Sends a line to the master server and returns the reader of its answer.</summary>
        private static StreamReader Exchange(TcpClient c, string line)
        {
            c.ReceiveTimeout = 2000;
            byte[] bytes = new UTF8Encoding(false).GetBytes(line + "\n");
            c.GetStream().Write(bytes, 0, bytes.Length);
            return new StreamReader(c.GetStream(), new UTF8Encoding(false));
        }

        /// <summary>The listed game's player count (the server and its players).</summary>
        internal static void UpdatePlayers(int players)
        {
            try { if (_registration != null) Exchange(_registration, "PLAYERS\t" + players); }
            catch (Exception) { }
        }

        /// <summary>Unlists this server's game.</summary>
        internal static void Unregister()
        {
            if (_registration != null) _registration.Close();
            _registration = null;
        }
    }
}
