using Evlebex.App.ViewModels;
using Evlebex.AppModel;
using Evlebex.Core.Pipeline;

namespace Evlebex.App.Live;

// The shell projection of the app model's pending approval: one ApprovalViewModel per pending
// approval, recreated from the fresh snapshot when the approval id changes, disposed when the
// approval goes away. It never decides access — the code check and the result are the app model's —
// and it never writes the approval's own snapshot back (typing flows through the entry below).
internal sealed class ApprovalBridge : IDisposable
{
    private readonly ReceiverController _controller;
    private readonly IApprovalWindowHost _host;
    private readonly IClock _clock;
    private ApprovalViewModel? _shown;
    private Guid _shownId;
    private bool _disposed;

    internal ApprovalBridge(ReceiverController controller, IApprovalWindowHost host, IClock clock)
    {
        ArgumentNullException.ThrowIfNull(controller);
        ArgumentNullException.ThrowIfNull(host);
        ArgumentNullException.ThrowIfNull(clock);
        _controller = controller;
        _host = host;
        _clock = clock;
        // Subscribes before the first Update so a change arriving right after construction is not
        // missed.
        _controller.Changed += OnControllerChanged;
        _host.UserClosed += OnUserClosed;
        // Shows an approval already pending when the bridge is created.
        Update();
    }

    internal ApprovalViewModel? Shown => _shown;

    public void Dispose()
    {
        // Dispose is idempotent; a second call does not unsubscribe or close the host again.
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        _controller.Changed -= OnControllerChanged;
        _host.UserClosed -= OnUserClosed;
        Hide();
    }

    private void OnControllerChanged(object? sender, SnapshotChangedEventArgs e)
    {
        // Snapshot changes in other areas leave the shown approval untouched.
        if (e.Areas.HasFlag(ModelAreas.Approval))
        {
            Update();
        }
    }

    // The user closing the shown approval window means Deny.
    private void OnUserClosed(object? sender, EventArgs e)
    {
        // Ignored when nothing is shown, so a close after Hide does not deny anything.
        if (_shown is not null)
        {
            _controller.DenyApproval(_shownId);
        }
    }

    private void Update()
    {
        var approval = _controller.Snapshot.Approval;
        if (approval is null)
        {
            Hide();
            return;
        }

        if (_shown is not null && _shownId == approval.Id)
        {
            // Recreating here would reset the countdown and typed text on every keystroke.
            return; // Same approval — its entry field carries the wrong-attempt state itself.
        }

        // A different approval id replaces the old view model, disposing it before the new one is
        // shown.
        _shown?.Dispose();
        _shownId = approval.Id;
        _shown = Make(approval);
        _host.Show(_shown);
    }

    private void Hide()
    {
        if (_shown is null)
        {
            return;
        }

        _shown.Dispose();
        _shown = null;
        _host.Close();
    }

    // The ViewModel speaks in a bool callback; the bridge runs the model decision.
    private ApprovalViewModel Make(ApprovalSnapshot approval)
    {
        // Captured by value so the callback decides the approval it was built for, even if a newer
        // one has replaced it.
        var id = approval.Id;
        return new ApprovalViewModel(
            new ApprovalSubject(
                approval.DeviceName,
                approval.ShortId,
                approval.DeviceId,
                approval.Host,
                approval.Platform,
                approval.AppVersion),
            approval.DuplicateName,
            new ModelApprovalEntry(_controller, approval),
            approval.Deadline,
            _clock,
            allowed =>
            {
                if (allowed)
                {
                    _controller.AllowApproval(id);
                }
                else
                {
                    _controller.DenyApproval(id);
                }
            });
    }
}

// The entry the ViewModel types into. SetTypedCode hands the text to the model for this approval and
// then reads back the fresh snapshot of the same approval, so the entry's state follows the model.
internal sealed class ModelApprovalEntry : IApprovalEntry
{
    private readonly ReceiverController _controller;
    private readonly Guid _id;
    private ApprovalSnapshot _approval;

    internal ModelApprovalEntry(ReceiverController controller, ApprovalSnapshot approval)
    {
        ArgumentNullException.ThrowIfNull(controller);
        ArgumentNullException.ThrowIfNull(approval);
        _controller = controller;
        _id = approval.Id;
        _approval = approval;
    }

    public string TypedCode => _approval.TypedCode;

    public int WrongAttempts => _approval.WrongAttempts;

    public int AttemptsLeft => _approval.AttemptsLeft;

    public bool CodeMatches => _approval.CodeMatches;

    /// <summary>
    /// Allowing is possible exactly when the typed code matches; the model's check decides it.
    /// </summary>
    public bool CanAllow => _approval.CodeMatches;

    public bool SetTypedCode(string text)
    {
        ArgumentNullException.ThrowIfNull(text);
        _controller.SetApprovalCode(_id, text);
        var fresh = _controller.Snapshot.Approval;
        // If the approval ended or was replaced by the call above, the last snapshot is kept
        // instead.
        if (fresh is not null && fresh.Id == _id)
        {
            _approval = fresh;
        }

        return false; // Model-owned: never erased synchronously from inside the normalization.
    }
}
