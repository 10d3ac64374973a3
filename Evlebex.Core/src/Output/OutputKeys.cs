using System;
using System.Collections.Generic;

namespace Evlebex.Core.Output;

/// <summary>Raw values and glyphs for <see cref="OutputKey" />.</summary>
public static class OutputKeys
{
    /// <summary>Every key.</summary>
    public static IReadOnlyList<OutputKey> All { get; } = Enum.GetValues<OutputKey>();

    /// <summary>The raw value: the key's name with a lowercase first letter, such as enter or tab.</summary>
    public static string RawValue(this OutputKey key)
    {
        // The enum member name, for example PageUp gives "pageUp". An empty name would fail on
        // name[0].
        var name = key.ToString();
        var lowered = char.ToLowerInvariant(name[0]);
        return lowered + name[1..];
    }

    /// <summary>The key for a raw value; <c>null</c> when unknown.</summary>
    public static OutputKey? FromRawValue(string raw)
    {
        // A linear scan over every key, which also recomputes each raw value; the key list is
        // small.
        foreach (var key in All)
        {
            // Ordinal and case-sensitive, mirroring RawValue exactly.
            if (string.Equals(key.RawValue(), raw, StringComparison.Ordinal))
            {
                return key;
            }
        }

        return null;
    }

    /// <summary>The key's arrow or symbol glyph.</summary>
    public static string Glyph(this OutputKey key) =>
        key switch
        {
            OutputKey.Enter => "⏎",
            OutputKey.Tab => "⇥",
            OutputKey.Space => "␣",
            OutputKey.Escape => "⎋",
            OutputKey.Backspace => "⌫",
            OutputKey.ForwardDelete => "⌦",
            OutputKey.Up => "↑",
            OutputKey.Down => "↓",
            OutputKey.Left => "←",
            OutputKey.Right => "→",
            OutputKey.Home => "↖",
            OutputKey.End => "↘",
            OutputKey.PageUp => "⇞",
            OutputKey.PageDown => "⇟",
            _ => throw new ArgumentOutOfRangeException(nameof(key)),
        };
}
