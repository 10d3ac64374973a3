using Evlebex.Protocol.Receiver;

namespace Evlebex.App.ViewModels;

/// <summary>The code field of an approval: what was typed and how the check stands.</summary>
public interface IApprovalEntry
{
    string TypedCode { get; }

    int WrongAttempts { get; }

    int AttemptsLeft { get; }

    bool CodeMatches { get; }

    bool CanAllow { get; }

    /// <summary>Takes the text typed so far; true means the tries are used up and the request is denied.</summary>
    bool SetTypedCode(string text);
}

/// <summary>Asks the user whether a phone may pair.</summary>
public interface IApprovalPrompt
{
    /// <summary>True when the user allowed the phone; false for deny, timeout or cancellation.</summary>
    Task<bool> DecideAsync(PairingRequest request, bool duplicateName, CancellationToken cancellationToken);
}

/// <summary>The window an approval is shown in.</summary>
public interface IApprovalWindowHost
{
    /// <summary>Raised when the user closed the window by hand, which denies.</summary>
    event EventHandler? UserClosed;

    /// <summary>Shows the approval, in the window already open if there is one.</summary>
    void Show(ApprovalViewModel approval);

    void Close();
}

/// <summary>What the status line under the code field says.</summary>
public enum ApprovalStatusKind
{
    Hint,
    Wrong,
    Match
}

/// <summary>The sortable columns of the log, Time first because the log sorts by date.</summary>
public enum LogColumn
{
    Time,
    Device,
    Code,
    Type
}

/// <summary>Which pop-over of the template editor is open.</summary>
public enum TemplatePopoverKind
{
    Text,
    Delay
}
