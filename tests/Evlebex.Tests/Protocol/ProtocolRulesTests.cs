namespace Evlebex.Tests.Protocol;

using System.Security.Cryptography;
using Evlebex.Crypto;
using Evlebex.Protocol;
using Evlebex.Protocol.Limits;
using Evlebex.Protocol.Pairing;
using Evlebex.Protocol.Wire;

/// <summary>The rules the receiver rests on: the pairing link, frame and pre-auth limits, the caps and rates, the transport cipher.</summary>
public sealed class ProtocolRulesTests
{
    /// <summary>
    /// A real public key from a random private key, so each link parses; the low-order case swaps
    /// it out in the link text.
    /// </summary>
    private static readonly byte[] ComputerKey = X25519KeyPair.DerivePublicKey(RandomNumberGenerator.GetBytes(32));

    /// <summary>
    /// The port is swapped in the finished text, so a port such as 0 reaches TryParse without
    /// passing through the PairingPayload constructor.
    /// </summary>
    private static string Link(string port = "52801") =>
        new PairingPayload(ComputerKey, new byte[32], ["192.168.1.10"], 52801, "PC").ToLink().Replace("p=52801", "p=" + port);

    [Fact]
    public void APairingLinkRoundTripsAndKeepsOnlyPairingHosts()
    {
        // The name holds a non-ASCII letter and an ampersand, and there is one host of each
        // address family, so equality after the round trip shows all of them survive the link.
        var payload = new PairingPayload(ComputerKey, RandomNumberGenerator.GetBytes(32), ["192.168.1.10", "fd7a:115c:a1e0::1"], 52801, "Büro & Lager");

        Assert.True(PairingPayload.TryParse(payload.ToLink(), out var parsed, out _));
        Assert.Equal(payload, parsed);
        var withOthers = payload.ToLink().Replace("h=", "h=127.0.0.1,8.8.8.8,");
        Assert.True(PairingPayload.TryParse(withOthers, out var filtered, out _));
        Assert.Equal(payload.Hosts, filtered!.Hosts);
    }

    [Theory]
    [InlineData("https://example.com/pair?v=1", PairingLinkErrorKind.NotPairingLink)]
    [InlineData("evlebex://pair?v=2", PairingLinkErrorKind.UnsupportedVersion)]
    [InlineData("evlebex://pair?v=1&k=AAAA&s=AAAA&p=1", PairingLinkErrorKind.Invalid)]
    [InlineData("low-order key", PairingLinkErrorKind.Invalid)]
    [InlineData("port 0", PairingLinkErrorKind.Invalid)]
    public void AnUnreadableLinkNamesItsErrorKind(string link, PairingLinkErrorKind kind)
    {
        // Attributes take only constants, so these two cases are named by placeholders and built
        // here at run time.
        link = link switch
        {
            "low-order key" => Link().Replace(Base64Url.Encode(ComputerKey), Base64Url.Encode(new byte[32])),
            "port 0" => Link(port: "0"),
            _ => link,
        };

        Assert.False(PairingPayload.TryParse(link, out var payload, out var error));
        Assert.Null(payload);
        Assert.Equal(kind, error.Kind);
    }

    [Theory]
    [InlineData(ProtocolInfo.MaxPreAuthFrameLength, true)]
    [InlineData(ProtocolInfo.MaxPreAuthFrameLength + 1, false)]
    public void TheFrameLimitIsCheckedFromTheHeader(int length, bool accepted)
    {
        var decoder = new FrameDecoder(ProtocolInfo.MaxPreAuthFrameLength);
        var frame = Frame.Encode(new byte[length]);
        // Only the header is appended, so the oversized case must be refused from the length field
        // alone, before any payload bytes arrive.
        decoder.Append(frame.AsSpan(0, Frame.HeaderLength));

        if (!accepted)
        {
            Assert.Throws<FrameTooLargeException>(() => decoder.TryNext(out _));
            return;
        }
        // At exactly the limit, the header alone is not enough: TryNext waits for the whole
        // payload.
        Assert.False(decoder.TryNext(out _));
        decoder.Append(frame.AsSpan(Frame.HeaderLength));
        Assert.True(decoder.TryNext(out var payload));
        Assert.Equal(length, payload.Length);
    }

