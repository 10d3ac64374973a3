using System;
using System.Globalization;
using System.Text;

namespace Evlebex.Core.Unicode;

// Makes scalars that cannot be told apart by eye visible: C0 controls become their control
// pictures, DEL becomes its picture, and other hidden scalars come out as U+XXXX tokens.
public static class CodeDisplay
{
    // C0 controls and DEL become control pictures, hidden scalars become tokens, everything else
    // passes through.
    public static string Visible(string code)
    {
        var sb = new StringBuilder(code.Length);
        foreach (Rune scalar in code.EnumerateRunes())
        {
            int value = scalar.Value;
            if (value <= 0x1F)
            {
                // Shifts into the Control Pictures block: 0x0A becomes U+240A, NUL becomes U+2400.
                sb.Append((char)(0x2400 + value));
            }
            else if (value == 0x7F)
            {
                // DEL's picture sits at U+2421, outside the 0x2400 + value run, so it needs its
                // own branch.
                sb.Append('␡');
            }
            else if (IsHidden(scalar))
            {
                // Checked after the C0 and DEL branches, so those keep their pictures even when
                // they are also removable.
                sb.Append(Token(scalar));
            }
            else
            {
                sb.Append(scalar);
            }
        }

        return sb.ToString();
    }

    // The token for one scalar.
    public static string Token(Rune scalar) =>
        string.Create(CultureInfo.InvariantCulture, $"⟨U+{scalar.Value:X4}⟩");

    /// <summary>
    /// Hidden means the same set that Sanitize strips, so what this marks is what sanitising would
    /// drop.
    /// </summary>
    public static bool IsHidden(Rune scalar) => TextSanitizer.IsRemoved(scalar);
}
