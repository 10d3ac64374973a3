using Evlebex.App.Model;
using Evlebex.Core.App;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;

namespace Evlebex.App.Demo;

/// <summary>Records the copied pairing link; the real clipboard is never touched.</summary>
public sealed class DemoPairingLinkClipboard : IPairingLinkClipboard
{
    /// <summary>The link copied last, until it is cleared.</summary>
    public string? Copied { get; private set; }

    public bool Copy(string link)
    {
        ArgumentException.ThrowIfNullOrEmpty(link);
        Copied = link;
        return true;
    }

    public void ClearIfUnchanged() => Copied = null;
}

/// <summary>Pairing sessions that show sample pairing material.</summary>
/// <param name="content">The sample material.</param>
/// <param name="clock">Times the code.</param>
/// <param name="clipboard">Cleared when a session ends.</param>
/// <param name="demo">In demo mode a session shows its code at once; otherwise it is prepared first.</param>
public sealed class DemoPairingService(DemoContent content, IClock clock, DemoPairingLinkClipboard clipboard, bool demo) : IPairingService
{
    private readonly DemoContent _content = content ?? throw new ArgumentNullException(nameof(content));
    private readonly IClock _clock = clock ?? throw new ArgumentNullException(nameof(clock));
    private readonly DemoPairingLinkClipboard _clipboard = clipboard ?? throw new ArgumentNullException(nameof(clipboard));
    private readonly bool _demo = demo;

    /// <summary>The session begun last; null before the first and after End.</summary>
    public DemoPairingSession? Session { get; private set; }

    public IPairingSession Begin() =>
        Session = new DemoPairingSession(_content, _clock, _demo ? PairingPhase.ShowingCode : PairingPhase.Preparing);

    public void End()
    {
        Session = null;
        _clipboard.ClearIfUnchanged();
    }
}

/// <summary>Start with Windows, kept in memory; every change succeeds.</summary>
public sealed class DemoStartupEntry : IStartupEntry
{
    public StartupState State { get; private set; } = StartupState.Off;

    /// <summary>How often the startup settings were asked for.</summary>
    public int SettingsOpened { get; private set; }

    public bool TrySet(bool enabled)
    {
        State = enabled ? StartupState.Enabled : StartupState.Off;
        return true;
    }

    public void OpenSettings() => SettingsOpened++;
}

/// <summary>The try-it field without a receiver: it only remembers whether it has focus.</summary>
public sealed class DemoTryIt : ITryIt
{
    /// <summary>Nothing types in demo mode, so no code ever arrives.</summary>
    public string? TypedCode => null;

    /// <summary>Never raised: the code never changes.</summary>
    public event EventHandler? Changed { add { } remove { } }

    public bool FieldFocused { get; private set; }

    public void SetFieldFocused(bool focused) => FieldFocused = focused;
}

/// <summary>A fixed catalog of built-in Windows programs.</summary>
public sealed class DemoAppCatalog : IAppCatalog
{
    private static readonly AppListEntry[] Apps =
    [
        new("exe:notepad.exe", DemoContent.Notepad, "notepad.exe", true, null),
        new("pfn:Microsoft.MicrosoftStickyNotes_8wekyb3d8bbwe", DemoContent.StickyNotes, "Microsoft.MicrosoftStickyNotes_8wekyb3d8bbwe", true, null),
        new("pfn:Microsoft.WindowsTerminal_8wekyb3d8bbwe", DemoContent.Terminal, "Microsoft.WindowsTerminal_8wekyb3d8bbwe", true, null),
    ];

    /// <summary>An identifier outside the table reads as not installed.</summary>
    public AppListEntry Describe(string identifier) =>
        Apps.FirstOrDefault(app => string.Equals(app.Identifier, identifier, StringComparison.OrdinalIgnoreCase))
        ?? new AppListEntry(identifier, identifier, identifier, false, null);

    public IReadOnlyList<RunningApp> RunningApps() =>
        [.. Apps.Select(app => new RunningApp(app.Identifier, app.DisplayName))];
}

/// <summary>Records the sounds asked for and plays none.</summary>
public sealed class RecordingSoundPlayer : ISoundPlayer
{
    private readonly List<(SoundCue Cue, SoundStyle Style)> _played = [];

    public IReadOnlyList<(SoundCue Cue, SoundStyle Style)> Played => _played;

    public void Play(SoundCue cue, SoundStyle style) => _played.Add((cue, style));
}

/// <summary>Records the addresses and folders asked for and opens none.</summary>
public sealed class RecordingLauncher : ILauncher
{
    private readonly List<string> _opened = [];
    private readonly List<string> _folders = [];

    public IReadOnlyList<string> Opened => _opened;

    public IReadOnlyList<string> Folders => _folders;

    public void Open(string uri) => _opened.Add(uri);

    public void ShowFolder(string path) => _folders.Add(path);
}
