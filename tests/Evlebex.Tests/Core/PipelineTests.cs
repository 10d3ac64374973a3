using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Core.Targets;
using Evlebex.Core.Typing;

namespace Evlebex.Tests.Core;

public class PipelineTests
{
    /// <summary>
    /// Process id 43 differs from Notepad's 42, so a switch to this app is seen as a new target.
    /// </summary>
    private static readonly AppIdentity Terminal = new(43, "Command Prompt", [AppIdentifiers.Exe("cmd.exe")]);

    [Fact]
    public async Task TypesAScanAsKeystrokes()
    {
        var rig = new PipelineRig();

        var outcome = await rig.ProcessAsync("abc");

        Assert.Equal(new ScanDecision(AckResult.Typed, null, "Notepad"), outcome.Decision);
        // The default template ends with Enter, posted as ⏎.
        Assert.Equal(["a", "b", "c", "⏎"], rig.Keys.Posted);
        // Typing leaves the user's clipboard untouched.
        Assert.Equal("user's text", rig.Clipboard.Text);
    }

    [Fact]
    public async Task PastesAScanAndRestoresTheClipboard()
    {
        var rig = new PipelineRig(new AppSettings { OutputMode = OutputMode.Paste });

        var outcome = await rig.ProcessAsync("abc");

        Assert.Equal(AckResult.Typed, outcome.Decision.Result);
        // The rig's restore delay is zero, so by the time the outcome returns the user's text is
        // back.
        Assert.Equal(["^V", "⏎"], rig.Keys.Posted);
        Assert.Equal(["abc"], rig.Clipboard.Written);
        Assert.Equal("user's text", rig.Clipboard.Text);
    }

    [Fact]
    public async Task ARestoreWhoseDelayEndedAsTheNextPasteBeganLeavesThatPasteAlone()
    {
        // The next paste places its text just after the delay has ended, too late to cancel it.
        var ended = new TaskCompletionSource();
        var clipboard = new MemoryClipboard("user's text");
        // The one-second delay is ignored by DelayClock; the restore waits only on the ended task.
        var swap = new ClipboardSwap(clipboard, new DelayClock(ended.Task), TimeSpan.FromSeconds(1));
        swap.Place("abc");
        swap.ScheduleRestore();
        // This paste changes the clipboard after the restore was scheduled, and the restore must
        // leave it.
        swap.Place("def");
        // Ended off the test's synchronization context, the restore runs within this call.
        await Task.Run(ended.SetResult);

        Assert.Equal("def", clipboard.Text);
    }

    [Fact]
    public async Task TheBlockListRefusesATerminal()
    {
        var rig = new PipelineRig();
        rig.Desk.Foreground = Terminal;

        var outcome = await rig.ProcessAsync();

        Assert.Equal((AckResult.Logged, AckReason.BlockedApp, LogNote.BlockedList),
            (outcome.Decision.Result, outcome.Decision.Reason, outcome.Note));
        Assert.Empty(rig.Keys.Posted);
        // Allowlist matching of executable names ignores case.
        Assert.True(new AppSettings { AllowlistMode = true, AllowedApps = ["exe:CMD.EXE"] }.TargetPolicy.Permits(Terminal));
    }

    [Theory]
    [InlineData("paused", AckResult.Logged, AckReason.Paused, null)]
    [InlineData("deviceOff", AckResult.Rejected, AckReason.DeviceDisabled, null)]
    [InlineData("outputOff", AckResult.Logged, AckReason.OutputOff, null)]
    [InlineData("password", AckResult.Logged, AckReason.SecureInput, null)]
    [InlineData("secureDesktop", AckResult.Logged, AckReason.SecureInput, LogNoteKind.SecureDesktop)]
    [InlineData("elevated", AckResult.Logged, AckReason.BlockedApp, LogNoteKind.ElevatedTarget)]
    [InlineData("noForeground", AckResult.Logged, AckReason.BlockedApp, LogNoteKind.FocusElsewhere)]
    [InlineData("countdownDeclined", AckResult.Logged, AckReason.Cancelled, null)]
    [InlineData("countdown", AckResult.Typed, null, null)]
    public async Task ChecksBeforeTyping(string scenario, AckResult result, AckReason? reason, LogNoteKind? note)
    {
        var settings = new AppSettings
        {
            TypingSpeed = TypingSpeed.Fast,
            Paused = scenario == "paused",
            OutputMode = scenario == "outputOff" ? OutputMode.Off : OutputMode.Type,
            Notice = scenario.StartsWith("countdown") ? NoticeMode.EveryScan : NoticeMode.Batches,
        };
        var rig = new PipelineRig(settings, deviceEnabled: scenario != "deviceOff");
        rig.Desk.PasswordField = scenario == "password";
        rig.Desk.SecureInput = scenario == "secureDesktop" ? SecureInputKind.SecureDesktop : null;
        rig.Desk.CountdownProceeds = scenario != "countdownDeclined";
        rig.Desk.Foreground = scenario switch
        {
            "elevated" => rig.Desk.Foreground! with { IsElevated = true },
            "noForeground" => null,
            _ => rig.Desk.Foreground,
        };

        var outcome = await rig.ProcessAsync("7");

        Assert.Equal((result, reason, note), (outcome.Decision.Result, outcome.Decision.Reason, outcome.Note?.Kind));
        Assert.Equal(result == AckResult.Typed ? ["7", "⏎"] : [], rig.Keys.Posted);
        Assert.Equal(scenario.StartsWith("countdown") ? [OutputPipeline.EveryScanCountdownSeconds] : [],
            rig.Desk.Countdowns.Select(notice => notice.Seconds));
    }

    [Fact]
    public async Task ABatchRunCountsDownOnceAndStopsWhenItsTargetChanges()
    {
        var rig = new PipelineRig();
        var notepad = rig.Desk.Foreground!;
        Task<PipelineOutcome> Batch(string code) =>
            rig.Pipeline.ProcessAsync(PipelineRig.Scan(code) with { IsBatch = true }, PipelineRig.Device);

        var first = await Batch("1");
        var second = await Batch("2");
        // Clearing the identifiers keeps the block list from matching, so the refusal is for the
        // switch alone.
        rig.Desk.Foreground = Terminal with { Identifiers = [] };
        var elsewhere = await Batch("3");
        // Returning to Notepad does not resume the run: the fourth scan is still cancelled as
        // AppSwitched.
        rig.Desk.Foreground = notepad;
        var back = await Batch("4");

        Assert.Equal([AckResult.Typed, AckResult.Typed], [first.Decision.Result, second.Decision.Result]);
        // The whole batch counts down once, before its first scan.
        Assert.Equal([OutputPipeline.BatchCountdownSeconds], rig.Desk.Countdowns.Select(notice => notice.Seconds));
        Assert.Equal(LogNote.AppSwitched, elsewhere.Note);
        Assert.Equal((AckReason.Cancelled, LogNote.AppSwitched), (back.Decision.Reason, back.Note));
        Assert.Equal(["1", "⏎", "2", "⏎"], rig.Keys.Posted);
    }

    /// <summary>A clock whose delays all end when the given task does, whatever their token.</summary>
    private sealed class DelayClock(Task ends) : IClock
    {
        public TimeSpan Now => TimeSpan.Zero;
        public DateTimeOffset UtcNow => DateTimeOffset.UnixEpoch;
        public TimeZoneInfo TimeZone => TimeZoneInfo.Utc;
        /// <summary>
        /// The same task for every call, so cancelling the token never ends a delay early.
        /// </summary>
        public Task DelayAsync(TimeSpan delay, CancellationToken cancellationToken) => ends;
    }
}
