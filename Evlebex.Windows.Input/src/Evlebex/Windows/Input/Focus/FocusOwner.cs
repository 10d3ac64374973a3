namespace Evlebex.Windows.Input.Focus;

/// <summary>The foreground and focus facts that decide whether the target owns keyboard focus.</summary>
internal readonly record struct FocusOwnerInput(
    nint ForegroundWindow,
    int TargetProcessId,
    nint FocusWindow,
    nint FocusRoot,
    nint FocusRootOwner,
    int FocusProcessId);

/// <summary>Decides whether another process holds keyboard focus instead of the target.</summary>
internal static class FocusOwnerRule
{
    /// <summary>Decides whether the target has real keyboard focus.</summary>
    /// <param name="input">Foreground, focus, and process ids.</param>
    /// <param name="isHelperOf">Whether the given process descends from the given ancestor.</param>
    /// <returns>The process that owns focus instead, or <c>null</c> when the target owns focus.</returns>
    public static int? OtherOwner(FocusOwnerInput input, Func<int, int, bool> isHelperOf)
    {
        // A zero window or process means focus is unknown, which counts as the target owning it.
        if (input.FocusWindow == 0 || input.FocusProcessId == 0)
        {
            return null; // No focus to judge.
        }

        // Focus inside the foreground window or a window it owns, such as a dialog, belongs to the
        // target even from another thread.
        if (input.FocusRoot == input.ForegroundWindow || input.FocusRootOwner == input.ForegroundWindow)
        {
            return null; // The foreground, or one of its dialogs.
        }

        // Only an unrelated process counts; child helpers like renderers are judged by walking
        // parents.
        if (input.FocusProcessId == input.TargetProcessId || isHelperOf(input.FocusProcessId, input.TargetProcessId))
        {
            return null; // The target process or one of its helpers.
        }

        return input.FocusProcessId;
    }
}
