using System;
using System.Text;

namespace Evlebex.Core.Unicode;

// Full uppercase mapping: ASCII directly, then the special-casing table (mappings that may grow
// the text), then the 1:1 table.
public static class FullCaseMapping
{
    public static string ToUpper(string text)
    {
        var sb = new StringBuilder(text.Length);
        foreach (Rune scalar in text.EnumerateRunes())
        {
            int value = scalar.Value;
            if (value < 0x80)
            {
                // ASCII fast path: only a to z shift down by 0x20; every other ASCII value passes
                // through.
                sb.Append((char)(value is >= 0x61 and <= 0x7A ? value - 0x20 : value));
                continue;
            }

            // Special mappings win over the 1:1 table, so a scalar present in both takes its
            // multi-scalar form; German ß becomes "SS".
            if (UnicodeData.ToUpperSpecial(value) is { } special)
            {
                sb.Append(special);
            }
            else
            {
                sb.Append(new Rune(UnicodeData.ToUpperSingle(value)));
            }
        }

        return sb.ToString();
    }
}
