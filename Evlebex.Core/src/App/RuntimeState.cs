/*
 * Holds the app's live runtime values as one Snapshot behind a lock, so a reader gets
 * configuration, pause flag, receiver issue and self-target flag from a single consistent set.
 * Changes go through Update, which swaps in a new snapshot and reports whether a phone-visible
 * value moved. ComputerStateFor and the pipeline adapter only read Current.
 */
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;

namespace Evlebex.Core.App;

public sealed class RuntimeState
{
    private readonly object _lock = new();
    private Snapshot _values;

    /// <summary>
    /// Starts with the configuration and pause flag from settings, no receiver issue and
    /// self-targeting off.
    /// </summary>
    public RuntimeState(AppSettings settings) =>
        _values = new Snapshot(OutputConfiguration.From(settings), settings.Paused, null, false);

    public Snapshot Current
    {
        get
        {
            lock (_lock)
            {
                return _values;
            }
        }
    }

    /// <summary>True when the change has to reach the phones: pausing, switching the output, the
    /// quantity in the template, or a receiver issue.</summary>
    public bool Update(Func<Snapshot, Snapshot> change)
    {
        lock (_lock)
        {
            var before = _values;
            // The change runs while the lock is held, so concurrent updates apply one after
            // another and each sees the previous result.
            _values = change(before);
            // Value tuples compare element by element. SelfTargetAllowed is not in the tuple, so
            // changing only it returns false, while pausing returns true.
            return PhoneVisible(before) != PhoneVisible(_values);
        }
    }

    public ComputerState ComputerStateFor(DeviceRef device)
    {
        // Current is read once, so every field below comes from the same snapshot, and
        // DeviceEnabled comes from the device argument.
        var values = Current;
        return new ComputerState(
            TypingEnabled: !values.Paused,
            Mode: values.Configuration.Mode,
            DeviceEnabled: device.Enabled,
            TemplateHasQuantity: values.Configuration.Template.ContainsQuantity,
            Issue: values.ReceiverIssue);
    }

    public IPipelineState AsPipelineState(Func<string, bool> isDeviceEnabled) =>
        new PipelineState(this, isDeviceEnabled);

    private static (bool, OutputMode, bool, AckReason?) PhoneVisible(Snapshot values) =>
        (values.Paused, values.Configuration.Mode, values.Configuration.Template.ContainsQuantity,
            values.ReceiverIssue);

    public sealed record Snapshot(
        OutputConfiguration Configuration,
        bool Paused,
        AckReason? ReceiverIssue,
        bool SelfTargetAllowed);

    /// <summary>
    /// Each method reads Current anew, so values from separate calls may come from different
    /// updates.
    /// </summary>
    private sealed class PipelineState(RuntimeState runtime, Func<string, bool> isDeviceEnabled)
        : IPipelineState
    {
        public OutputConfiguration GetConfiguration() => runtime.Current.Configuration;

        public bool IsPaused() => runtime.Current.Paused;

        public bool IsDeviceEnabled(string deviceId) => isDeviceEnabled(deviceId);

        public bool IsSelfTargetAllowed() => runtime.Current.SelfTargetAllowed;
    }
}
