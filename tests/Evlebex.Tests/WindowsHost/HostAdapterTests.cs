using Evlebex.AppModel.Platform;
using Evlebex.Protocol.Pairing;
using Evlebex.Windows.Host;
using Evlebex.Windows.Host.Adapters;
using Evlebex.Windows.Platform.Firewall;
using Evlebex.Windows.Platform.Instance;
using Evlebex.Windows.Platform.Power;
using Evlebex.Windows.Platform.Startup;
using LaunchLocation = Evlebex.Windows.Platform.Startup.LaunchLocation;
using ModelLocation = Evlebex.AppModel.Platform.LaunchLocation;

namespace Evlebex.Tests.WindowsHost;

public sealed class HostAdapterTests
{
    [Theory]
    [InlineData(FirewallVerdict.Allowed, FirewallState.Allowed)]
    [InlineData(FirewallVerdict.NotAllowed, FirewallState.Blocked)]
    [InlineData(FirewallVerdict.CannotTell, FirewallState.Unknown)]
    public async Task FirewallVerdictsMapToTheModelsStateForTheListeningPort(FirewallVerdict verdict, FirewallState expected)
    {
        ushort? probed = null;
        // The adapter takes the probe, the listening port and the change subscription. It must
        // pass the port to the probe as a ushort.
        var adapter = new FirewallMonitorAdapter(
            port => { probed = port; return Task.FromResult(new FirewallStatus(verdict, FirewallProfiles.Private, true, false, false)); },
            () => 52801, _ => { });

        Assert.Equal(expected, await adapter.QueryAsync(CancellationToken.None));
        Assert.Equal((ushort)52801, probed);
    }

