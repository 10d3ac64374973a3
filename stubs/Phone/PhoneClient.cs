// Stand-in for the Evlebex phone app (a device that is not here): it reads a pairing link,
// connects to the computer on 127.0.0.1 (the link never lists loopback) at the link's port,
// pairs or resumes, sends scans, reads acks and says bye. Used by the tests.
using System.Net;
using System.Net.Sockets;
using Evlebex.Crypto;
using Evlebex.Protocol;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Transport;
using Evlebex.Protocol.Wire;

namespace Evlebex.Phone;

/// <summary>The phone: its static key and, once it has read a link and paired, the computer and the device key.</summary>
public sealed class PhoneClient
{
    private readonly X25519KeyPair _static = X25519KeyPair.Generate();

    public PhoneClient(string deviceName = "Test Phone", string appVersion = "1.0", string platform = "android")
    {
        DeviceName = deviceName;
        AppVersion = appVersion;
        Platform = platform;
    }

    public string DeviceName { get; }

    public string AppVersion { get; }

    public string Platform { get; }

    /// <summary>The phone's static public key, which the computer stores for a paired device.</summary>
    public ReadOnlyMemory<byte> PublicKey => _static.PublicKey;

    /// <summary>The computer named by the last pairing link read.</summary>
    public PairingPayload? Computer { get; private set; }

    /// <summary>The resume key, kept once a pairing is welcomed.</summary>
    public byte[]? DeviceKey { get; internal set; }

    /// <summary>Reads the link, connects, runs the handshake with the link's secret and sends hello.</summary>
    /// <exception cref="ArgumentException">The text is not a pairing link.</exception>
    /// <exception cref="ConnectionException">The computer refused or closed the connection.</exception>
    public Task<PhoneSession> PairAsync(string link, CancellationToken cancellationToken = default)
    {
        if (!PairingPayload.TryParse(link, out var payload, out var error))
            throw new ArgumentException("Not a pairing link: " + error.Kind + ".", nameof(link));
        Computer = payload!;
        return ConnectAsync(ConnectMode.Pair, payload!.Secret.ToArray(), cancellationToken);
    }

    /// <summary>
    /// Connects again to the paired computer with the device key and sends hello; <paramref name="port"/> is where
    /// the computer listens now (the real phone finds it again by DNS-SD), by default the link's port.
    /// </summary>
    public Task<PhoneSession> ResumeAsync(ushort? port = null, CancellationToken cancellationToken = default) =>
        ConnectAsync(ConnectMode.Resume, DeviceKey ?? throw new InvalidOperationException("The phone is not paired."), cancellationToken, port);

    private async Task<PhoneSession> ConnectAsync(ConnectMode mode, byte[] psk, CancellationToken cancellationToken, ushort? port = null)
    {
        var computer = Computer ?? throw new InvalidOperationException("No pairing link was read.");
        var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        try
        {
            await socket.ConnectAsync(IPAddress.Loopback, port ?? computer.Port, cancellationToken).ConfigureAwait(false);
        }
        catch
        {
            socket.Dispose();
            throw;
        }

        var connection = FramedConnection.FromSocket(socket);
        try
        {
            var handshake = new InitiatorHandshakeState(EvlebexCrypto.Prologue, _static, computer.ComputerKey.Span);
            var request = new HandshakeRequest(mode, DeviceName, AppVersion, Platform);
            await connection.SendAsync(handshake.WriteMessage1(WireCodec.Encode(request))).ConfigureAwait(false);
            var message2 = await connection.ReceiveFrameAsync(cancellationToken).ConfigureAwait(false);
            var (payload, result) = handshake.ReadMessage2(message2!, psk);
            var response = WireCodec.DecodeHandshakeResponse(payload);
            connection.FrameLimit = ProtocolInfo.MaxFrameLength;
            var channel = new SecureChannel(connection, result);
            await channel.SendAsync(new HelloMessage(DeviceName, AppVersion, Platform)).ConfigureAwait(false);
            return new PhoneSession(this, channel, response, mode);
        }
        catch (Exception error)
        {
            connection.Close();
            throw ConnectionException.From(error);
        }
    }
}

/// <summary>One connection of the phone to the computer, after hello.</summary>
public sealed class PhoneSession : IAsyncDisposable
{
    private readonly PhoneClient _phone;
    private readonly SecureChannel _channel;
    private readonly ConnectMode _mode;

    internal PhoneSession(PhoneClient phone, SecureChannel channel, HandshakeResponse computer, ConnectMode mode)
    {
        _phone = phone;
        _channel = channel;
        Computer = computer;
        _mode = mode;
    }

    /// <summary>The computer's answer to the handshake.</summary>
    public HandshakeResponse Computer { get; }

    /// <summary>The six digits the phone shows, for the person to type on the computer.</summary>
    public string VerificationCode => ProtocolInfo.VerificationCode(_channel.HandshakeHash.Span);

    /// <summary>The computer's last reported state.</summary>
    public ComputerState? State { get; private set; }

    /// <summary>Waits past <c>awaitingApproval</c> for the welcome; a welcomed pairing keeps the device key.</summary>
    /// <exception cref="ConnectionException">The computer said bye or closed.</exception>
    public async Task<WelcomeMessage> WaitForWelcomeAsync(CancellationToken cancellationToken = default)
    {
        while (true)
        {
            switch (await ReceiveAsync(cancellationToken).ConfigureAwait(false))
            {
                case WelcomeMessage welcome:
                    State = welcome.State;
                    if (_mode == ConnectMode.Pair)
                        _phone.DeviceKey = ProtocolInfo.DeviceKey(_channel.HandshakeHash.Span);
                    return welcome;
                case ByeMessage bye:
                    throw ConnectionException.FromBye(bye.Reason);
            }
        }
    }

    /// <summary>Sends one scan and waits for its ack.</summary>
    /// <exception cref="ConnectionException">The computer said bye or closed.</exception>
    public async Task<AckMessage> SendScanAsync(ScanItem item, CancellationToken cancellationToken = default)
    {
        await SendAsync(new ScanMessage(item)).ConfigureAwait(false);
        while (true)
        {
            switch (await ReceiveAsync(cancellationToken).ConfigureAwait(false))
            {
                case AckMessage ack when ack.Id == item.Id:
                    return ack;
                case StateMessage state:
                    State = state.State;
                    break;
                case ByeMessage bye:
                    throw ConnectionException.FromBye(bye.Reason);
            }
        }
    }

    public Task SendAsync(WireMessage message) => _channel.SendAsync(message);

    public Task<WireMessage> ReceiveAsync(CancellationToken cancellationToken = default) =>
        _channel.ReceiveAsync(cancellationToken);

    /// <summary>Says bye and closes; true when the computer then closed cleanly.</summary>
    public Task<bool> ByeAsync() => _channel.CloseSendingAsync(new ByeMessage(ByeReason.Shutdown));

    public ValueTask DisposeAsync()
    {
        _channel.Close();
        return ValueTask.CompletedTask;
    }
}
