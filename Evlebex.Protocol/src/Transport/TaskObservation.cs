using Evlebex.Protocol;

namespace Evlebex.Protocol.Transport;

/// <summary>
/// Observes a background operation whose outcome is already delivered elsewhere (a task
/// completion, or a terminal-error event), so a failure surfaces on the unobserved-exception path
/// instead of being silently dropped or tearing the process down.
/// </summary>
internal static class TaskObservation
{
    public static void Forget(this Task task)
    {
        // A task that already succeeded needs no continuation.
        if (task.IsCompletedSuccessfully)
            return;

        // Reading Exception marks the fault as observed; cancelled and successful tasks skip the
        // continuation.
        _ = task.ContinueWith(
            static finished => finished.Exception,
            CancellationToken.None,
            TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled |
                TaskContinuationOptions.ExecuteSynchronously,
            TaskScheduler.Default);
    }
}
