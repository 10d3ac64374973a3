using Evlebex.Core.App;
using Evlebex.Core.Settings;
using Evlebex.Windows.Platform.Power;
using Evlebex.Windows.Platform.Sounds;

namespace Evlebex.Tests.WindowsPlatform;

public sealed class PowerAndSoundTests
{
    /// <summary>
    /// Records the opt-out as it stood at each call, along with the calling thread; the lock guards
    /// calls made from other threads.
    /// </summary>
    private sealed class Power : IPowerRequests
    {
        public List<(uint State, bool OptOut, int Thread)> Calls { get; } = [];
        private bool _optOut;

        public uint SetExecutionState(uint state)
        {
            lock (Calls) Calls.Add((state, _optOut, Environment.CurrentManagedThreadId));
            return 0;
        }

        public bool SetThrottlingOptOut(bool optOut) => _optOut = optOut;
    }

    [Fact]
    public void KeepAwakeHoldsTheSystemOnlyWhenAskedAndAllOnOneThread()
    {
        var power = new Power();
        var keepAwake = new KeepAwake(power);
        keepAwake.Update(true, true);
        keepAwake.Update(true, false);
        keepAwake.Dispose();

        // The opt-out is captured per call, so the last entry shows it was already cleared when
        // Dispose set the final state.
        Assert.Equal([(PowerState.ContinuousSystemRequired, true), (PowerState.Continuous, true), (PowerState.Continuous, false)],
            power.Calls.Select(call => (call.State, call.OptOut)));
        // SetExecutionState applies to the calling thread, so every call must come from the same
        // thread.
        Assert.Single(power.Calls.Select(call => call.Thread).Distinct());
    }

    private sealed class Output : ISoundOutput
    {
        public List<string> Played { get; } = [];
        public bool PlayImage(PinnedSound sound)
        {
            Played.Add($"image {sound.Bytes.Length}");
            return true;
        }
        public bool PlayAlias(string alias)
        {
            Played.Add(alias);
            return true;
        }
        public void Stop() => Played.Add("stop");
    }

    [Fact]
    public void ClassicTonesPlayFromTheEmbeddedImagesAndWindowsSoundsByAlias()
    {
        var output = new Output();
        using (var player = new ScanSoundPlayer(output))
        {
            player.Play(SoundCue.Typed, SoundStyle.ClassicScanner);
            player.Play(SoundCue.Problem, SoundStyle.ClassicScanner);
            player.Play(SoundCue.Typed, SoundStyle.WindowsSounds);
            player.Play(SoundCue.Problem, SoundStyle.WindowsSounds);
            player.Play(SoundCue.Typed, SoundStyle.Off);
        }

        // ClassicScanner plays embedded images and WindowsSounds plays aliases. Off plays nothing,
        // and disposing the player adds the final stop.
        Assert.All(output.Played.Take(2), played => Assert.StartsWith("image ", played));
        Assert.Equal(["SystemAsterisk", "SystemHand", "stop"], output.Played.Skip(2));
    }
}
