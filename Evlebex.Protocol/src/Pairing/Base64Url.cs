/*
 * Converts binary data to and from unpadded base64url text. Encode maps the standard base64
 * alphabet to URL-safe characters and drops padding. TryDecode checks the alphabet, restores
 * padding and reports malformed input as false instead of throwing.
 */
namespace Evlebex.Protocol.Pairing;

/// <summary>Unpadded base64url, the pairing link's and trust store's binary text encoding.</summary>
public static class Base64Url
{
    public static string Encode(ReadOnlySpan<byte> data)
    {
        var text = Convert.ToBase64String(data, Base64FormattingOptions.None)
            .Replace('+', '-')
            .Replace('/', '_');
        // For example, the single byte 0x41 encodes as "QQ==" and is returned as "QQ".
        return text.TrimEnd('=');
    }

    /// <summary>Base64url decoding of the whole string; trailing padding is ignored.</summary>
    public static bool TryDecode(string text, out byte[] data)
    {
        ArgumentNullException.ThrowIfNull(text);
        data = [];

        var trimmed = text.TrimEnd('=');
        // A length of 1 mod 4 can never come from whole bytes, so it is rejected before any
        // conversion.
        if (trimmed.Length % 4 == 1 || !trimmed.All(IsAlphabet))
        {
            return false;
        }

        var converted = trimmed.Replace('-', '+').Replace('_', '/');
        var remainder = converted.Length % 4;
        if (remainder > 0)
        {
            converted += new string('=', 4 - remainder);
        }

        try
        {
            data = Convert.FromBase64String(converted);
            return true;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    private static bool IsAlphabet(char c) =>
        (c is >= 'A' and <= 'Z') || (c is >= 'a' and <= 'z') || (c is >= '0' and <= '9') || c is '-' or '_';
}
