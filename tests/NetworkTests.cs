/*
 * Runs scripted game sessions over the loopback network: starting a server and joining it should
 * log both sides connecting, and quitting should leave the peer disconnected; joining with no
 * server should log the failure. Each test first gets the loopback address and a free port, and
 * networking is shut down after it.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[Collection("game")]
public class NetworkTests : IDisposable
{
    public NetworkTests()
    {
        Environment.SetEnvironmentVariable("NETWORK_ADDRESS", "127.0.0.1");
        // Binding to port 0 makes the system pick a free loopback port; the port is read back,
        // then the listener is released so the server can bind to it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        ServerTest.listenPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
    }

    /// <summary>
    /// xUnit disposes each test's instance after that test, so every test ends with networking shut
    /// down, whether it passed or failed.
    /// </summary>
    public void Dispose() { Network.Shutdown(); }

    [Fact]
    public void StartServerThenJoinConnectsBothLogsAndQuitDisconnects()
    {
        string output = Game.Run("sterowanie", "gui Start Server", "gui Join Server", "frames 1", "show gui", "quit");

        Assert.Contains("Server started with ip: 127.0.0.1", output);
        Assert.Contains("Client connected.", output);
        Assert.Contains("Connected to server.", output);
        Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
    }

    [Fact]
    public void JoinWithNoServerLogsTheFailure()
    {
        string output = Game.Run("sterowanie", "gui Join Server", "frames 1", "show gui");

        Assert.Contains("Could not connect to server: ConnectionFailed", output);
    }
}
