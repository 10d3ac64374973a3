namespace Evlebex.Tests.Protocol;

using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Evlebex.Phone;
using Evlebex.Protocol;
using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Transport;
using Evlebex.Protocol.Wire;

/// <summary>The real receiver over loopback, with the phone stand-in on the other end and the test playing the app.</summary>
public sealed class ReceiverLoopbackTests : IAsyncLifetime
{
    private static readonly TimeSpan Limit = TimeSpan.FromSeconds(10);
    private readonly StaticIdentity _identity = StaticIdentity.Generate(X25519PublicKeyDeriver.Instance);
    private readonly AppHandlers _app = new();
    /// <summary>
    /// A fresh directory for each test instance, so the ledgers of different tests never share
    /// files.
    /// </summary>
    private readonly string _ledgerDirectory = Path.Combine(Path.GetTempPath(), "evlebex-ledger-" + Guid.NewGuid().ToString("N"));
    private FileScanLedger _ledger = null!;
    private ReceiverServer _server = null!;

    public Task InitializeAsync()
    {
        StartServer();
        return Task.CompletedTask;
    }

    public async Task DisposeAsync()
    {
        // The server goes first, then the ledger, and the directory is deleted only once nothing
        // uses it.
        await _server.DisposeAsync();
        _ledger.Dispose();
        Directory.Delete(_ledgerDirectory, recursive: true);
    }

    [Fact]
    public async Task PhonePairsFromTheLinkWithTheRightCodeThenTwoScansAreAcked()
    {
        var phone = new PhoneClient();
        // PairAsync returns once the phone has the verification code. The app's approval meanwhile
        // waits for the code the test types.
        await using var session = await PairAsync(phone, rightCode: true);
        await session.WaitForWelcomeAsync(Token());

        // DidPair ran once and stored the phone's own key.
        var device = Assert.Single(_app.Devices.Values);
        Assert.Equal(phone.DeviceKey, device.DeviceKey);
        for (var seq = 1; seq <= 2; seq++)
        {
            var ack = await session.SendScanAsync(Scan(seq), Token());
            Assert.Equal(AckResult.Typed, ack.Result);
        }
        Assert.Equal(2, _app.Delivered);
        Assert.True(await session.ByeAsync().WaitAsync(Limit));
    }

    [Fact]
    public async Task AWrongApprovalCodeDeclinesThePairing()
    {
        await using var session = await PairAsync(new PhoneClient(), rightCode: false);

        var refused = await Assert.ThrowsAsync<ConnectionException>(() => session.WaitForWelcomeAsync(Token()));
        Assert.Equal(ConnectionErrorKind.Declined, refused.Kind);
        Assert.Empty(_app.Devices);
    }

    [Theory]
    [InlineData("used")]
    [InlineData("expired")]
    [InlineData("wrong")]
    public async Task OnlyTheLiveSecretOfTheLinkPairs(string secret)
    {
        // TimeSpan.Zero makes the offer expire before it is used. Null keeps the server's default
        // lifetime.
        var offer = _server.BeginPairing(["192.168.1.10"], secret == "expired" ? TimeSpan.Zero : null);
        var link = offer.Payload.ToLink();
        if (secret == "used")
        {
            await using var first = await PairAsync(new PhoneClient(), rightCode: true, link);
            await first.WaitForWelcomeAsync(Token());
        }
        if (secret == "wrong")
        {
            var payload = offer.Payload;
            // Same key, hosts, port and name as the live offer; only the secret differs.
            link = new PairingPayload(payload.ComputerKey.Span, new byte[32], payload.Hosts, payload.Port, payload.ComputerName).ToLink();
        }

        await Assert.ThrowsAsync<ConnectionException>(() => new PhoneClient("Other Phone").PairAsync(link, Token()));
        // Only the "used" case leaves a device, the one from the first pairing. The refused second
        // attempt adds none.
        Assert.Equal(secret == "used" ? 1 : 0, _app.Devices.Count);
    }

