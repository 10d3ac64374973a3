/*
 * Queues pairing requests so that one is shown for approval at a time, while each caller awaits a
 * yes or no answer. DecideAsync builds a PendingApproval, ties it to the caller's cancellation,
 * and posts the enqueue to the UI dispatcher. Cancellation and timeout resolutions are posted to
 * the dispatcher as well. Every path ends in Resolve, which settles an approval once, promotes the
 * next queued request and raises the changed callback. AppScanLedger wraps another ledger and
 * skips recording a decision when UnhandledScans.Take accepts that scan.
 */
using System.Linq;
using Evlebex.Core.Pipeline;
using Evlebex.AppModel.Platform;
using Evlebex.Protocol;
using Evlebex.Protocol.Ledger;
using Evlebex.Protocol.Receiver;
using Evlebex.Protocol.Wire;

namespace Evlebex.AppModel;

internal sealed class PendingApproval : IDisposable
{
    public PendingApproval(PairingRequest request, bool duplicateName)
    {
        Id = Guid.NewGuid();
        Request = request;
        DuplicateName = duplicateName;
        Entry = new ApprovalCodeEntry(request.VerificationCode);
        // Asynchronous continuations keep the awaiting caller from resuming inline inside Resolve
        // while the queue is still being updated.
        Result = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    }

    public Guid Id { get; }
    public PairingRequest Request { get; }
    public bool DuplicateName { get; }
    public ApprovalCodeEntry Entry { get; }
    public DateTimeOffset Deadline { get; set; }
    public TaskCompletionSource<bool> Result { get; }
    private readonly CancellationTokenSource _timeout = new();
    private CancellationTokenRegistration _connection;
    public CancellationToken TimeoutToken => _timeout.Token;
    public bool IsResolved { get; private set; }

    public void Watch(CancellationToken connection, Action onCancelled) =>
        _connection = connection.Register(onCancelled);

    /// <summary>
    /// Only the first call wins. Cancelling the timeout makes TimeOutAsync return quietly, and
    /// disposing the registration stops a later cancellation from posting another Resolve. Later
    /// calls return false, so Resolve never removes or disposes twice.
    /// </summary>
    public bool TryResolve(bool allowed)
    {
        if (IsResolved)
            return false;
        IsResolved = true;
        _timeout.Cancel();
        _connection.Dispose();
        Result.TrySetResult(allowed);
        return true;
    }

    public ApprovalSnapshot ToSnapshot() =>
        new(Id, Request.DeviceName, Request.DeviceId, Request.Host, Request.Platform, Request.AppVersion,
            DuplicateName, Entry.TypedCode, Entry.WrongAttempts, Deadline)
        {
            CodeMatches = Entry.CodeMatches
        };

    public void Dispose() => _timeout.Dispose();
}

internal sealed class ApprovalCenter
{
    private readonly IClock clock;
    private readonly IUiDispatcher dispatcher;
    private readonly Action changed;
    private readonly List<PendingApproval> _queue = [];
    private PendingApproval? _current;

    public ApprovalCenter(IClock clock, IUiDispatcher dispatcher, Action changed)
    {
        this.clock = clock;
        this.dispatcher = dispatcher;
        this.changed = changed;
    }

    public ApprovalSnapshot? Current => _current?.ToSnapshot();
    public int Queued => _queue.Count;

    public Task<bool> DecideAsync(PairingRequest request, bool duplicateName, CancellationToken cancellationToken)
    {
        // A token that is already cancelled yields false without queueing or showing anything.
        if (cancellationToken.IsCancellationRequested)
            return Task.FromResult(false);

        var approval = new PendingApproval(request, duplicateName);
        // If cancellation fires before the posted Enqueue runs, Resolve marks the approval
        // resolved, and Enqueue then skips it.
        approval.Watch(cancellationToken, () => dispatcher.Post(() => Resolve(approval, false)));
        dispatcher.Post(() => Enqueue(approval));
        return approval.Result.Task;
    }

    public void SetTypedCode(Guid id, string text)
    {
        var approval = _current;
        if (approval is null || approval.Id != id || approval.IsResolved)
            return;
        // A true result from the entry denies the request. Otherwise only the typed code changed,
        // so listeners just refresh.
        if (approval.Entry.SetTypedCode(text))
            Resolve(approval, false);
        else
            changed();
    }

    public void Allow(Guid id)
    {
        var approval = _current;
        // Unlike Deny, Allow also requires the entry to permit it.
        if (approval is not null && approval.Id == id && approval.Entry.CanAllow)
            Resolve(approval, true);
    }

    public void Deny(Guid id)
    {
        var approval = _current;
        if (approval is not null && approval.Id == id)
            Resolve(approval, false);
    }

    public void DeclineAll()
    {
        // Resolve is applied to a copy because it removes items from _queue. After the current
        // approval resolves, the next queued one is promoted and then declined in the same loop.
        var all = _queue.ToList();
        if (_current is not null)
            all.Insert(0, _current);
        foreach (var approval in all)
            Resolve(approval, false);
    }

    private void Enqueue(PendingApproval approval)
    {
        if (approval.IsResolved)
            return;
        // The deadline starts at enqueue, so time spent waiting in the queue counts toward the
        // timeout.
        approval.Deadline = clock.UtcNow + ProtocolInfo.ApprovalTimeout;
        _ = TimeOutAsync(approval);
        _queue.Add(approval);
        ShowNextIfNeeded();
        changed();
    }

    private async Task TimeOutAsync(PendingApproval approval)
    {
        // Cancellation means TryResolve already settled the approval elsewhere.
        try { await clock.DelayAsync(ProtocolInfo.ApprovalTimeout, approval.TimeoutToken).ConfigureAwait(false); }
        catch (OperationCanceledException) { return; }
        // Resolve is posted because the continuation may run off the dispatcher after
        // ConfigureAwait(false).
        dispatcher.Post(() => Resolve(approval, false));
    }

    private void Resolve(PendingApproval approval, bool allowed)
    {
        if (!approval.TryResolve(allowed))
            return;
        _queue.Remove(approval);
        // Only removing the shown approval promotes the next one.
        if (ReferenceEquals(_current, approval))
        {
            _current = null;
            ShowNextIfNeeded();
        }
        approval.Dispose();
        changed();
    }

    private void ShowNextIfNeeded()
    {
        if (_current is null && _queue.Count > 0)
        {
            _current = _queue[0];
            _queue.RemoveAt(0);
        }
    }
}

public sealed class AppScanLedger(IScanLedger inner, Core.App.UnhandledScans unhandled) : IScanLedger
{
    public Protocol.Wire.ScanDecision? Decision(string deviceId, Guid scanId) => inner.Decision(deviceId, scanId);

    public void Record(string deviceId, Guid scanId, Protocol.Wire.ScanDecision decision)
    {
        // A true result from Take drops the decision instead of recording it.
        if (unhandled.Take(deviceId, scanId))
            return;
        inner.Record(deviceId, scanId, decision);
    }

    public void RemoveDevice(string deviceId)
    {
        // Clears the device from both stores.
        unhandled.RemoveDevice(deviceId);
        inner.RemoveDevice(deviceId);
    }
}
