/*
 * Gives each clipboard format an action for capture. It collects the whole set first, because
 * whether some formats are kept depends on which others are present. The output keeps the input
 * order and any duplicates.
 */
namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// Decides what each format is worth, given the whole set.
/// </summary>
internal static class SnapshotClassifier
{
    /// <summary>
    /// Classifies every format.
    /// </summary>
    public static IReadOnlyList<FormatPlan> Plan(
        IReadOnlyList<(uint Format, string? Name)> formats
    )
    {
        HashSet<uint> all = formats.Select(entry => entry.Format).ToHashSet();
        bool hasUnicodeText = all.Contains(13);
        bool hasDib = all.Contains(8) || all.Contains(17);
        bool hasEnhancedMetafile = all.Contains(14);

        List<FormatPlan> plans = new List<FormatPlan>();
        plans.AddRange(formats.Select(entry =>
            new FormatPlan(entry.Format, entry.Name, ActionFor(entry.Format, entry.Name, hasUnicodeText, hasDib, hasEnhancedMetafile))));
        return plans.AsReadOnly();
    }

    private static FormatAction ActionFor(
        uint format,
        string? name,
        bool hasUnicodeText,
        bool hasDib,
        bool hasEnhancedMetafile
    )
    {
        switch (format)
        {
            case 0x0080 or 0x0082 or 0x0083 or 0x008E:
                return FormatAction.Unsupported;

            case 0x0010:
                return FormatAction.SkipSynthesised;

            // Cases are tried in order, so each guarded case must come before its fallback.
            // Formats 1 and 7 are copied when 13 is absent, and skipped as synthesised when 13 is
            // present.
            case 0x0001 or 0x0007 when !hasUnicodeText:
                return FormatAction.CopyGlobal;

            case 0x0001 or 0x0007:
                return FormatAction.SkipSynthesised;

            // Formats 2 and 9 are never copied: they are skipped when 8 or 17 exists and
            // Unsupported otherwise. Format 3 works the same way against 14.
            case 0x0002 or 0x0009 when !hasDib:
                return FormatAction.Unsupported;

            case 0x0002 or 0x0009:
                return FormatAction.SkipSynthesised;

            case 0x0003 when !hasEnhancedMetafile:
                return FormatAction.Unsupported;

            case 0x0003:
                return FormatAction.SkipSynthesised;

            case 0x000E:
                return FormatAction.CopyMetafile;
        }

        bool oleOnly = name is not null && ClipboardFormats.OleOnly.Contains(name);
        // The range 0x0200 to 0x02FF inclusive is refused whatever its name. Every other format
        // not matched above is copied as memory.
        bool privateRegistration = format >= 0x0200 && format <= 0x02FF;

        if (privateRegistration || oleOnly)
        {
            return FormatAction.Unsupported;
        }

        return FormatAction.CopyGlobal;
    }
}
