/*
 * Drops scalars that the removed table marks, NFC-normalises what remains, then optionally trims
 * white space at both ends, scalar by scalar. Removal runs before normalisation, so composition
 * only sees the kept text. UnicodeData decides removal and white space; printable ASCII 0x20–0x7E
 * is never removed.
 */
using System;
using System.Text;

namespace Evlebex.Core.Unicode;

// Removes junk scalars from scanned text, normalises it to NFC and optionally trims white space.
public static class TextSanitizer
{
    /// <summary>
    /// Computed once when the type initialises, by comparing a normalised sample with itself.
    /// </summary>
    public static bool IsNfcAvailable { get; } = string.Equals(
        "é".Normalize(NormalizationForm.FormC), "é", StringComparison.Ordinal);

    public static string Sanitize(string text) => Sanitize(text, trimming: true);

    // Removes unwanted characters, optionally trimming white spaces and normalises NFC.
    public static string Sanitize(string text, bool trimming)
    {
        var sb = new StringBuilder(text.Length);
        foreach (Rune scalar in text.EnumerateRunes())
        {
            if (!UnicodeData.IsRemoved(scalar.Value))
            {
                sb.Append(scalar);
            }
        }

        string normalised = NormalizeToNfc(sb.ToString());
        return trimming ? TrimWhiteSpace(normalised) : normalised;
    }

    internal static bool IsRemoved(Rune scalar) => UnicodeData.IsRemoved(scalar.Value);

    internal static bool IsWhiteSpace(Rune scalar) => UnicodeData.IsWhiteSpace(scalar.Value);

    // Pure-ASCII text is already in NFC and is returned as is.
    private static string NormalizeToNfc(string text)
    {
        foreach (char unit in text)
        {
            // Any UTF-16 unit at or above 0x80, including a surrogate, sends the whole string
            // through Normalize.
            if (unit >= 0x80)
            {
                return text.Normalize(NormalizationForm.FormC);
            }
        }

        return text;
    }

    private static string TrimWhiteSpace(string text)
    {
        int start = 0;
        while (start < text.Length)
        {
            // Decoding whole scalars lets supplementary white space be trimmed as one unit; a
            // surrogate pair gives consumed 2.
            Rune.DecodeFromUtf16(text.AsSpan(start), out Rune scalar, out int consumed);
            if (!UnicodeData.IsWhiteSpace(scalar.Value))
            {
                break;
            }

            start += consumed;
        }

        int end = text.Length;
        while (end > start)
        {
            Rune.DecodeLastFromUtf16(text.AsSpan(start, end - start), out Rune scalar, out int consumed);
            if (!UnicodeData.IsWhiteSpace(scalar.Value))
            {
                break;
            }

            end -= consumed;
        }

        // Returns the original instance when neither end moved, so no new string is allocated.
        return start == 0 && end == text.Length ? text : text[start..end];
    }
}
