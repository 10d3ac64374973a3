using System.Net;
using System.Net.Sockets;
using Evlebex.Protocol;

namespace Evlebex.Protocol.Transport;

/// <summary>
/// Listener construction shared by the server and the harness. Default placement opens one
/// dual-mode IPv6 socket (v4 space appears as mapped addresses).
/// </summary>
public static class TcpListening
{
    /// <summary>
    /// Binds and listens. <paramref name="loopbackOnly"/> restricts the listener to the IPv4
    /// loopback address; an explicit <paramref name="bindAddress"/> narrows the
    /// listener to that one interface (the multiple-local-interfaces option).
    /// </summary>
    public static Socket Listen(
        ushort port,
        bool loopbackOnly = false,
        int backlog = 128,
        IPAddress? bindAddress = null)
    {
        // Wildcard placement takes one dual-mode IPv6 socket (IPv4 space appears as mapped
        // addresses). A specific bind address keeps the family it names.
        var dualMode = bindAddress is null && !loopbackOnly && Socket.OSSupportsIPv6;
        var family = bindAddress?.AddressFamily
            ?? (dualMode ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork);

        var socket = new Socket(family, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            if (dualMode)
                socket.DualMode = true;

            // On Windows this keeps another socket from binding the same port alongside this
            // listener.
            if (OperatingSystem.IsWindows())
                socket.ExclusiveAddressUse = true;

            var address = bindAddress
                ?? (loopbackOnly ? IPAddress.Loopback : dualMode ? IPAddress.IPv6Any : IPAddress.Any);

            // A failure in bind or listen disposes the socket, so the caller never holds a
            // half-made listener.
            socket.Bind(new IPEndPoint(address, port));
            socket.Listen(backlog);
            return socket;
        }
        catch
        {
            socket.Dispose();
            throw;
        }
    }

    /// <summary>
    /// The default-port preference with its runtime fallback: binding the default port may fail
    /// because the port is busy or access is denied, and the listener then binds an ephemeral
    /// port instead. Reports the bound port; never walks a range.
    /// </summary>
    public static Socket ListenWithFallback(
        ushort port,
        bool loopbackOnly,
        out ushort boundPort,
        IPAddress? bindAddress = null)
    {
        Socket socket;
        try
        {
            socket = Listen(port, loopbackOnly, bindAddress: bindAddress);
        }
        catch (SocketException e) when (port != 0 && IsBindFailure(e))
        {
            socket = Listen(0, loopbackOnly, bindAddress: bindAddress);
        }

        // The real port is read back because a fallback bind picks it at runtime.
        boundPort = (ushort)((IPEndPoint)socket.LocalEndPoint!).Port;
        return socket;
    }

    public static bool IsBindFailure(SocketException exception)
    {
        ArgumentNullException.ThrowIfNull(exception);
        var code = exception.SocketErrorCode;
        return code is SocketError.AddressAlreadyInUse
            or SocketError.AccessDenied
            or SocketError.AddressNotAvailable;
    }

    /// <summary>
    /// A failed accept tied to one connection, never to the listener: a peer that reset or aborted
    /// while pending (surfaced as NetworkReset, ConnectionReset or ConnectionAborted) or whose
    /// accept timed out. The accept loop skips these and keeps serving instead of tearing the
    /// listener down.
    /// </summary>
    public static bool IsPerConnectionAcceptError(SocketException exception)
    {
        ArgumentNullException.ThrowIfNull(exception);
        var code = exception.SocketErrorCode;
        return code is SocketError.NetworkReset
            or SocketError.ConnectionReset
            or SocketError.ConnectionAborted
            or SocketError.TimedOut;
    }
}
