using System.Globalization;

namespace Evlebex.Core.Unicode;

// Whitespace-and-newline test used for lenient trimming: TAB through CR, NEL, the zero width
// space, the line and paragraph separators, and the Space_Separator category.
internal static class FoundationWhitespace
{
    private const char ZeroWidthSpace = '\u200B';
    private const char NextLine = '\u0085';
    private const char LineSeparator = '\u2028';
    private const char ParagraphSeparator = '\u2029';

    /// <summary>
    /// Checks UTF-16 units, so a separator outside the BMP is never matched; '\n' through '\r'
    /// covers LF, VT, FF and CR.
    /// </summary>
    public static bool IsWhitespaceOrNewline(char c) => c is '\t' or >= '\n' and <= '\r' or
        ZeroWidthSpace or NextLine or LineSeparator or ParagraphSeparator ||
        CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.SpaceSeparator;

    // Strips leading and trailing whitespace and newlines.
    public static string Trim(string text)
    {
        int start = 0;
        int end = text.Length;
        while (start < end && IsWhitespaceOrNewline(text[start]))
        {
            ++start;
        }

        while (end > start && IsWhitespaceOrNewline(text[end - 1]))
        {
            --end;
        }

        // An all-whitespace input leaves start equal to end and returns an empty string.
        return text.Substring(start, end - start);
    }
}
