using System.Globalization;
using Windows.Win32;
using Windows.Win32.Foundation;

namespace Evlebex.App.Localization;

// The Windows API exposure belongs at the shell's boundary; resource selection happens in
// Evlebex.Localization after that impure source becomes plain data.
internal static class WindowsLanguages
{
    /// <summary>
    /// MUI_LANGUAGE_NAME flag: languages come back as names such as "en-US" rather than hexadecimal
    /// ids.
    /// </summary>
    private const uint MuiLanguageName = 8;

    // GetUserPreferredUILanguages yields the user's UI languages in the user's order. If the list is
    // unavailable or empty, fall back to the process UI culture.
    internal static IReadOnlyList<string> Read()
    {
        var languages = ReadPreferred();
        return languages.Count > 0 ? languages : [CultureInfo.CurrentUICulture.Name];
    }

    internal static unsafe List<string> ReadPreferred()
    {
        uint count = 0;
        var length = 0u;
        // The first call passes no buffer and only asks for the needed length in characters,
        // terminators included.
        if (!PInvoke.GetUserPreferredUILanguages(
                MuiLanguageName, &count, default, &length) ||
            length == 0)
        {
            // A failed or empty size query yields an empty list, and Read then falls back to the
            // current UI culture.
            return [];
        }

        var buffer = new char[length];
        fixed (char* pointer = buffer)
        {
            // The second call fills the buffer; if it fails here the result is also empty.
            return PInvoke.GetUserPreferredUILanguages(
                    MuiLanguageName,
                    &count,
                    new PZZWSTR(pointer),
                    &length)
                ? Split(buffer, (int)length)
                : [];
        }
    }

    // A double-null-terminated list: names are separated by nulls and the list ends at an empty one.
    internal static List<string> Split(ReadOnlySpan<char> multiString, int length)
    {
        var names = new List<string>();
        var start = 0;
        // Bounded by both the reported length and the span, so a length larger than the buffer
        // cannot read past it.
        for (var i = 0; i < Math.Min(length, multiString.Length); i++)
        {
            if (multiString[i] != '\0')
            {
                continue;
            }

            // A null right after the previous one marks the list's end; "en-US\0fr-FR\0\0" gives
            // two names.
            if (i == start)
            {
                break;
            }

            names.Add(multiString[start..i].ToString());
            start = i + 1;
        }

        return names;
    }
}
