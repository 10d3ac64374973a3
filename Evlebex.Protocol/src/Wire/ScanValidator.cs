namespace Evlebex.Protocol.Wire;

/// <summary>
/// Receiver-side validation of a ScanItem. Oversized codes and labels are rejected without leaking content into
/// exception text. Code length is measured in Unicode scalars.
/// </summary>
public static class ScanValidator
{
    /// <summary>
    /// Returns null when the item is acceptable, or TooLong for oversized or malformed content.
    /// </summary>
    public static ScanDecision? Validate(ScanItem item, int maxCodeLength)
    {
        ArgumentNullException.ThrowIfNull(item);
        // Counting scalars means an emoji made of a surrogate pair uses one unit of maxCodeLength.
        if (CountScalars(item.Code) > maxCodeLength) return ScanDecision.TooLong;
        if (item.ListName is { } listName && CountScalars(listName) > ProtocolInfo.MaxListNameLength) return ScanDecision.TooLong;
        // Malformed symbology and out-of-range quantity share the TooLong answer; no other
        // rejection reason is produced.
        if (!IsValidSymbology(item.Symbology) || item.Quantity is < 1 or > ProtocolInfo.MaxQuantity) return ScanDecision.TooLong;
        return null;
    }

    /// <summary>1 to 32 ASCII letters or digits.</summary>
    public static bool IsValidSymbology(string symbology)
    {
        ArgumentNullException.ThrowIfNull(symbology);
        // Length guard before any scan of the characters.
        if (symbology.Length is > ProtocolInfo.MaxSymbologyLength or 0) return false;
        foreach (var value in symbology)
        {
            // Explicit ASCII ranges, since char.IsLetterOrDigit would also accept non-ASCII
            // letters and digits.
            if (!((value is >= 'A' and <= 'Z') || (value is >= 'a' and <= 'z') || (value is >= '0' and <= '9'))) return false;
        }

        return true;
    }

    /// <summary>Counts Unicode scalars so a surrogate pair counts as one character.</summary>
    public static int CountScalars(string text)
    {
        ArgumentNullException.ThrowIfNull(text);
        var count = text.Length;
        for (var i = 0; i + 1 < text.Length; i++)
        {
            // Only a high surrogate followed by a low one counts as a pair; a lone surrogate
            // counts as one.
            if (char.IsHighSurrogate(text[i]) && char.IsLowSurrogate(text[i + 1]))
            {
                count--;
                // Skips the low half so it is not checked again as the start of another pair.
                i++;
            }
        }

        return count;
    }
}
