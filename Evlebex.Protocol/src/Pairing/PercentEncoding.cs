/*
 * Converts strings to and from percent-escaped UTF-8. Encode turns each UTF-8 byte other than an
 * ASCII letter, digit, '-', '_', '.' or '~' into an uppercase %HH escape. IsWellFormed checks that
 * every '%' starts a complete escape. Decode collects the escaped bytes and the UTF-8 bytes of
 * literal characters into one sequence, then decodes it strictly, returning null when the bytes
 * are not valid UTF-8.
 */
using System.Globalization;
using System.Text;

namespace Evlebex.Protocol.Pairing;

internal static class PercentEncoding
{
    public static string Encode(string value)
    {
        var builder = new StringBuilder(value.Length * 2);
        foreach (var b in Encoding.UTF8.GetBytes(value))
        {
            // The test runs on bytes, not characters, so a non-ASCII character is fully escaped:
            // 'é' is the UTF-8 bytes C3 A9 and becomes "%C3%A9".
            var unreserved = b is (>= (byte)'A' and <= (byte)'Z') or (>= (byte)'a' and <= (byte)'z')
                             or (>= (byte)'0' and <= (byte)'9')
                             or (byte)'-' or (byte)'_' or (byte)'.' or (byte)'~';
            if (unreserved) builder.Append((char)b);
            else builder.Append('%').Append(b.ToString("X2", CultureInfo.InvariantCulture));
        }
        return builder.ToString();
    }

    /// <summary>
    /// True when every percent sign in `text` is part of a `%HH` escape.
    /// </summary>
    public static bool IsWellFormed(string text)
    {
        // A '%' in either of the last two positions fails: in "ab%4", i = 2 and i + 2 = 4 is not
        // less than the length 4, so there is no room for two digits.
        for (var i = 0; i < text.Length; i++)
            if (text[i] == '%' && (i + 2 >= text.Length || Digit(text[i + 1]) < 0 || Digit(text[i + 2]) < 0))
                return false;
        return true;
    }

    public static string Decode(string value)
    {
        // Text without '%' is returned unchanged, with no UTF-8 validation.
        if (!value.Contains('%', StringComparison.Ordinal))
            return value;
        var bytes = new List<byte>(value.Length);
        for (var i = 0; i < value.Length;)
        {
            // A '%' that does not start a full escape falls through to the literal branch and is
            // kept as a character, so Decode alone does not reject it.
            if (value[i] == '%' && i + 2 < value.Length && Digit(value[i + 1]) >= 0 && Digit(value[i + 2]) >= 0)
            {
                // Example: "%2F" gives (2 << 4) | 15 = 47, the byte for '/'.
                bytes.Add((byte)((Digit(value[i + 1]) << 4) | Digit(value[i + 2])));
                i += 3;
            }
            else
            {
                // Keep a surrogate pair together so it is encoded as one code point.
                var width = char.IsHighSurrogate(value[i]) && i + 1 < value.Length && char.IsLowSurrogate(value[i + 1]) ? 2 : 1;
                bytes.AddRange(Encoding.UTF8.GetBytes(value[i..(i + width)]));
                i += width;
            }
        }
        try
        {
            return StrictUtf8.GetString(bytes.ToArray());
        }
        catch (DecoderFallbackException)
        {
            return null; // ill-formed UTF-8
        }
    }

    /// <summary>
    /// The second argument makes GetString throw on invalid bytes instead of substituting U+FFFD;
    /// Decode catches that and returns null, so "%FF" alone decodes to null.
    /// </summary>
    private static readonly UTF8Encoding StrictUtf8 = new(false, true);

    private static int Digit(char c) => c switch
    {
        >= '0' and <= '9' => c - '0',
        >= 'A' and <= 'F' => c - 'A' + 10,
        >= 'a' and <= 'f' => c - 'a' + 10,
        _ => -1,
    };
}
