using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Evlebex.App.Model;
using Evlebex.App.Mvvm;
using Evlebex.Core.Pipeline;
using Evlebex.Protocol;
using Evlebex.Protocol.Receiver;

namespace Evlebex.App.ViewModels;

/// <summary>
/// <see cref="IApprovalPrompt"/>, realized: queues pairing requests, shows them one at
/// a time, and settles every future exactly once, however the window closes.
/// </summary>
/// <remarks>
/// <para>One window, one current decision, the rest queued in arrival order. Each
/// future finishes on exactly one branch, the first to win: allow, deny, timeout,
/// cancellation, or shutdown. False settles the request as denied.</para>
/// <para>Always on the UI thread.</para>
/// </remarks>
public sealed class ApprovalCenter : IApprovalPrompt, IDisposable
{
    /// <summary>
    /// All fields and the queue are touched only on the UI thread, so no locking is used.
    /// </summary>
    readonly IApprovalWindowHost _host;
    readonly IClock _clock;
    readonly IUiDispatcher _dispatcher;
    /// <summary>
    /// Holds every unresolved request, the one on screen included, which sits at index zero while
    /// shown.
    /// </summary>
    readonly List<Pending> _queue = [];
    Pending? _current;
    bool _disposed;

    /// <summary>Creates the center over the window seam.</summary>
    public ApprovalCenter(IApprovalWindowHost host, IClock clock, IUiDispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(host);
        ArgumentNullException.ThrowIfNull(clock);
        ArgumentNullException.ThrowIfNull(dispatcher);
        _host = host;
        _clock = clock;
        _dispatcher = dispatcher;
        _host.UserClosed += OnUserClosed;
    }

    /// <summary>The on-screen prompt — what tests observe.</summary>
    public ApprovalViewModel? Current => _current?.ViewModel;

    /// <summary>Requests behind the current one.</summary>
    public int Waiting => _queue.Count - (_current is null ? 0 : 1);

    // Callers may ask from another thread; the center puts the work on the UI
    // thread itself.
    public Task<bool> DecideAsync(PairingRequest request, bool duplicateName, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(request);
        // A request already cancelled is denied at once, without touching the dispatcher or
        // showing a window.
        if (cancellationToken.IsCancellationRequested)
        {
            return Task.FromResult(false);
        }
        // Continuations run asynchronously so a caller awaiting the result never runs inside
        // Resolve while the queue is being changed.
        var completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        if (_dispatcher.CheckAccess())
        {
            Enqueue(request, duplicateName, cancellationToken, completion);
            return completion.Task;
        }
        // From another thread the work is posted, so the queue changes only on the UI thread.
        _dispatcher.Post(() => Enqueue(request, duplicateName, cancellationToken, completion));
        return completion.Task;
    }

    /// <summary>Shows the prompt for a request nobody awaits — tests and review.</summary>
    internal void Preview(PairingRequest request, bool duplicateName)
    {
        // The same deadline as a live request, so a forgotten preview times out
        // rather than hanging.
        Enqueue(request, duplicateName, CancellationToken.None, new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously));
    }

    void Enqueue(PairingRequest request, bool duplicateName, CancellationToken cancellationToken, TaskCompletionSource<bool> completion)
    {
        // Checked again here because a posted enqueue can run after shutdown or cancellation.
        if (_disposed || cancellationToken.IsCancellationRequested)
        {
            completion.TrySetResult(false);
            return;
        }
        // Declared before the model so the model's callback can capture it; the callback does
        // nothing until the slot is assigned.
        Pending? slot = null;
        var model = new ApprovalViewModel(
            request,
            duplicateName,
            _clock.UtcNow + ProtocolInfo.ApprovalTimeout,
            _clock,
            allowed => { if (slot is not null) { Resolve(slot, allowed); } });
        slot = new Pending(model, completion);
        slot.Timeout = new CancellationTokenSource();
        // Cancellation may fire on any thread, so resolving is posted back to the UI thread.
        slot.Cancellation = cancellationToken.Register(() =>
            _dispatcher.Post(() => Resolve(slot, false)));
        // TimeOutAsync owns its own lifetime: Resolve cancels the token, which ends
        // the delay without a result.
        TimeOutAsync(slot);

        _queue.Add(slot);
        ShowNext();
    }

    /// <summary>
    /// Started without being awaited; a cancelled delay just returns, and only a delay that
    /// completes denies the request.
    /// </summary>
    async Task TimeOutAsync(Pending pending)
    {
        try
        {
            await _clock.DelayAsync(ProtocolInfo.ApprovalTimeout, pending.Timeout.Token);
        }
        catch (OperationCanceledException)
        {
            return;
        }
        // Posted rather than resolved in place because the delay may complete off the UI thread.
        _dispatcher.Post(() => Resolve(pending, false));
    }

    void Resolve(Pending pending, bool allowed)
    {
        // The first branch to settle a request wins; later allow, timeout, cancel or close calls
        // end here.
        if (pending.IsResolved)
        {
            return;
        }
        pending.IsResolved = true;
        // Stops the pending timeout so it neither fires nor keeps its delay alive.
        pending.Timeout?.Cancel();
        pending.Timeout?.Dispose();
        pending.Cancellation.Dispose();
        pending.ViewModel.Dispose();
        _queue.Remove(pending);
        pending.Completion.TrySetResult(allowed);
        // A queued request that was never shown leaves the window untouched.
        if (!ReferenceEquals(_current, pending))
        {
            return;
        }
        _current = null;
        if (_queue.Count == 0)
        {
            // The window closes only when nothing else waits, so a queued request follows in the
            // same window.
            _host.Close();
            return;
        }
        ShowNext();
    }

    void ShowNext()
    {
        // Shows only one prompt at a time, always the oldest in arrival order.
        if (_current is not null || _queue.Count == 0)
        {
            return;
        }
        _current = _queue[0];
        _host.Show(_current.ViewModel);
    }

    /// <summary>
    /// Closing the window by the user denies only the request on screen; the ones behind it are
    /// then shown in turn.
    /// </summary>
    void OnUserClosed(object? sender, EventArgs e)
    {
        var current = _current;
        if (current is not null)
        {
            Resolve(current, false);
        }
    }

    /// <summary>Denies everything pending — app shutdown.</summary>
    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }
        // Set before resolving so any enqueue posted later is denied at once.
        _disposed = true;
        _host.UserClosed -= OnUserClosed;
        // Copied because Resolve removes entries from the queue during the loop.
        foreach (var pending in _queue.ToList())
        {
            Resolve(pending, false);
        }
    }

    sealed class Pending
    {
        public Pending(ApprovalViewModel viewModel, TaskCompletionSource<bool> completion)
        {
            ViewModel = viewModel;
            Completion = completion;
        }

        internal ApprovalViewModel ViewModel { get; }

        internal TaskCompletionSource<bool> Completion { get; }

        internal CancellationTokenSource? Timeout { get; set; }

        internal CancellationTokenRegistration Cancellation { get; set; }

        internal bool IsResolved { get; set; }
    }
}
