using Evlebex.Core.Collections;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Wire;
using CoreSettings = Evlebex.Core.Settings;

namespace Evlebex.AppModel.Receiver;

/// <summary>Translations between the wire vocabulary and the per-scan pipeline's.</summary>
internal static class WireMapping
{
    /// <summary>The pipeline's input for one received scan.</summary>
    /// <remarks><b>Quantity</b> is clamped into the pipeline's own range: the wire allows any positive count, but storing and writing one is only defined up to <c>int.MaxValue</c>.</remarks>
    public static Core.Pipeline.ScanInput ToCore(ScanItem item)
    {
        // Clamping to at least 1 keeps a zero or negative quantity from reaching the pipeline; a
        // count of 5,000,000,000 becomes int.MaxValue.
        return new Core.Pipeline.ScanInput(item.Id, item.Code, item.Symbology, item.ScannedAt, (int)Math.Clamp(item.Quantity, 1, int.MaxValue), item.ListName, item.IsBatch);
    }

    /// <summary>The pipeline's view of a trusted device — everything it may see and nothing it may not.</summary>
    public static Core.Pipeline.DeviceRef ToCore(TrustedDevice device)
    {
        return new Core.Pipeline.DeviceRef(device.Id, device.Name, device.Enabled);
    }

    /// <summary>The reply the sender receives.</summary>
    public static ScanDecision ToWire(Core.Pipeline.ScanDecision decision)
    {
        AckResult result = ToWire(decision.Result);
        // A null reason stays null on the wire; only a present reason goes through the name
        // mapping and may throw.
        AckReason? reason = decision.Reason is { } value ? ToWire(value) : null;
        return new ScanDecision(result, reason, decision.Detail);
    }

    /// <summary>The <c>hello-ack</c> / <c>state-push</c> payload for one state.</summary>
    public static ComputerState ToWire(Core.App.ComputerState state)
    {
        // A missing issue stays null rather than being mapped, so the wire payload carries no
        // issue at all.
        return new ComputerState(state.TypingEnabled, ToWire(state.Mode), state.DeviceEnabled, state.TemplateHasQuantity, state.Issue is { } issue ? ToWire(issue) : null);
    }

    /// <summary>The pipeline's result as the one the sender displays.</summary>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="result" /> is not a value the wire names — a programming error, which this does not mask.</exception>
    public static AckResult ToWire(Core.Pipeline.AckResult result)
    {
        // Mapping goes by enum name, not numeric value, so the two enums may be ordered
        // differently but must share names; renaming a member on one side turns it into an
        // exception.
        if (!WireNames.TryParse(EnumWire<Core.Pipeline.AckResult>.Name(result), out AckResult wire))
        {
            throw Unmapped(result);
        }
        return wire;
    }

    /// <inheritdoc cref="ToWire(Core.Pipeline.AckResult)" />
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="reason" /> is not a value the wire names — a programming error, which this does not mask.</exception>
    public static AckReason ToWire(Core.Pipeline.AckReason reason)
    {
        if (!WireNames.TryParse(EnumWire<Core.Pipeline.AckReason>.Name(reason), out AckReason wire))
        {
            throw Unmapped(reason);
        }
        return wire;
    }

    /// <inheritdoc cref="ToWire(Core.Pipeline.AckResult)" />
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="mode" /> is not a value the wire names — a programming error, which this does not mask.</exception>
    public static OutputMode ToWire(CoreSettings.OutputMode mode)
    {
        if (!WireNames.TryParse(EnumWire<CoreSettings.OutputMode>.Name(mode), out OutputMode wire))
        {
            throw Unmapped(mode);
        }
        return wire;
    }

    /// <summary>
    /// The exception is only built here; each caller throws it, keeping the throw visible at the
    /// mapping site.
    /// </summary>
    private static ArgumentOutOfRangeException Unmapped<T>(T value) where T : struct, Enum
    {
        return new ArgumentOutOfRangeException(nameof(value), value, "The wire type has no value of that name.");
    }
}
