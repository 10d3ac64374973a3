using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Evlebex.Windows.Platform.Hotkeys;

/// <summary>
/// A shortcut the user asks for, such as <c>Ctrl+Alt+Win+P</c>.
/// </summary>
/// <remarks>
/// The user gets to choose because any fixed chord can be taken by another program
/// that registered it first. A value type with no Win32 dependency.
/// </remarks>
public readonly record struct HotkeyChord
{
    public HotkeyModifiers Modifiers { get; private init; }

    public uint VirtualKey { get; private init; }

    private static readonly (string Name, uint VirtualKey)[] NamedKeys =
    [
        ("Space", 0x20u), ("Enter", 0x0Du), ("Tab", 0x09u), ("Esc", 0x1Bu),
        ("Backspace", 0x08u), ("Insert", 0x2Du), ("Delete", 0x2Eu),
        ("Home", 0x24u), ("End", 0x23u), ("PageUp", 0x21u), ("PageDown", 0x22u),
        ("Left", 0x25u), ("Up", 0x26u), ("Right", 0x27u), ("Down", 0x28u)
    ];

    private static readonly (string Name, HotkeyModifiers Modifiers)[] ModifierNames =
    [
        ("Ctrl", HotkeyModifiers.Control), ("Control", HotkeyModifiers.Control),
        ("Alt", HotkeyModifiers.Alt), ("Shift", HotkeyModifiers.Shift),
        ("Win", HotkeyModifiers.Windows), ("Windows", HotkeyModifiers.Windows)
    ];

    private static readonly (string Name, uint VirtualKey)[] KeyAliases =
    [
        ("Escape", 0x1Bu), ("Return", 0x0Du), ("Del", 0x2Eu), ("Ins", 0x2Du),
        ("PgUp", 0x21u), ("PgDn", 0x22u)
    ];

    /// <summary>
    /// The chord used before anyone has changed it.
    /// </summary>
    public static HotkeyChord Default { get; } = Parse("Ctrl+Alt+Win+P");

    /// <summary>
    /// Reads "Ctrl+Alt+Win+P" or similar; name matching is case-insensitive.
    /// </summary>
    /// <remarks>
    /// Modifiers can come in any order, and a key is required.
    ///
    /// The last token is the key, and the ones before it are modifiers, so that
    /// a key called Space or Shift is never mistaken for a modifier.
    /// </remarks>
    public static bool TryParse([NotNullWhen(true)] string? text, out HotkeyChord chord)
    {
        chord = default;
        if (string.IsNullOrWhiteSpace(text))
        {
            return false;
        }

        // TrimEntries lets "Ctrl + Alt + P" parse. A lone "P" gives one part, so there are no
        // modifiers and the check below rejects it.
        string[] parts = text.Split('+', StringSplitOptions.TrimEntries);
        var modifiers = HotkeyModifiers.None;

        // Every token before the last must name a modifier; an unknown name or a repeated one,
        // such as "Ctrl+Control+P", rejects the whole text.
        foreach (string token in parts[..^1])
        {
            var modifier = ModifierNames
                .FirstOrDefault(entry => entry.Name.Equals(token, StringComparison.OrdinalIgnoreCase))
                .Modifiers;
            if (modifier == HotkeyModifiers.None || modifiers.HasFlag(modifier))
            {
                return false;
            }

            modifiers |= modifier;
        }

        // Shift alone is too greedy, so it only counts together with something else.
        if ((modifiers & (HotkeyModifiers.Alt | HotkeyModifiers.Control | HotkeyModifiers.Windows)) == 0)
        {
            return false;
        }

        uint? key = FindKey(parts[^1]);
        if (key is null)
        {
            return false;
        }

        chord = new HotkeyChord { Modifiers = modifiers, VirtualKey = key.Value };
        return true;
    }

    public static HotkeyChord Parse(string text)
    {
        if (!TryParse(text, out HotkeyChord chord))
        {
            throw new FormatException($"'{text}' is not a shortcut such as {"Ctrl+Alt+Win+P"}.");
        }

        return chord;
    }

    public override string ToString()
    {
        var text = new StringBuilder();
        // The order is fixed, so output is always Ctrl, Alt, Shift, Win, whatever order the text
        // was parsed in.
        foreach ((string name, HotkeyModifiers modifier) in new[]
        {
            ("Ctrl", HotkeyModifiers.Control), ("Alt", HotkeyModifiers.Alt),
            ("Shift", HotkeyModifiers.Shift), ("Win", HotkeyModifiers.Windows)
        })
        {
            if (Modifiers.HasFlag(modifier))
            {
                text.Append(name).Append('+');
            }
        }

        return text.Append(KeyName(VirtualKey)).ToString();
    }

    /// <remarks>
    /// Letters and digits are their own virtual-key codes, so "A" is 0x41 and "7"
    /// is 0x37; everything else is looked up.
    /// </remarks>
    private static uint? FindKey(string name)
    {
        if (name.Length == 1 && char.IsAsciiLetterOrDigit(name[0]))
        {
            // Lower-case letters are mapped to upper case because their virtual-key codes are the
            // upper-case ones.
            return char.ToUpperInvariant(name[0]);
        }

        // Two or three characters covers F1 through F24; NumberStyles.None refuses signs and
        // spaces, so "F+1" or "F 1" fails.
        if (name.Length is 2 or 3 && (name[0] == 'F' || name[0] == 'f')
            && int.TryParse(name.AsSpan(1), System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out int functionKey)
            && functionKey is >= 1 and <= 24)
        {
            // F1 is 0x70, so F12 gives 0x70 + 11 = 0x7B and F24 gives 0x87.
            return 0x70u + (uint)(functionKey - 1);
        }

        // Names are searched before aliases; the two tables share codes, so either spelling parses
        // to the same key.
        foreach ((string alias, uint code) in NamedKeys.Concat(KeyAliases))
        {
            if (alias.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return code;
            }
        }

        return null;
    }

    private static string KeyName(uint virtualKey)
    {
        // These ranges match the codes FindKey returns for single letters and digits, so they
        // print back as typed.
        if (virtualKey is >= '0' and <= '9' or >= 'A' and <= 'Z')
        {
            return ((char)virtualKey).ToString();
        }

        if (virtualKey is >= 0x70u and <= 0x87u)
        {
            return $"F{virtualKey - 0x70u + 1u}";
        }

        // Only NamedKeys is searched, so an alias like "Escape" is printed back as "Esc".
        foreach ((string name, uint code) in NamedKeys)
        {
            if (code == virtualKey)
            {
                return name;
            }
        }

        // Codes with no name are printed in hex; TryParse cannot read that form back.
        return $"0x{virtualKey:X2}";
    }
}
