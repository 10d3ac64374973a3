using System;
using Evlebex.Protocol.Receiver;

namespace Evlebex.App.ViewModels;

/// <summary>
/// <see cref="IApprovalEntry"/>, realized over the protocol receiver's
/// <see cref="ApprovalCodeEntry"/>.
/// </summary>
/// <remarks>
/// The receiver owns the rules; this adapter passes them through.
/// </remarks>
public sealed class ProtocolApprovalEntry : IApprovalEntry
{
    readonly ApprovalCodeEntry _entry;

    /// <summary>
    /// Private so instances come only from For, which always ties the entry to a request's
    /// verification code.
    /// </summary>
    ProtocolApprovalEntry(ApprovalCodeEntry entry) => _entry = entry;

    /// <summary>Creates one for a request's verification code.</summary>
    public static ProtocolApprovalEntry For(PairingRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);
        // Each request gets a fresh entry, so typed text and wrong attempts never carry over
        // between requests.
        return new ProtocolApprovalEntry(new ApprovalCodeEntry(request.VerificationCode));
    }

    /// <inheritdoc />
    public string TypedCode => _entry.TypedCode;

    /// <inheritdoc />
    public int WrongAttempts => _entry.WrongAttempts;

    /// <inheritdoc />
    public int AttemptsLeft => _entry.AttemptsLeft;

    /// <inheritdoc />
    public bool CodeMatches => _entry.CodeMatches;

    /// <inheritdoc />
    public bool CanAllow => _entry.CanAllow;

    /// <inheritdoc />
    public bool SetTypedCode(string text) => _entry.SetTypedCode(text);
}