    [Fact]
    public async Task AResentScanGetsTheLedgersDecisionWithoutASecondDeliveryAlsoAfterARestart()
    {
        // The first decision is Rejected. After the restart the app would answer Typed, so a
        // Rejected ack can only come from the ledger.
        _app.Decision = new ScanDecision(AckResult.Rejected, AckReason.BlockedApp, "Terminal");
        var phone = new PhoneClient();
        var scan = Scan(1);
        await using (var session = await PairAsync(phone, rightCode: true))
        {
            await session.WaitForWelcomeAsync(Token());
            await session.SendScanAsync(scan, Token());
            var resent = await session.SendScanAsync(scan, Token());
            Assert.Equal(AckMessage.For(scan.Id, _app.Decision), resent);
        }

        // The server stops before the ledger is closed. StartServer then reopens the ledger on the
        // same directory, and the decision survives from its files.
        await _server.StopAsync(Limit);
        _ledger.Dispose();
        StartServer();
        _app.Decision = new ScanDecision(AckResult.Typed);
        // The restarted server may listen elsewhere, so the new port is passed in.
        await using (var session = await phone.ResumeAsync(_server.Port, Token()))
        {
            await session.WaitForWelcomeAsync(Token());
            var afterRestart = await session.SendScanAsync(scan, Token());
            Assert.Equal(new AckMessage(scan.Id, AckResult.Rejected, AckReason.BlockedApp, "Terminal"), afterRestart);
        }
        // HandleScanAsync ran once across the resend and the restart.
        Assert.Equal(1, _app.Delivered);
    }

    [Fact]
    public async Task APairedPhoneResumesWithItsDeviceKey()
    {
        var phone = new PhoneClient();
        await using (var session = await PairAsync(phone, rightCode: true))
        {
            await session.WaitForWelcomeAsync(Token());
            Assert.True(await session.ByeAsync().WaitAsync(Limit));
        }

        await using var resumed = await phone.ResumeAsync(cancellationToken: Token());
        var welcome = await resumed.WaitForWelcomeAsync(Token());
        Assert.True(welcome.State.DeviceEnabled);
        Assert.Equal(AckResult.Typed, (await resumed.SendScanAsync(Scan(1), Token())).Result);
    }

    [Theory]
    [InlineData(true, ConnectionErrorKind.Removed)]
    [InlineData(false, ConnectionErrorKind.Closed)]
    public async Task ARemovedOrForgottenDeviceCannotResume(bool tombstone, ConnectionErrorKind refusal)
    {
        var phone = new PhoneClient();
        await using (var session = await PairAsync(phone, rightCode: true))
            await session.WaitForWelcomeAsync(Token());
        var id = Assert.Single(_app.Devices.Keys);
        // A tombstone with RemovedAt gives Removed. An unknown key gives only Closed, so a phone
        // that was never known learns nothing more.
        if (tombstone)
            _app.Devices[id] = _app.Devices[id] with { RemovedAt = DateTimeOffset.UtcNow };
        else
            _app.Devices.Clear();

        var refused = await Assert.ThrowsAsync<ConnectionException>(async () =>
        {
            await using var session = await phone.ResumeAsync(cancellationToken: Token());
            await session.WaitForWelcomeAsync(Token());
        });
        Assert.Equal(refusal, refused.Kind);
    }

    [Fact]
    public async Task AFrameOverThePreAuthLimitClosesTheConnection()
    {
        using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        await socket.ConnectAsync(IPAddress.Loopback, _server.Port, Token());
        await socket.SendAsync(Frame.Encode(new byte[ProtocolInfo.MaxPreAuthFrameLength + 1]), Token());

        // ReceiveAsync returning 0 means the server closed the connection without answering.
        Assert.Equal(0, await socket.ReceiveAsync(new byte[16], Token()));
    }

    [Fact]
    public async Task AThirdPendingConnectionFromOneSourceEvictsTheOldest()
    {
        // A long handshake timeout ensures the first socket can only be closed by eviction, not by
        // timing out. All three connections share one loopback source.
        _server.UpdateConfiguration(configuration => configuration with { HandshakeTimeout = TimeSpan.FromMinutes(1) });
        var sockets = Enumerable.Range(0, 3).Select(_ => new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)).ToArray();
        foreach (var socket in sockets)
            await socket.ConnectAsync(IPAddress.Loopback, _server.Port, Token());

