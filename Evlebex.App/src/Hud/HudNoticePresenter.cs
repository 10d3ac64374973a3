using System.Threading;
using Evlebex.App.Mvvm;
using Evlebex.Core.Pipeline;

namespace Evlebex.App.Hud;

/// <summary>The countdown delay speaking through the HUD, without the core knowing what a window is.</summary>
/// <remarks>
/// Calls made off the UI thread are posted to it, and the countdown's answer is handed back
/// through a task of its own.
/// </remarks>
public sealed class HudNoticePresenter(HudCoordinator coordinator, IUiDispatcher dispatcher)
    : INoticePresenter
{
    public Task<bool> CountdownAsync(CountdownNotice notice, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(notice);
        // On the UI thread the coordinator is called directly, so its own task is returned as it
        // stands.
        if (dispatcher.CheckAccess())
            return coordinator.CountdownAsync(notice, cancellationToken);

        // Continuations run asynchronously so the caller's code never runs inline on the thread
        // that completes the countdown.
        var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        // A faulted or cancelled countdown completes as false rather than throwing, so the caller
        // always gets an answer.
        dispatcher.Post(() => coordinator.CountdownAsync(notice, cancellationToken)
                                         .ContinueWith(task => completion.TrySetResult(task.Status == TaskStatus.RanToCompletion && task.Result),
                                                       TaskScheduler.Default));
        return completion.Task;
    }

    /// <summary>
    /// Always posted, so cancelling from any thread reaches the coordinator on the UI thread.
    /// </summary>
    public void CancelCountdown() => dispatcher.Post(coordinator.CancelCountdown);
}
