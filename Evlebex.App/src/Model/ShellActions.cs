using System.Windows;

namespace Evlebex.App.Model;

/// <summary>Enables, disables and removes paired devices.</summary>
public interface IDeviceActions
{
    /// <summary>False when the change could not be saved: the switch reverts and an alert says so.</summary>
    bool SetEnabled(string deviceId, bool enabled);

    /// <summary>False when the removal could not be saved.</summary>
    bool Remove(string deviceId);
}

/// <summary>Clears the scan log.</summary>
public interface ILogActions
{
    void Clear();
}

/// <summary>Whether the app starts with Windows.</summary>
public enum StartupState
{
    Off,
    Enabled,
    /// <summary>Registered, but Windows still waits for the user to approve it.</summary>
    RequiresApproval,
    /// <summary>Cannot be changed from here.</summary>
    Unavailable
}

/// <summary>The entry that starts the app with Windows.</summary>
public interface IStartupEntry
{
    StartupState State { get; }

    /// <summary>False when the platform refused the change.</summary>
    bool TrySet(bool enabled);

    /// <summary>Opens the system page where the entry is approved.</summary>
    void OpenSettings();
}

/// <summary>
/// The welcome's try-it field: the app may type into itself only while this field has focus.
/// </summary>
public interface ITryIt
{
    /// <summary>The code last typed into the field, or null.</summary>
    string? TypedCode { get; }

    /// <summary>Raised when <see cref="TypedCode"/> changed.</summary>
    event EventHandler? Changed;

    void SetFieldFocused(bool focused);
}

/// <summary>One entry of an app list, as the machine knows it.</summary>
/// <param name="Identifier">The stored identifier (<c>exe:</c> or <c>pfn:</c>).</param>
/// <param name="DisplayName">The program's own name.</param>
/// <param name="FileName">The executable's or package's file name.</param>
/// <param name="Installed">False when nothing on this machine matches the identifier.</param>
/// <param name="IconPath">Where the program's icon can be read, if anywhere.</param>
public sealed record AppListEntry(string Identifier, string DisplayName, string FileName, bool Installed, string? IconPath);

/// <summary>A program that is running now and has a window.</summary>
public sealed record RunningApp(string Identifier, string Name, string? IconPath = null)
{
    /// <summary>The menu shows the program's name.</summary>
    public override string ToString() => Name;
}

/// <summary>Describes app identifiers and lists the running programs.</summary>
public interface IAppCatalog
{
    AppListEntry Describe(string identifier);

    IReadOnlyList<RunningApp> RunningApps();
}

/// <summary>The common file dialogs.</summary>
public interface IFileDialogs
{
    /// <summary>The file to save a CSV export to, or null when cancelled.</summary>
    string? PickCsvFile(string suggestedFileName);

    /// <summary>A folder, or null when cancelled.</summary>
    string? PickFolder(string? initialFolder, string title);

    /// <summary>The programs picked; empty when cancelled.</summary>
    IReadOnlyList<string> PickPrograms(string title);
}

/// <summary>Opens addresses and folders through the shell.</summary>
public interface ILauncher
{
    void Open(string uri);

    void ShowFolder(string path);
}

/// <summary>Puts plain text on the clipboard.</summary>
public interface IClipboardText
{
    void SetText(string text);
}

/// <summary>The system clipboard, as the pairing link clipboard uses it.</summary>
internal interface ISystemClipboard
{
    void Set(IDataObject data);

    string? GetText();

    void Clear();
}
