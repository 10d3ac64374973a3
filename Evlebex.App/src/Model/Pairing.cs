using System.ComponentModel;

namespace Evlebex.App.Model;

/// <summary>Starts and ends the pairing sessions a window shows.</summary>
public interface IPairingService
{
    /// <summary>Begins a session and returns it at once; progress follows through the session.</summary>
    IPairingSession Begin();

    /// <summary>Ends the session the window showed.</summary>
    void End();
}

/// <summary>One pairing session, as a window shows it.</summary>
public interface IPairingSession : INotifyPropertyChanged
{
    PairingPhase Phase { get; }

    /// <summary>The name of the phone that paired; null before <see cref="PairingPhase.Paired"/>.</summary>
    string? PairedDeviceName { get; }

    /// <summary>The pairing link the code shows; null while no code is shown.</summary>
    string? Link { get; }

    DateTimeOffset? ExpiresAt { get; }

    /// <summary>The addresses the link names.</summary>
    IReadOnlyList<string> Hosts { get; }

    ushort Port { get; }

    /// <summary>Makes a new code in place of the one shown.</summary>
    void Regenerate();
}

/// <summary>Where a pairing stands, as the shell shows it.</summary>
public enum PairingPhase
{
    /// <summary>
    /// Preparing is the default value, so an unset phase reads as Preparing.
    /// </summary>
    Preparing,
    ShowingCode,
    WaitingForApproval,
    Paired,
    Declined,
    Expired,
    Failed,
    SaveFailed
}

/// <summary>Copies the pairing link for the user.</summary>
public interface IPairingLinkClipboard
{
    /// <summary>Copies the link; false when the copy was refused.</summary>
    bool Copy(string link);

    /// <summary>Clears the clipboard if it still holds the link copied last.</summary>
    void ClearIfUnchanged();
}
