// Stand-in for Unity: legacy networking (Network, NetworkPlayer and its enums) over real TCP on
// this machine. A server listens on the given port; a client dials the address named by the
// NETWORK_ADDRESS setting (default 127.0.0.1), never the address the game passes. Socket work runs
// in the background; the engine calls Network.Poll once per frame, which sends the callbacks
// (OnServerInitialized, OnPlayerConnected, OnPlayerDisconnected, OnConnectedToServer,
// OnFailedToConnect, OnDisconnectedFromServer) by name to every active object.
//
// Wire protocol (both ends are this stand-in): on accept the server writes "UNS1", a status byte
// (1 accepted, 0 full) and the client's player number (4 bytes, little endian). Either end writes
// one 0xFF byte before closing on Network.Disconnect, so the other end can tell a closed
// connection (Disconnected) from a lost one (LostConnection). Nothing else is sent: RPCs and
// state synchronisation are not stood in for.
//
// Unlike Unity, one process may be server and client at once (the network test scene has both on
// one object); peerType then reports Server.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError = 0,
        RSAPublicKeyMismatch = 21,
        InvalidPassword = 23,
        ConnectionFailed = 15,
        TooManyConnectedPlayers = 18,
        ConnectionBanned = 22,
        AlreadyConnectedToServer = 16,
        AlreadyConnectedToAnotherServer = -1,
        CreateSocketOrThreadFailure = -2,
        IncorrectParameters = -3,
        EmptyConnectTarget = -4,
        InternalDirectConnectFailed = -5,
        NATTargetNotConnected = 69,
        NATTargetConnectionLost = 71,
        NATPunchthroughFailed = 73
    }

    public enum NetworkDisconnection
    {
        LostConnection = 20,
        Disconnected = 19
    }

    public enum NetworkPeerType
    {
        Disconnected = 0,
        Server = 1,
        Client = 2,
        Connecting = 3
    }

    /// <summary>A peer: the server is number 0, clients are numbered from 1 in the order they join.</summary>
    public struct NetworkPlayer
    {
        private readonly int index;
        private readonly string address;
        private readonly int portNumber;

        internal NetworkPlayer(int index, string address, int port)
        {
            this.index = index;
            this.address = address;
            portNumber = port;
        }

        internal int number { get { return index; } }

        public string ipAddress { get { return address ?? ""; } }
        public int port { get { return portNumber; } }

        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
        public override bool Equals(object other) { return other is NetworkPlayer p && p.index == index; }
        public override int GetHashCode() { return index; }
        public override string ToString() { return index.ToString(); }
    }

    public sealed class Network
    {
        private const byte Bye = 0xFF;
        private static readonly byte[] Magic = { (byte)'U', (byte)'N', (byte)'S', (byte)'1' };
        private const int ConnectTimeoutMs = 1500;
        // Handshakes begun here whose callback is not queued yet: Poll waits for them, so a callback
        // comes on the frame after the call that caused it, however fast the host runs frames.
        private static int inFlight;

        /// <summary>One TCP connection with the player at its other end.</summary>
        private sealed class Peer
        {
            public TcpClient tcp;
            public NetworkStream stream;
            public NetworkPlayer player;
            public volatile bool closingHere;
        }

        private static readonly object gate = new object();
        private static readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();

        // Server side (guarded by gate).
        private static TcpListener listener;
        private static int serverGeneration;
        private static readonly List<Peer> clients = new List<Peer>();
        private static int maxConnections;
        private static int nextPlayer = 1;
        private static NetworkPlayer serverPlayer;

        // Client side (guarded by gate).
        private static int clientGeneration;
        private static bool connecting;
        private static Peer server;
        private static NetworkPlayer clientPlayer;

        // ---- settings ----

        private static string Address() { return Engine.Setting("NETWORK_ADDRESS", "127.0.0.1"); }

        // ---- state ----

        public static NetworkPeerType peerType
        {
            get
            {
                lock (gate)
                {
                    if (listener != null) return NetworkPeerType.Server;
                    if (server != null) return NetworkPeerType.Client;
                    if (connecting) return NetworkPeerType.Connecting;
                    return NetworkPeerType.Disconnected;
                }
            }
        }

        public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
        public static bool isClient { get { lock (gate) return server != null; } }

        /// <summary>This peer: the server's own player while serving, else the client's.</summary>
        public static NetworkPlayer player
        {
            get
            {
                lock (gate)
                {
                    if (listener != null) return serverPlayer;
                    if (server != null) return clientPlayer;
                    return new NetworkPlayer(-1, Address(), 0);
                }
            }
        }

        /// <summary>The server's clients; for a client, the server.</summary>
        public static NetworkPlayer[] connections
        {
            get
            {
                lock (gate)
                {
                    if (listener != null) return clients.Select(c => c.player).ToArray();
                    if (server != null) return new[] { server.player };
                    return new NetworkPlayer[0];
                }
            }
        }

        // ---- server ----

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            lock (gate)
            {
                if (listener != null) return NetworkConnectionError.AlreadyConnectedToServer;
                IPAddress bind;
                if (!IPAddress.TryParse(Address(), out bind)) bind = IPAddress.Loopback;
                int port = listenPort;
                TcpListener l;
                try
                {
                    l = new TcpListener(bind, port);
                    l.Start();
                }
                catch (Exception ex)
                {
                    Debug.Log("Network: cannot listen on " + bind + ":" + port + ": " + ex.Message);
                    return NetworkConnectionError.CreateSocketOrThreadFailure;
                }
                listener = l;
                int generation = ++serverGeneration;
                maxConnections = Math.Max(0, connections);
                nextPlayer = 1;
                clients.Clear();
                var local = (IPEndPoint)l.LocalEndpoint;
                serverPlayer = new NetworkPlayer(0, local.Address.ToString(), local.Port);
                Task.Run(() => AcceptLoop(l, generation));
                pending.Enqueue(() =>
                {
                    if (ServerCurrent(generation)) Engine.Broadcast("OnServerInitialized", null);
                });
                return NetworkConnectionError.NoError;
            }
        }

        private static bool ServerCurrent(int generation) { lock (gate) return listener != null && serverGeneration == generation; }

        private static async Task AcceptLoop(TcpListener l, int generation)
        {
            while (true)
            {
                TcpClient tcp;
                try { tcp = await l.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch (Exception) { return; } // the listener was stopped
                Interlocked.Increment(ref inFlight);

                Peer peer = null;
                bool full;
                IPEndPoint remote;
                try { remote = (IPEndPoint)tcp.Client.RemoteEndPoint; }
                catch (Exception) { Drop(tcp); continue; }
                lock (gate)
                {
                    if (serverGeneration != generation || listener != l) { Drop(tcp); return; }
                    full = clients.Count >= maxConnections;
                    if (!full)
                    {
                        peer = new Peer { tcp = tcp, stream = tcp.GetStream() };
                        peer.player = new NetworkPlayer(nextPlayer++, remote.Address.ToString(), remote.Port);
                        clients.Add(peer);
                    }
                }
                try
                {
                    NetworkStream stream = tcp.GetStream();
                    byte[] hello = new byte[9];
                    Array.Copy(Magic, hello, 4);
                    hello[4] = (byte)(full ? 0 : 1);
                    int number = peer != null ? peer.player.number : 0;
                    for (int i = 0; i < 4; i++) hello[5 + i] = (byte)(number >> (8 * i));
                    await stream.WriteAsync(hello, 0, hello.Length).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    if (peer != null) lock (gate) clients.Remove(peer);
                    Drop(tcp);
                    continue;
                }
                if (full) { Drop(tcp); continue; }

                NetworkPlayer joined = peer.player;
                pending.Enqueue(() =>
                {
                    if (ServerCurrent(generation)) Engine.Broadcast("OnPlayerConnected", joined);
                });
                Interlocked.Decrement(ref inFlight);
                Peer watched = peer;
                _ = Task.Run(() => ReadUntilClosed(watched, graceful =>
                {
                    bool wasListed;
                    lock (gate) wasListed = clients.Remove(watched);
                    if (!wasListed || watched.closingHere) return;
                    watched.tcp.Close();
                    pending.Enqueue(() =>
                    {
                        if (ServerCurrent(generation)) Engine.Broadcast("OnPlayerDisconnected", watched.player);
                    });
                }));
            }
        }

        // ---- client ----

        /// <summary>Dials NETWORK_ADDRESS (not IP) at remotePort in the background; the result comes by callback.</summary>
        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            int generation;
            lock (gate)
            {
                if (server != null || connecting) return NetworkConnectionError.AlreadyConnectedToServer;
                connecting = true;
                generation = ++clientGeneration;
            }
            string host = Address();
            int port = remotePort;
            Interlocked.Increment(ref inFlight);
            Task.Run(() => Dial(host, port, generation));
            return NetworkConnectionError.NoError;
        }

        private static void Drop(TcpClient tcp)
        {
            tcp.Close();
            Interlocked.Decrement(ref inFlight);
        }

        private static bool ClientCurrent(int generation) { lock (gate) return clientGeneration == generation; }

        private static async Task Dial(string host, int port, int generation)
        {
            var tcp = new TcpClient();
            NetworkConnectionError failure = NetworkConnectionError.ConnectionFailed;
            Peer peer = null;
            try
            {
                using (var timeout = new CancellationTokenSource(ConnectTimeoutMs))
                {
                    await tcp.ConnectAsync(host, port, timeout.Token).ConfigureAwait(false);
                    NetworkStream stream = tcp.GetStream();
                    byte[] hello = new byte[9];
                    int got = 0;
                    while (got < hello.Length)
                    {
                        int n = await stream.ReadAsync(hello.AsMemory(got), timeout.Token).ConfigureAwait(false);
                        if (n == 0) break;
                        got += n;
                    }
                    bool valid = got == hello.Length && hello.Take(4).SequenceEqual(Magic);
                    if (valid && hello[4] == 0) failure = NetworkConnectionError.TooManyConnectedPlayers;
                    else if (valid && hello[4] == 1)
                    {
                        int number = hello[5] | hello[6] << 8 | hello[7] << 16 | hello[8] << 24;
                        var local = (IPEndPoint)tcp.Client.LocalEndPoint;
                        var remote = (IPEndPoint)tcp.Client.RemoteEndPoint;
                        peer = new Peer { tcp = tcp, stream = stream };
                        peer.player = new NetworkPlayer(0, remote.Address.ToString(), remote.Port);
                        var self = new NetworkPlayer(number, local.Address.ToString(), local.Port);
                        lock (gate)
                        {
                            if (clientGeneration == generation && connecting)
                            {
                                connecting = false;
                                server = peer;
                                clientPlayer = self;
                            }
                            else peer = null;
                        }
                        if (peer == null) { Drop(tcp); return; } // Disconnect was called meanwhile
                    }
                }
            }
            catch (Exception)
            {
                failure = NetworkConnectionError.ConnectionFailed;
            }

            if (peer == null)
            {
                tcp.Close();
                bool report;
                lock (gate)
                {
                    report = clientGeneration == generation && connecting;
                    if (report) connecting = false;
                }
                if (report)
                {
                    NetworkConnectionError error = failure;
                    pending.Enqueue(() =>
                    {
                        if (ClientCurrent(generation)) Engine.Broadcast("OnFailedToConnect", error);
                    });
                }
                Interlocked.Decrement(ref inFlight);
                return;
            }

            pending.Enqueue(() =>
            {
                if (ClientCurrent(generation)) Engine.Broadcast("OnConnectedToServer", null);
            });
            Interlocked.Decrement(ref inFlight);
            Peer watched = peer;
            await ReadUntilClosed(watched, graceful =>
            {
                bool wasCurrent;
                lock (gate)
                {
                    wasCurrent = server == watched;
                    if (wasCurrent) server = null;
                }
                if (!wasCurrent || watched.closingHere) return;
                watched.tcp.Close();
                NetworkDisconnection how = graceful ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection;
                pending.Enqueue(() =>
                {
                    if (ClientCurrent(generation)) Engine.Broadcast("OnDisconnectedFromServer", how);
                });
            }).ConfigureAwait(false);
        }

        /// <summary>Reads until the other end closes; graceful when it said goodbye first.</summary>
        private static async Task ReadUntilClosed(Peer peer, Action<bool> closed)
        {
            byte[] buffer = new byte[256];
            bool graceful = false;
            try
            {
                while (true)
                {
                    int n = await peer.stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
                    if (n == 0) break;
                    if (Array.IndexOf(buffer, Bye, 0, n) >= 0) { graceful = true; break; }
                }
            }
            catch (Exception)
            {
            }
            closed(graceful);
        }

        // ---- disconnecting ----

        /// <summary>Closes this peer's connections; OnDisconnectedFromServer(Disconnected) follows locally.</summary>
        public static void Disconnect()
        {
            if (CloseAll(true))
                pending.Enqueue(() => Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
        }

        public static void Disconnect(int timeout) { Disconnect(); }

        private static bool CloseAll(bool sayBye)
        {
            var closing = new List<Peer>();
            TcpListener l;
            bool any;
            lock (gate)
            {
                l = listener;
                any = listener != null || server != null || connecting;
                if (listener != null)
                {
                    serverGeneration++;
                    listener = null;
                    closing.AddRange(clients);
                    clients.Clear();
                }
                if (server != null || connecting)
                {
                    clientGeneration++;
                    if (server != null) closing.Add(server);
                    server = null;
                    connecting = false;
                }
            }
            if (l != null)
            {
                try { l.Stop(); } catch (Exception) { }
            }
            foreach (Peer p in closing)
            {
                p.closingHere = true;
                if (sayBye)
                {
                    try { p.stream.WriteByte(Bye); } catch (Exception) { }
                }
                try { p.tcp.Close(); } catch (Exception) { }
            }
            return any;
        }

        public static void RemoveRPCs(NetworkPlayer playerToClearRPCsFor) { }

        public static void DestroyPlayerObjects(NetworkPlayer playerToDestroy) { }

        // ---- engine and host ----

        /// <summary>Sends the callbacks collected since the last frame (main thread).</summary>
        internal static void Poll()
        {
            var waited = System.Diagnostics.Stopwatch.StartNew();
            while (Volatile.Read(ref inFlight) > 0 && waited.ElapsedMilliseconds < 2 * ConnectTimeoutMs) Thread.Sleep(1);
            Action a;
            while (pending.TryDequeue(out a)) a();
        }

        /// <summary>
        /// Closes everything at once, without callbacks and without a goodbye (at quit, or between
        /// tests): the other ends see a lost connection, as when a player's process ends.
        /// </summary>
        internal static void Shutdown()
        {
            CloseAll(false);
            Action a;
            while (pending.TryDequeue(out a)) { }
        }
    }
}
