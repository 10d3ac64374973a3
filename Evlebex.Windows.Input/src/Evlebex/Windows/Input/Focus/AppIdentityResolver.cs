using System.Collections.Concurrent;
using System.Globalization;
using Evlebex.Core.Targets;

namespace Evlebex.Windows.Input.Focus;

/// <summary>Turns foreground windows into <see cref="AppIdentity"/> values.</summary>
internal sealed class AppIdentityResolver
{
    /// <summary>The shell host that fronts every UWP, not an application of its own.</summary>
    public const string FrameHostImage = "ApplicationFrameHost.exe";

    /// <summary>The top-level frame window class of a UWP, whose content lives in another process.</summary>
    public const string FrameWindowClass = "ApplicationFrameWindow";

    /// <summary>The window class of a UWP page’s content.</summary>
    public const string CoreWindowClass = "Windows.UI.Core.CoreWindow";

    /// <summary>Long enough for <c>Microsoft.WindowsTerminal</c>, short enough for a status line.</summary>
    public const int MaxNameLength = 40;

    private static readonly string[] GenericDescriptionPrefixes =
    [
        "Host Process",
        "Windows Host Process",
        "Application Frame Host",
        "COM Surrogate",
        "Console Window Host",
    ];

    private readonly IWindowApi _windows;
    private readonly IProcessApi _processes;
    private readonly IVersionInfoReader _versions;

    // CONCURRENT: GetOrAdd may call the reader twice for a path two threads race on. Both get the same value.
    private readonly ConcurrentDictionary<string, string> _displayNames = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>Creates a resolver over the given Win32 facades.</summary>
    /// <param name="windows">Window queries.</param>
    /// <param name="processes">Process queries.</param>
    /// <param name="versions">File version reads.</param>
    public AppIdentityResolver(IWindowApi windows, IProcessApi processes, IVersionInfoReader versions)
    {
        _windows = windows;
        _processes = processes;
        _versions = versions;
    }

    /// <summary>Resolves the application behind a top-level foreground window.</summary>
    /// <param name="window">The ancestor-root window to resolve.</param>
    /// <returns>The identity; null is “unidentified” and never replaces a remembered app.</returns>
    public AppIdentity? ResolveWindow(nint window)
    {
        var owner = _windows.GetOwner(window);
        // A window whose owner is gone or whose process cannot be queried is unidentified, so it
        // never replaces a remembered app.
        if (!owner.Exists || ResolveProcess(owner.ProcessId) is not { } identity)
        {
            return null;
        }

        // A store app's frame is owned by the frame host; the real app is the process owning its
        // CoreWindow child.
        if (!IsFrameHost(window, identity))
        {
            return identity;
        }

        foreach (var child in _windows.GetDescendants(window))
        {
            var childOwner = _windows.GetOwner(child);
            // The child must belong to another process; the host's own CoreWindow would only name
            // the host again.
            if (childOwner.Exists
                && childOwner.ProcessId != owner.ProcessId
                && _windows.GetClassName(child) == CoreWindowClass)
            {
                return ResolveProcess(childOwner.ProcessId);
            }
        }

        // A frame host with no foreign content yet, such as while a store app is starting, stays
        // unidentified instead of being reported as the host.
        return null;
    }

    /// <summary>Resolves a process that either just moved into the foreground or was already there.</summary>
    /// <param name="processId">The process to query.</param>
    /// <returns>The identity; null when it cannot be queried.</returns>
    public AppIdentity? ResolveProcess(int processId)
    {
        if (_processes.Query(processId) is not { } process)
        {
            return null;
        }

        if (process.ImagePath is not { } path)
        {
            // Without an image path there is no name or identifier to match, so the pid stands in
            // and the app is marked environment limited.
            return new AppIdentity(processId, string.Create(CultureInfo.InvariantCulture, $"pid {processId}"), [], true);
        }

        var identifiers = new List<string> { AppIdentifiers.Exe(Path.GetFileName(path)) };
        if (process.PackageFamilyName is { } package)
        {
            identifiers.Add(AppIdentifiers.Package(package));
        }

        // An unknown integrity level, or one above this process's, is treated as limited, since
        // input to such a process may not arrive.
        var environmentLimited = process.IntegrityRid is not { } rid || rid > _processes.OwnIntegrityRid;
        return new AppIdentity(processId, _displayNames.GetOrAdd(path, ReadDisplayName), [.. identifiers], environmentLimited);
    }

    /// <summary>Chooses a display name from version info, skipping helper names like “Host Process”.</summary>
    /// <param name="imagePath">The image path, for the last-resort file name.</param>
    /// <param name="version">The version info, or null when it had none.</param>
    /// <returns>The name, truncated to <see cref="MaxNameLength"/>.</returns>
    internal static string ChooseDisplayName(string imagePath, VersionStrings? version)
    {
        var description = version?.FileDescription?.Trim();
        var product = version?.ProductName?.Trim();
        var fileName = Path.GetFileNameWithoutExtension(imagePath);
        // Order: a specific description, then the product name, then even a generic description,
        // and finally the file name.
        return Truncate(
            description is { Length: > 0 } && !IsGeneric(description) ? description
            : product is { Length: > 0 } ? product
            : description is { Length: > 0 } ? description
            : fileName,
            MaxNameLength);
    }

    /// <summary>Truncates without splitting an emoji, a flag, or anything else the text model counts as one.</summary>
    /// <param name="text">The text.</param>
    /// <param name="limit">The length in grapheme clusters, not characters.</param>
    /// <returns>The truncated text; unchanged when it already fits.</returns>
    internal static string Truncate(string text, int limit)
    {
        int characters = 0, clusters = 0;
        var elements = StringInfo.GetTextElementEnumerator(text);
        while (elements.MoveNext())
        {
            // Counting whole text elements keeps a surrogate pair or combining sequence intact.
            // Example: limit 1 on a flag emoji and text returns just the flag's four chars.
            if (++clusters > limit)
            {
                return text[..characters];
            }

            // The end of the last element kept, so the slice ends on a cluster boundary.
            characters = elements.ElementIndex + elements.GetTextElement().Length;
        }

        return text;
    }

    /// <summary>Whether a version string names the host process rather than the application.</summary>
    /// <param name="description">The file description.</param>
    /// <returns>True for “Host Process for …”, “Windows Host Process (…)”, and the like.</returns>
    private static bool IsGeneric(string description) =>
        GenericDescriptionPrefixes.Any(prefix =>
            description.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));

    private bool IsFrameHost(nint window, AppIdentity identity) =>
        identity.Identifiers.Contains(AppIdentifiers.Exe(FrameHostImage), StringComparer.OrdinalIgnoreCase)
        && _windows.GetClassName(window) == FrameWindowClass;

    private string ReadDisplayName(string path) => ChooseDisplayName(path, _versions.Read(path));
}
