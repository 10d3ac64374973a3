using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Evlebex.App.Model;

/// <summary>
/// Opens URLs and the shell settings pages through the shell, and Explorer windows for local
/// folders. No process handle is kept: nothing in the app waits on any of these.
/// </summary>
public sealed class WindowsLauncher : ILauncher
{
    private readonly Action<ProcessStartInfo> _start;

    /// <summary>
    /// Disposes the process handle at once; Process.Start can return null when the shell reuses a
    /// running handler.
    /// </summary>
    public WindowsLauncher()
        : this(info => Process.Start(info)?.Dispose())
    {
    }

    // Lets tests see the ProcessStartInfo and provoke the shell failures without a live shell.
    internal WindowsLauncher(Action<ProcessStartInfo> start) => _start = start;

    /// <summary>
    /// Refuses anything that is not <c>https:</c> or <c>ms-settings:</c>, so no address reaches the
    /// shell's file handlers.
    /// </summary>
    public void Open(string uri)
    {
        ArgumentException.ThrowIfNullOrEmpty(uri);

        // Relative or unparsable input fails here as well as other schemes, with the same
        // exception.
        if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri? parsed) ||
            parsed.Scheme is not ("https" or "ms-settings"))
        {
            throw new ArgumentException("Only https: and ms-settings: addresses can be opened.", nameof(uri));
        }

        // UseShellExecute hands the address to the registered handler instead of running it as a
        // program.
        TryStart(new ProcessStartInfo(parsed.AbsoluteUri)
        {
            UseShellExecute = true
        });
    }

    /// <summary>
    /// Creates the folder on demand, so Explorer is never pointed at a folder that does not exist.
    /// </summary>
    public void ShowFolder(string path)
    {
        ArgumentException.ThrowIfNullOrEmpty(path);

        // Full path first, so Explorer gets the same folder that was created and not one relative
        // to its own working directory.
        string full;
        try
        {
            full = Path.GetFullPath(path);
            Directory.CreateDirectory(full);
        }
        catch (Exception e) when (e is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
        {
            // A path that cannot be resolved or created opens nothing and raises nothing.
            return;
        }

        // List form: the path is everything after the switch, so a quote or a trailing backslash in
        // it cannot escape into the command line the way it would inside one string.
        TryStart(new ProcessStartInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "explorer.exe"))
        {
            // Explorer comes from the Windows folder by full path, so no explorer.exe elsewhere on
            // the search path is started.
            ArgumentList = { full }
        });
    }

    /// <summary>
    /// Swallows the shell's failures to start: nothing waits on the result.
    /// </summary>
    private void TryStart(ProcessStartInfo info)
    {
        try
        {
            _start(info);
        }
        catch (Exception e) when (e is Win32Exception or InvalidOperationException or IOException or UnauthorizedAccessException)
        {
        }
    }
}
