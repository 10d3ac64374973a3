using Evlebex.Core.Log;
using Evlebex.Core.Settings;

namespace Evlebex.App.Model;

/// <summary>
/// Where <see cref="AppModel"/> reads the receiver's status from, and asks it to restart.
/// </summary>
public interface IAppStatusSource
{
    /// <summary>The status as it is now.</summary>
    AppStatus Current { get; }

    /// <summary>Raised, on any thread, when <see cref="Current"/> may have changed.</summary>
    event EventHandler? Changed;

    /// <summary>Restarts the receiver.</summary>
    Task RestartReceiverAsync();

    /// <summary>Opens the system's firewall settings.</summary>
    void OpenFirewallSettings();
}

/// <summary>
/// Where <see cref="AppModel"/> reads the paired devices from.
/// </summary>
public interface IDeviceList
{
    /// <summary>The paired devices, connected or not.</summary>
    IReadOnlyList<DeviceInfo> Devices { get; }

    /// <summary>Raised, on any thread, when <see cref="Devices"/> may have changed.</summary>
    event EventHandler? Changed;
}

/// <summary>
/// Where <see cref="AppModel"/> reads the scan log and today's totals from.
/// </summary>
public interface ILogSource
{
    /// <summary>The scan log entries.</summary>
    IReadOnlyList<LogEntry> Entries { get; }

    /// <summary>Today's totals.</summary>
    DailyTotals Today { get; }

    /// <summary>Raised, on any thread, when the entries or the totals may have changed.</summary>
    event EventHandler? Changed;
}

/// <summary>
/// Where <see cref="AppModel"/> reads the settings from and saves them through.
/// </summary>
public interface ISettingsModel
{
    /// <summary>The settings as they are now.</summary>
    AppSettings Current { get; }

    /// <summary>Raised, on any thread, when <see cref="Current"/> may have changed.</summary>
    event EventHandler? Changed;

    /// <summary>Applies the change to the current settings and saves the result.</summary>
    void Update(Func<AppSettings, AppSettings> change);
}
