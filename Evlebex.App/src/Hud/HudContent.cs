using Wpf.Ui.Controls;

namespace Evlebex.App.Hud;

/// <summary>One HUD line: its tint, glyph and message, and how long it stays.</summary>
/// <param name="duration">How long it stays; <see langword="null"/> stays until replaced.</param>
/// <param name="cancellable">Whether it offers Cancel.</param>
/// <param name="remaining">The seconds left, for a countdown.</param>
/// <param name="detail">The part of the message set apart, such as the code.</param>
public sealed class HudContent(
    HudStyle style,
    SymbolRegular symbol,
    bool filled,
    string message,
    TimeSpan? duration,
    bool cancellable = false,
    int? remaining = null,
    string? detail = null,
    HudPriority priority = HudPriority.Low)
{
    /// <summary>The tint.</summary>
    public HudStyle Style { get; } = style;

    /// <summary>The glyph.</summary>
    public SymbolRegular Symbol { get; } = symbol;

    /// <summary>Whether the glyph is drawn filled.</summary>
    public bool Filled { get; } = filled;

    /// <summary>The whole line, as it is announced.</summary>
    public string Message { get; } = message;

    /// <summary>How long it stays; <see langword="null"/> stays until replaced.</summary>
    public TimeSpan? Duration { get; } = duration;

    /// <summary>Whether the HUD offers Cancel.</summary>
    public bool IsCancellable { get; } = cancellable;

    /// <summary>The seconds left, for a countdown.</summary>
    public int? Remaining { get; } = remaining;

    /// <summary>The part of the message set apart, such as the code.</summary>
    public string? Detail { get; } = detail;

    /// <summary>How urgently it is announced.</summary>
    public HudPriority Priority { get; } = priority;

    /// <summary>
    /// The message split around <see cref="Detail"/>; the whole message is the prefix when there
    /// is no detail or the message does not hold it.
    /// </summary>
    public (string Prefix, string Token, string Suffix) Parts()
    {
        // Ordinal, so culture rules cannot match the detail inside other text.
        var at = string.IsNullOrEmpty(Detail) ? -1 : Message.IndexOf(Detail, StringComparison.Ordinal);
        return at < 0
            ? (Message, "", "")
            : (Message[..at], Detail!, Message[(at + Detail!.Length)..]);
    }
}