    [Fact]
    public void TheComputerNameIsCutOnClusterBoundariesToFitThePreAuthBudget()
    {
        const string computerId = "0123456789abcdef";
        // Each cluster is two chars, 'e' plus a combining acute, so a cut between them would
        // strand the accent.
        var name = string.Concat(Enumerable.Repeat("e\u0301", 30));
        var empty = WireCodec.Encode(new HandshakeResponse("", computerId, "")).Length;
        var perCluster = WireCodec.Encode(new HandshakeResponse("e\u0301", computerId, "")).Length - empty;
        // The padding leaves room for exactly 10 clusters. Of the 30 clusters (60 chars), the
        // fitted name is the first 10, which is name[..20].
        var appVersion = new string('9', PreAuthBudget.MaxHandshakeResponseJson - empty - 10 * perCluster);

        var fitted = PreAuthBudget.FitComputerName(name, computerId, appVersion, new ComputerState(true, OutputMode.Type, true));

        Assert.Equal(name[..20], fitted);
    }

    [Fact]
    public void PendingConnectionsEvictTheOldestThatIsNotAwaitingApproval()
    {
        // The caps are 2 per source and 3 in all. Admit returns the ids it evicted, and a
        // connection marked in approval is never among them.
        var pending = new PendingConnections<string>();
        Assert.Empty(pending.Admit("approving", "phone", maxPerSource: 2, maxTotal: 3));
        pending.MarkInApproval("approving");
        Assert.Empty(pending.Admit("second", "phone", 2, 3));

        Assert.Equal(["second"], pending.Admit("third", "phone", 2, 3));
        Assert.Empty(pending.Admit("other", "laptop", 2, 3));
        // The total cap is reached, so the oldest entry not awaiting approval goes. That is
        // "third", even though "tablet" is a new source.
        Assert.Equal(["third"], pending.Admit("fourth", "tablet", 2, 3));
        Assert.Equal(3, pending.Count);
    }

    [Fact]
    public void TheScanRateAllowsABurstThenRefillsWithTime()
    {
        var time = new ManualTime();
        var bucket = new TokenBucket(20, time);
        for (var i = 0; i < 20; i++)
            Assert.Null(bucket.Take(20, 5));

        // With all 20 tokens spent, Take returns the wait until the next token instead of null.
        // 0.2 s is one token at 5 per second.
        Assert.Equal(TimeSpan.FromSeconds(0.2), bucket.Take(20, 5));
        time.Advance(TimeSpan.FromSeconds(0.2));
        Assert.Null(bucket.Take(20, 5));
    }

    [Fact]
    public void ASourceIsRefusedAfterItsFailuresUntilTheWindowPasses()
    {
        var time = new ManualTime();
        var throttle = new SourceThrottle(time);
        var window = TimeSpan.FromSeconds(60);
        // Four failures stay under the limit of 5. The fifth refuses this source only, and a full
        // window later it is admitted again.
        for (var i = 0; i < 4; i++)
            throttle.RecordFailure("phone", window);
        Assert.False(throttle.IsRefused("phone", window, 5));

        throttle.RecordFailure("phone", window);
        Assert.True(throttle.IsRefused("phone", window, 5));
        Assert.False(throttle.IsRefused("laptop", window, 5));
        time.Advance(window);
        Assert.False(throttle.IsRefused("phone", window, 5));
    }

    [Fact]
    public void TheTransportCipherRefusesATamperedOrReplayedMessage()
    {
        var key = RandomNumberGenerator.GetBytes(32);
        // Both sides start from the same key. Replaying "first" fails because the receiver has
        // moved on. A failed decrypt does not advance the receiver, since "second" still opens
        // after the tampered copy.
        var sender = new CipherState(key);
        var receiver = new CipherState(key);
        var first = sender.Encrypt("first"u8);
        var second = sender.Encrypt("second"u8);

        Assert.Equal("first"u8.ToArray(), receiver.Decrypt(first));
        Assert.Throws<NoiseException>(() => receiver.Decrypt(first));
        var tampered = second.ToArray();
        tampered[^1] ^= 1;
        Assert.Throws<NoiseException>(() => receiver.Decrypt(tampered));
        Assert.Equal("second"u8.ToArray(), receiver.Decrypt(second));
    }

    /// <summary>
    /// Time moves only through Advance. The frequency equals TimeSpan ticks per second, so
    /// Advance(0.2 s) moves the timestamp by exactly 0.2 s.
    /// </summary>
    private sealed class ManualTime : TimeProvider
    {
        private long _ticks;

        public override long TimestampFrequency => TimeSpan.TicksPerSecond;

        public override long GetTimestamp() => _ticks;

        public void Advance(TimeSpan by) => _ticks += by.Ticks;
    }
}