        Assert.Equal(0, await sockets[0].ReceiveAsync(new byte[16], Token()));
        foreach (var socket in sockets)
            socket.Dispose();
    }

    [Fact]
    public async Task AFailedHandshakeThrottlesTheSource()
    {
        // With one failure allowed per minute, the expired link uses it up. The live link that
        // follows is refused, and the refusal reports "throttled".
        _server.UpdateConfiguration(configuration => configuration with { MaxFailuresPerMinute = 1 });
        var expired = _server.BeginPairing([], TimeSpan.Zero).Payload.ToLink();
        await Assert.ThrowsAsync<ConnectionException>(() => new PhoneClient().PairAsync(expired, Token()));

        var link = _server.BeginPairing([]).Payload.ToLink();
        await Assert.ThrowsAsync<ConnectionException>(() => new PhoneClient().PairAsync(link, Token()));
        Assert.Equal("throttled", (await _app.Refusals.Reader.ReadAsync(Token())).Reason);
    }

    /// <summary>
    /// Port 0 leaves the choice to the server; tests read the actual port from _server.Port.
    /// </summary>
    private void StartServer()
    {
        _ledger = new FileScanLedger(_ledgerDirectory);
        _server = new ReceiverServer(
            _identity,
            new ReceiverConfiguration { ComputerName = "Test PC", AppVersion = "1.0", Port = 0, LoopbackOnly = true },
            _ledger,
            _app);
        _server.Start();
    }

    private async Task<PhoneSession> PairAsync(PhoneClient phone, bool rightCode, string? link = null)
    {
        // Continuations run asynchronously, so SetResult does not run the server's approval inline
        // on the test's thread.
        var typed = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        _app.TypedCode = typed.Task;
        var session = await phone.PairAsync(link ?? _server.BeginPairing(["192.168.1.10"]).Payload.ToLink(), Token());
        var code = session.VerificationCode;
        // Adding 1 modulo 1,000,000 always gives a different six-digit code, for example "999999"
        // becomes "000000".
        typed.SetResult(rightCode ? code : ((int.Parse(code) + 1) % 1_000_000).ToString("D6"));
        return session;
    }

    private static ScanItem Scan(long seq) =>
        ScanItem.Create(Guid.NewGuid(), seq, "4006381333931", "ean13", DateTimeOffset.UtcNow);

    private static CancellationToken Token() => new CancellationTokenSource(Limit).Token;

    /// <summary>The app's side: a device list, the person typing the code, and the output.</summary>
    private sealed class AppHandlers : IReceiverHandlers
    {
        /// <summary>
        /// FindDevice looks devices up by Fingerprint, so these tests rely on DidPair storing each
        /// device under an Id equal to that fingerprint.
        /// </summary>
        public ConcurrentDictionary<string, TrustedDevice> Devices { get; } = new();

        public System.Threading.Channels.Channel<ReceiverEvent.Refused> Refusals { get; } =
            System.Threading.Channels.Channel.CreateUnbounded<ReceiverEvent.Refused>();

        public Task<string> TypedCode { get; set; } = Task.FromResult("");

        public ScanDecision Decision { get; set; } = new(AckResult.Typed);

        /// <summary>
        /// Delivered is a field, not a property, because Interlocked.Increment takes it by ref.
        /// </summary>
        public int Delivered;

        public TrustedDevice? FindDevice(ReadOnlySpan<byte> publicKey) =>
            Devices.GetValueOrDefault(ProtocolInfo.Fingerprint(publicKey));

        public async Task<bool> ApprovePairingAsync(PairingRequest request, CancellationToken cancellationToken)
        {
            // The real ApprovalCodeEntry compares the typed code, so a wrong code is declined the
            // way the app would decline it.
            var entry = new ApprovalCodeEntry(request.VerificationCode);
            entry.SetTypedCode(await TypedCode.WaitAsync(cancellationToken));
            return entry.CanAllow;
        }

        public void DidPair(TrustedDevice device) => Devices[device.Id] = device;

        public Task<ScanDecision> HandleScanAsync(ScanItem item, TrustedDevice device, CancellationToken cancellationToken)
        {
            Interlocked.Increment(ref Delivered);
            return Task.FromResult(Decision);
        }

        /// <summary>
        /// The welcome state reflects device.Enabled, which the resume test checks.
        /// </summary>
        public ComputerState CurrentState(TrustedDevice device) => new(true, OutputMode.Type, device.Enabled);

        public void OnEvent(ReceiverEvent receiverEvent)
        {
            if (receiverEvent is ReceiverEvent.Refused refused)
                Refusals.Writer.TryWrite(refused);
        }
    }
}
