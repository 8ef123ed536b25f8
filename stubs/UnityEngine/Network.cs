// Stand-in for Unity's legacy networking (not Unity): the type and member surface only.
// NOT YET WORKING: every call below does nothing or reports no peer (the multiplayer issue makes them work over loopback).
using System;

namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError = 0,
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
    }

    public sealed class HostData
    {
        public string gameName;
        public string comment;
        public int connectedPlayers;
        public string guid;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPC : Attribute
    {
    }

    public sealed class Network
    {
        public static string natFacilitatorIP = "";
        public static int natFacilitatorPort = 50005;

        public static bool isClient { get { return false; } }
        public static bool isServer { get { return false; } }
        public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) { return NetworkConnectionError.NoError; }
        public static NetworkConnectionError Connect(string GUID) { return NetworkConnectionError.NoError; }
        public static void Disconnect() { }
        public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification) { }
        public static bool HavePublicAddress() { return false; }
    }

    public sealed class NetworkView : Behaviour
    {
        public Component observed;
        public NetworkStateSynchronization stateSynchronization;

        public void RPC(string name, RPCMode mode, params object[] args) { }
    }

    public sealed class MasterServer
    {
        public static bool dedicatedServer;
        public static string ipAddress = "";
        public static int port = 23466;

        public static void RequestHostList(string gameTypeName) { }
        public static HostData[] PollHostList() { return new HostData[0]; }
        public static void RegisterHost(string gameTypeName, string gameName, string comment) { }
    }
}
