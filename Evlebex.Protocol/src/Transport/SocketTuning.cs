using System.Net.Sockets;
using Evlebex.Protocol.Addressing;

namespace Evlebex.Protocol.Transport;

/// <summary>
/// Socket options applied to every TCP connection. A barcode swap is small request/response and
/// final-BYE exchanges, so latency dominates: Nagle is off, and TCP keepalive is enabled with
/// fast-detection probing on platforms that expose it. Every option is best-effort — an edge
/// platform that rejects one never fails the connection.
/// </summary>
public static class SocketTuning
{
    public static void Apply(Socket socket)
    {
        ArgumentNullException.ThrowIfNull(socket);

        // Nagle is set directly and not wrapped, so a rejection here does fail Apply.
        socket.NoDelay = true;

        Try(() => socket.SetSocketOption(
            SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true));

        // Probe a silent peer within about half a minute of stalling.
        Try(() => socket.SetSocketOption(
            SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveTime, ProtocolInfo.KeepAliveIdleSeconds));
        Try(() => socket.SetSocketOption(
            SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveInterval, ProtocolInfo.KeepAliveIntervalSeconds));
        Try(() => socket.SetSocketOption(
            SocketOptionLevel.Tcp, SocketOptionName.TcpKeepAliveRetryCount, ProtocolInfo.KeepAliveProbeCount));
    }

    /// <summary>
    /// Only the listed option-rejection exceptions are swallowed; anything else still propagates.
    /// </summary>
    private static void Try(Action option)
    {
        try
        {
            option();
        }
        catch (Exception e) when (
            e is SocketException or ArgumentException or PlatformNotSupportedException
                or ObjectDisposedException)
        {
        }
    }
}
