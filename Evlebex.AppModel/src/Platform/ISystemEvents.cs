namespace Evlebex.AppModel.Platform;

/// <summary>A source of platform system events (spec §9.7), on whatever thread the platform delivers them.</summary>
public interface ISystemEvents
{
    /// <summary>Raised when the user is leaving the session: the computer is shutting down or restarting. Best-effort only: an unexpected shutdown, a forced quit, or a power loss gives no such delivery, because on macOS this is a notification rather than a veto, so there is nothing that could finish before termination.
    /// The durability of pairing is therefore provable by withholding this event in tests.</summary>
    event Action? SessionEnding;

    /// <summary>Raised after the computer resumes from sleep, and after any other actual session change that reported receiver trouble.
    /// Not raised after the ignorable wake delivered just after a display wake; raising it then would cause needless rechecking, since a display wake is not a session change.</summary>
    event Action? Resumed;

    /// <summary>Raised when the platform announces a significant clock change; a moved deadline or cooldown is cancelled rather than guessed at.</summary>
    event Action? TimeChanged;
}
