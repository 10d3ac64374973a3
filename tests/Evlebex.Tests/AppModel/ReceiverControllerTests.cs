using Evlebex.AppModel;
using Evlebex.Core.Settings;
using Evlebex.Phone;
using Evlebex.Protocol;
using Evlebex.Protocol.Wire;
using OutputMode = Evlebex.Core.Settings.OutputMode;

namespace Evlebex.Tests.AppModel;

public sealed class ReceiverControllerTests
{
    /// <summary>
    /// Shared by every scan built here and bumped atomically, so each scan gets a distinct, rising
    /// sequence number even when tests run concurrently.
    /// </summary>
    static long _seq;

    static ScanItem Scan(string code) =>
        new(Guid.NewGuid(), Interlocked.Increment(ref _seq), code, "code128", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());

    /// <summary>Starts listening, pairs a phone with the approval code typed through the controller, and connects it.</summary>
    static async Task<PhoneSession> PairAsync(ControllerHarness app)
    {
        var link = await app.StartPairingAsync();
        var session = await new PhoneClient().PairAsync(link).WaitAsync(ControllerHarness.Timeout);
        // The approval code comes from the phone's session, so approval can only follow the
        // phone's pairing request.
        await app.ApproveAsync(session.VerificationCode);
        await session.WaitForWelcomeAsync().WaitAsync(ControllerHarness.Timeout);
        // The phone receiving its welcome does not mean the controller's snapshot has caught up,
        // so this polls until the snapshot shows exactly one host and one device.
        await ControllerHarness.Until(() => app.Controller.Snapshot is { ConnectedHosts.Count: 1, Devices.Count: 1 });
        return session;
    }

    static Task<AckMessage> SendAsync(PhoneSession phone, string code) =>
        phone.SendScanAsync(Scan(code)).WaitAsync(ControllerHarness.Timeout);

    [Fact]
    public async Task APairedPhonesScanIsTypedAckedLoggedAndCounted()
    {
        await using var app = new ControllerHarness();
        await using var phone = await PairAsync(app);
        var snapshot = app.Controller.Snapshot;
        Assert.Equal(ReceiverState.Listening, snapshot.Receiver.State);
        // The advertised port must be the one the receiver actually listens on.
        Assert.Equal(snapshot.Receiver.Port, app.Advertising.Registration?.Port);
        Assert.Equal(PairingPhase.Paired, snapshot.Pairing?.Phase);
        Assert.Single(snapshot.Devices);

        var ack = await SendAsync(phone, "ABC-123");

        Assert.Equal(AckResult.Typed, ack.Result);
        // StartsWith rather than Equal, so whatever the template types after the code is not part
        // of this check.
        Assert.StartsWith("ABC-123", app.Keys.Text);
        await ControllerHarness.Until(() => app.Controller.Snapshot.TodayTotals.Typed == 1);
        var csv = Path.Combine(app.Paths.DefaultLogsDirectory, $"scans-{DateTime.Now:yyyy-MM}.csv");
        // The CSV and state file are written asynchronously, so these poll rather than read once.
        await ControllerHarness.Until(() => File.Exists(csv) && File.ReadAllText(csv).Contains("ABC-123"));
        await ControllerHarness.Until(() => File.Exists(app.Paths.StateFile) && File.ReadAllText(app.Paths.StateFile).Contains("ABC-123"));
    }

    [Fact]
    public async Task ScansAreRefusedWithTheirReasonWhilePausedOrWithOutputOffAndTheSettingPersists()
    {
        await using var app = new ControllerHarness();
        await using var phone = await PairAsync(app);

        // The hotkey handler runs through the UI dispatcher, as a real key press would.
        app.Ui.Invoke(app.Hotkey.Pressed!);
        await ControllerHarness.Until(() => app.Controller.Snapshot.Settings.Paused);
        var paused = await SendAsync(phone, "P-1");
        // One update clears the pause and turns output off, so the second refusal can only be for
        // OutputOff.
        app.Ui.Invoke(() => app.Controller.UpdateSettings(s => s with { Paused = false, OutputMode = OutputMode.Off }));
        var off = await SendAsync(phone, "P-2");

        Assert.Equal((AckResult.Logged, AckReason.Paused), (paused.Result, paused.Reason));
        Assert.Equal((AckResult.Logged, AckReason.OutputOff), (off.Result, off.Reason));
        Assert.Empty(app.Keys.Typed);
        // A fresh store reading the file back shows the setting reached disk, not just memory.
        var stored = new SettingsStore(WindowsDefaults.BlockList).Load(SettingsDocument.Parse(File.ReadAllBytes(app.Paths.SettingsFile)));
        Assert.Equal(OutputMode.Off, stored.OutputMode);
    }

    [Fact]
    public async Task ADisabledDeviceIsRefusedAndARemovedOneIsToldBye()
    {
        await using var app = new ControllerHarness();
        await using var phone = await PairAsync(app);
        var id = app.Controller.Snapshot.Devices[0].Id;

        app.Ui.Invoke(() => app.Controller.SetDeviceEnabled(id, false));
        var refused = await SendAsync(phone, "D-1");
        app.Ui.Invoke(() => app.Controller.RemoveDevice(id));
        // Other messages may arrive before the bye, so this reads until one does, each read
        // bounded by the timeout.
        WireMessage message;
        do message = await phone.ReceiveAsync().WaitAsync(ControllerHarness.Timeout);
        while (message is not ByeMessage);

        // A disabled device is Rejected, where a pause or output off is only Logged.
        Assert.Equal((AckResult.Rejected, AckReason.DeviceDisabled), (refused.Result, refused.Reason));
        Assert.Equal(ByeReason.Removed, ((ByeMessage)message).Reason);
        await ControllerHarness.Until(() => app.Controller.Snapshot.Devices.Count == 0);
        Assert.Empty(app.Keys.Typed);
    }

    [Fact]
    public async Task SessionEndShutsTheReceiverDown()
    {
        await using var app = new ControllerHarness();
        await using var phone = await PairAsync(app);

        app.Events.EndSession();

        // The exact exception type is not pinned.
        await Assert.ThrowsAnyAsync<Exception>(() => SendAsync(phone, "S-1"));
        // Shutdown also withdraws the advertisement and releases the hotkey.
        Assert.Null(app.Advertising.Registration);
        Assert.Null(app.Hotkey.Pressed);
    }

    [Fact]
    public async Task AnAdvertiserThatThrowsDoesNotHoldUpTheStartOrThePairing()
    {
        await using var app = new ControllerHarness();
        // Every advertising call throws from here on, yet the receiver must still reach Listening.
        app.Advertising.Throws = true;

        await app.StartPairingAsync();

        Assert.Equal(ReceiverState.Listening, app.Controller.Snapshot.Receiver.State);
    }

    /// <summary>
    /// Failed still counts as under way, while Paired, Declined and Expired no longer need the
    /// receiver.
    /// </summary>
    [Theory]
    [InlineData(PairingPhase.Preparing, true)]
    [InlineData(PairingPhase.ShowingCode, true)]
    [InlineData(PairingPhase.WaitingForApproval, true)]
    [InlineData(PairingPhase.Failed, true)]
    [InlineData(PairingPhase.Paired, false)]
    [InlineData(PairingPhase.Declined, false)]
    [InlineData(PairingPhase.Expired, false)]
    public void TheReceiverIsNeededWhileAPairingIsUnderWay(PairingPhase phase, bool needed) =>
        Assert.Equal(needed, phase.NeedsReceiver());
}
