using System;
using System.Net;
using System.Net.Sockets;
using PrinterStandIn;

/// <summary>
/// The device stand-in from stubs/, started on a free loopback port for one test.
/// </summary>
public sealed class StandIn : IDisposable
{
    private readonly StandInServer _server;
    public readonly string Target;

    public StandIn(string controllerRelease = "1.2")
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Target = "127.0.0.1:" + port;
        _server = new StandInServer(port, controllerRelease);
        _server.Start();
    }

    public void Dispose()
    {
        _server.Stop();
    }
}
