using Evlebex.Core.Output;
namespace Evlebex.Core.Pipeline;

/// <summary>Types or pastes a value's actions, observing cancellation.</summary>
public interface ITypingEngine
{
    /// <summary>
    /// Runs the actions in order and calls the check to re-probe focus, stopping early with its
    /// reason.
    /// </summary>
    ValueTask<TypingResult> ExecuteAsync(
        IReadOnlyList<OutputAction> actions,
        TextDelivery delivery,
        int characterDelayMilliseconds,
        TypingCheck check,
        CancellationToken cancellationToken);
}

/// <summary>
/// How plain text reaches the target: typed key by key, or pasted in one go.
/// </summary>
public enum TextDelivery { Keystrokes, Paste }

/// <summary>Re-probes the focus; returns the reason to stop, or <c>null</c>.</summary>
public delegate StopReason? TypingCheck(bool beforeKeyAction);