    [Fact]
    public async Task AnUnreadableFirewallIsUnknownButACancelledQueryThrowsAndChangesAreRelayed()
    {
        Action? changed = null;
        // The probe throws, and the port getter returns null. The query still answers Unknown
        // instead of throwing.
        var failing = new FirewallMonitorAdapter(_ => throw new UnauthorizedAccessException(), () => null, relay => changed = relay);
        var raised = 0;
        failing.Changed += () => raised++;
        changed!();

        Assert.Equal(FirewallState.Unknown, await failing.QueryAsync(CancellationToken.None));
        Assert.Equal(1, raised);
        // The probe never completes, so the query can end only through the cancelled token, and it
        // must throw.
        var hanging = new FirewallMonitorAdapter(_ => new TaskCompletionSource<FirewallStatus>().Task, () => null, _ => { });
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => hanging.QueryAsync(new CancellationToken(true)));
    }

    private sealed class Log : IDiagnosticLog
    {
        public List<(DiagnosticEvent Event, int Code)> Records { get; } = [];
        public void Record(DiagnosticEvent diagnosticEvent, int code = 0) => Records.Add((diagnosticEvent, code));
    }

    [Fact]
    public void NetworkReadsPassThroughAndChangesAreRelayed()
    {
        IReadOnlyList<InterfaceAddress> addresses = new List<InterfaceAddress>();
        Action? changed = null;
        var log = new Log();
        var adapter = new NetworkEnvironmentAdapter(() => "DESK", () => addresses, relay => changed = relay, log);
        var raised = 0;
        adapter.Changed += () => raised++;
        changed!();

        // The name and the very same address list pass through unchanged, and nothing is logged.
        Assert.Equal(("DESK", 1), (adapter.GetComputerName(), raised));
        Assert.Same(addresses, adapter.GetAddresses());
        Assert.Empty(log.Records);
    }

    [Fact]
    public void ARefusedAddressReadIsLoggedAndKeepsTheLastReadingWhileOtherFailuresEscape()
    {
        var log = new Log();
        // A refused read is logged as UnexpectedFailure with the exception's HResult. With no
        // earlier reading, it yields an empty list.
        var refused = new InvalidOperationException("refused") { HResult = 1234 };
        var adapter = new NetworkEnvironmentAdapter(() => "DESK", () => throw refused, _ => { }, log);

        Assert.Empty(adapter.GetAddresses());
        Assert.Equal([(DiagnosticEvent.UnexpectedFailure, 1234)], log.Records);
        // Once a reading has succeeded, a refused one gives it again rather than no addresses.
        IReadOnlyList<InterfaceAddress> addresses = new List<InterfaceAddress>();
        var reads = 0;
        // The first read succeeds and every later one throws.
        var flaky = new NetworkEnvironmentAdapter(() => "DESK", () => reads++ == 0 ? addresses : throw refused, _ => { }, log);
        flaky.GetAddresses();
        Assert.Same(addresses, flaky.GetAddresses());
        // UnauthorizedAccessException is not a refused read, so it reaches the caller.
        var broken = new NetworkEnvironmentAdapter(() => "DESK", () => throw new UnauthorizedAccessException(), _ => { }, log);
        Assert.Throws<UnauthorizedAccessException>(() => broken.GetAddresses());
    }

    private sealed class Power : Evlebex.Windows.Platform.Power.IPowerRequests
    {
        public List<(uint State, bool OptOut)> Calls { get; } = [];
        private bool _optOut;

        public uint SetExecutionState(uint state)
        {
            // Each call records the opt-out in force at that moment, so the test shows the order
            // of the two calls. The lock lets calls arrive from more than one thread.
            lock (Calls) Calls.Add((state, _optOut));
            return 0;
        }

        public bool SetThrottlingOptOut(bool optOut) => _optOut = optOut;
    }

    [Fact]
    public void OnlyTheNewestActivityEndingReleasesTheMachineAndOnlyOnce()
    {
        var power = new Power();
        var keepAwake = new KeepAwake(power);
        var adapter = new PowerRequestsAdapter(keepAwake);

        // The flag picks the state: true asks for ContinuousSystemRequired, false for Continuous.
        var older = adapter.Begin(true, "scan");
        var newest = adapter.Begin(false, "scan");
        // Ending the older activity makes no call while a newer one is active.
        older.Dispose();
        newest.Dispose();
        // A second Dispose of the same activity makes no call.
        newest.Dispose();
        keepAwake.Dispose();

        // The last release is KeepAwake's own on disposal.
        Assert.Equal(
            [(PowerState.ContinuousSystemRequired, true), (PowerState.Continuous, true), (PowerState.Continuous, false), (PowerState.Continuous, false)],
            power.Calls);
    }

    [Theory]
    [InlineData(LaunchLocation.Normal, ModelLocation.Normal)]
    [InlineData(LaunchLocation.Temporary, ModelLocation.Temporary)]
    [InlineData(LaunchLocation.Removable, ModelLocation.Removable)]
    [InlineData(LaunchLocation.Network, ModelLocation.Network)]
    public void LaunchLocationsMapToTheModelsOfTheSameName(LaunchLocation location, ModelLocation expected) =>
        Assert.Equal(expected, LaunchAtLoginAdapter.Map(location));

    [Theory]
    [InlineData(LaunchAtLoginOutcome.Done, null)]
    [InlineData(LaunchAtLoginOutcome.Refused, typeof(InvalidOperationException))]
    [InlineData(LaunchAtLoginOutcome.Failed, typeof(IOException))]
    public void OnlyADoneLoginChangeReturnsQuietly(LaunchAtLoginOutcome outcome, Type? expected)
    {
        var thrown = Record.Exception(() =>
            LaunchAtLoginAdapter.ThrowUnlessDone(new LaunchAtLoginResult(outcome, LaunchLocation.Removable, 5)));

        Assert.Equal(expected, thrown?.GetType());
        if (thrown is IOException) Assert.Equal(5, thrown.HResult);
    }

    [Theory]
    [InlineData(HandOffKind.Activate, HandOffKind.OpenPairing, 1)]
    [InlineData(HandOffKind.OpenPairing, HandOffKind.Activate, 0)]
    [InlineData(HandOffKind.OpenPairing, HandOffKind.OpenPairing, 1)]
    public void AnUnheardHandOffWaitsForTheFirstHandlerAndPairingOutranksActivation(HandOffKind first, HandOffKind second, int kept)
    {
        var sender = new object();
        var inbox = new HandOffInbox(sender);
        // Both requests are posted before any handler exists, and only one is kept. OpenPairing
        // outranks Activate, and between two of the same kind the later one wins.
        HandOffRequest[] posted = [new(first, "first"), new(second, "second")];
        foreach (var request in posted) inbox.Post(request);

        var heard = new List<(object? Sender, HandOffRequest Request)>();
        // The first handler receives the kept request at once, with the sender given to the inbox.
        inbox.Add((from, request) => heard.Add((from, request)));
        var late = 0;
        EventHandler<HandOffRequest> lateHandler = (_, _) => late++;
        // A handler removed before the next post hears nothing. Later posts go straight to the
        // handler that remains.
        inbox.Add(lateHandler);
        inbox.Remove(lateHandler);
        inbox.Post(posted[0]);

        Assert.Equal([(sender, posted[kept]), (sender, posted[0])], heard);
        Assert.Equal(0, late);
    }
}
