using System.Globalization;

namespace Evlebex.Protocol.Addressing;

/// <summary>Whitespace as Foundation classifies it. Horizontal whitespace is the Space_Separator
/// category plus the tab and U+200B, the zero-width space that no such category holds; whitespace
/// or newline adds U+000A to U+000D, U+0085, U+2028 and U+2029.</summary>
internal static class FoundationWhitespace
{
    private const char ZeroWidthSpace = (char)0x200B;
    private const char NextLine = (char)0x0085;
    private const char LineSeparator = (char)0x2028;
    private const char ParagraphSeparator = (char)0x2029;

    /// <summary>
    /// U+200B is named explicitly because its category is Format, not SpaceSeparator.
    /// </summary>
    public static bool IsHorizontal(char c) => c is '\t' or ZeroWidthSpace ||
        char.GetUnicodeCategory(c) == UnicodeCategory.SpaceSeparator;

    /// <summary>
    /// '\n' to '\r' covers U+000A through U+000D: line feed, vertical tab, form feed and carriage
    /// return.
    /// </summary>
    public static bool IsWhitespaceOrNewline(char c) => IsHorizontal(c) || c is >= '\n' and <= '\r' or NextLine or LineSeparator or ParagraphSeparator;

    public static string TrimHorizontal(string text) => Trim(text, IsHorizontal);

    public static string Trim(string text) => Trim(text, IsWhitespaceOrNewline);

    /// <summary>
    /// An all-whitespace or empty text trims to an empty string, since the second loop stops at
    /// start.
    /// </summary>
    private static string Trim(string text, Func<char, bool> isWhitespace)
    {
        var start = 0;
        var end = text.Length;
        while (start < end && isWhitespace(text[start])) start++;
        while (end > start && isWhitespace(text[end - 1])) end--;
        return text[start..end];
    }
}
