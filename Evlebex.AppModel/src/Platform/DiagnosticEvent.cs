namespace Evlebex.AppModel.Platform;

/// <summary>The things that may be recorded (spec §10, gui-main-window.md §14).</summary>
/// <remarks>Scan contents, device names, keys and configuration never appear in any of these (spec §10, §15.6).</remarks>
public enum DiagnosticEvent
{
    #region Startup

    /// <summary>Settings could not be read (spec §9.6).</summary>
    SettingsUnreadable,
    /// <summary>Settings could not be saved; the setting is back where it was.</summary>
    SettingsNotSaved,
    /// <summary>The application support folder could not be prepared; settings will not be saved (spec §9.6).</summary>
    SupportFolderNotPrepared,
    /// <summary>A launch step failed and the rest of the start continued (gui-main-window.md §14).</summary>
    LaunchStepFailed,
    /// <summary>The receiver did not start; a shown, visible fault (spec §9.1, gui-main-window.md §14).</summary>
    ReceiverDidNotStart,
    /// <summary>The receiver stopped because of a fault.</summary>
    ReceiverFailed,
    /// <summary>Name-advertising did not start; the receiver keeps running without it (spec §9.2).</summary>
    AdvertisingFailed,

    #endregion

    #region Network

    /// <summary>A connection could not be established (gui-main-window.md §14).</summary>
    ConnectionRefused,
    /// <summary>The platform reported that listening for connections was refused (gui-mac.md §3.7).</summary>
    ReceiverCondition,
    /// <summary>Removed tombstones could not be discarded (gui-main-window.md §14).</summary>
    TombstonePruneFailed,

    #endregion

    #region Devices

    /// <summary>Launch-at-login could not be changed (gui-main-window.md §14).</summary>
    LoginItemChangeFailed,
    /// <summary>Trusted devices could not be saved (gui-main-window.md §14).</summary>
    DeviceChangeNotSaved,

    #endregion

    #region Pairing

    /// <summary>Pairing could not be saved; the receiver is back as it was (spec §2.2).</summary>
    PairingNotSaved,

    /// <summary>A pairing session could not be started; the session shows its failed phase.</summary>
    PairingStartFailed,

    #endregion

    #region Input and windows

    /// <summary>The pause chord was taken by another application; pausing needs the window (spec §9.5).</summary>
    HotKeyUnavailable,

    #endregion

    #region Firewall

    /// <summary>The firewall could not be queried; the state stays unknown (spec §12.2, gui-environment.md §3.8).</summary>
    FirewallQueryFailed,

    #endregion

    #region Export

    /// <summary>A CSV export could not be written (gui-main-window.md §14).</summary>
    CsvWriteFailed,

    #endregion

    /// <summary>An unexpected failure; the message case is a bug (gui-main-window.md §14).</summary>
    UnexpectedFailure
}

/// <summary>Records diagnostics to disk (gui-main-window.md §14).</summary>
public interface IDiagnosticLog
{
    /// <summary>Records one event with an optional platform error code (for example an OSStatus).</summary>
    void Record(DiagnosticEvent diagnosticEvent, int code = 0);
}

/// <summary>A diagnostic log that records nothing.</summary>
public sealed class NullDiagnosticLog : IDiagnosticLog
{
    /// <inheritdoc />
    public void Record(DiagnosticEvent diagnosticEvent, int code = 0)
    {
        // Nothing to record.
    }

    /// <summary>The instance every caller shares.</summary>
    public static NullDiagnosticLog Instance { get; } = new();
}
