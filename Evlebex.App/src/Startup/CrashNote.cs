using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;

using Evlebex.App.Mvvm;
using Evlebex.Core.Settings;
using Evlebex.Windows.Platform.Security;

namespace Evlebex.App.Startup;

/// <summary>
/// The text file a crash leaves behind in the diagnostics folder.
/// </summary>
/// <remarks>
/// The dialog itself is <see cref="CrashHandler"/>: this is its note.
/// </remarks>
internal static class CrashNote
{
    /// <summary>
    /// The most exceptions a note names.
    /// </summary>
    internal const int MaxExceptions = 16;

    /// <summary>
    /// The longest a note's text may be; the rest is cut.
    /// </summary>
    internal const int MaxLength = 65536;

    /// <summary>
    /// How many file names a note tries before giving up.
    /// </summary>
    private const int MaxNamesTried = 5;

    /// <summary>
    /// The note's text. Pure, so that what it contains can be tested apart from <see cref="TryWrite"/>.
    /// </summary>
    /// <remarks>
    /// Names each exception's type and HRESULT, then its stack trace. Walks every level depth-first,
    /// numbering each exception once and saying which exception it was inside.
    /// </remarks>
    internal static string Format(DateTimeOffset time, string version, CrashSource source, Exception exception)
    {
        ArgumentNullException.ThrowIfNull(version);
        ArgumentNullException.ThrowIfNull(exception);

        var builder = new StringBuilder();
        builder.AppendLine("Evlebex crash note");
        builder.AppendLine(
            CultureInfo.InvariantCulture, $"Time (UTC): {time.UtcDateTime:yyyy-MM-dd'T'HH:mm:ss.fff'Z'}");
        builder.AppendLine("Version: " + version);
        builder.AppendLine("Caught: " + Describe(source));

        // Reference equality deliberately: two attempts that fail for the same reason are two things that
        // went wrong, which is the whole point of having both of them in the note.
        var seen = new Dictionary<Exception, int>(ReferenceEqualityComparer.Instance);
        var pending = new Stack<(Exception Exception, int Within)>();
        pending.Push((exception, 0));
        // Stops once MaxExceptions are numbered, so a deep or wide tree still gives a bounded
        // note; pending entries left over are dropped.
        while (pending.TryPop(out var next) && seen.Count < MaxExceptions)
        {
            // An exception reached twice, such as one shared by two aggregates, is named once
            // under its first number.
            if (!seen.TryAdd(next.Exception, seen.Count + 1))
            {
                continue;
            }

            var number = seen[next.Exception];
            builder.AppendLine(CultureInfo.InvariantCulture, $"Exception {number}{(next.Within == 0 ? "" : $", inside exception {next.Within}")}: {next.Exception.GetType().FullName}, HRESULT 0x{next.Exception.HResult:X8}");
            // A trace that was never thrown is the single case where one is absent.
            builder.AppendLine(next.Exception.StackTrace is { Length: > 0 } ? next.Exception.StackTrace : "   (no stack trace: it was never thrown)");
            // Pushed in reverse, so the first inner exception is taken first.
            foreach (var inner in InnerOf(next.Exception).Reverse())
            {
                pending.Push((inner, number));
            }
        }

        var text = builder.ToString();
        // The cut counts UTF-16 chars, not bytes, and may split a surrogate pair; the marker is
        // added after the cut, so a cut note is slightly longer than MaxLength.
        return text.Length <= MaxLength ? text : text[..MaxLength] + Environment.NewLine + "(the rest was cut)" + Environment.NewLine;
    }

    /// <summary>
    /// Writes the note and says where it is, or says nothing.
    /// </summary>
    internal static string? TryWrite(AppPaths paths, DateTimeOffset time, string text)
    {
        ArgumentNullException.ThrowIfNull(paths);
        ArgumentNullException.ThrowIfNull(text);

        try
        {
            if (!Directory.Exists(paths.Support))
            {
                // The support folder is protected on creation, like every other support file.
                ProtectedFolder.Apply(paths.Support);
            }

            Directory.CreateDirectory(paths.DiagnosticsDirectory);

            // Milliseconds in UTC; two notes in the same millisecond get -2, -3 and so on, up to
            // MaxNamesTried names, after which null is returned.
            var stem = string.Create(CultureInfo.InvariantCulture, $"crash-{time.UtcDateTime:yyyyMMdd-HHmmss-fff}");
            for (var attempt = 1; attempt <= MaxNamesTried; attempt++)
            {
                var path = Path.Combine(paths.DiagnosticsDirectory, attempt == 1 ? stem + ".txt" : $"{stem}-{attempt}.txt");
                try
                {
                    using var output = new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None);
                    // CreateNew refuses a name that is already taken rather than overwriting that note.
                    output.Write(new UTF8Encoding(false).GetBytes(text));
                    return path;
                }
                catch (IOException) when (File.Exists(path))
                {
                    // The name is taken: try the next one.
                }
            }
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or SecurityException or NotSupportedException or ArgumentException)
        {
        }

        return null;
    }

    // Every inner exception of an aggregate, or the single inner exception of anything else.
    private static IEnumerable<Exception> InnerOf(Exception exception) =>
        exception is AggregateException aggregate ? aggregate.InnerExceptions : exception.InnerException is { } inner ? [inner] : [];

    private static string Describe(CrashSource source) => source switch
    {
        CrashSource.UiThread => "on the UI thread",
        CrashSource.OtherThread => "on another thread, which ends the process",
        // Named apart from the other two, because this is the only one after which the program goes on.
        CrashSource.UnobservedTask => "in a task that nobody awaited (note only: Evlebex went on)",
        _ => throw new ArgumentOutOfRangeException(nameof(source)),
    };
}
