namespace Evlebex.Localization;

/// <summary>CLDR integer plural rules for the shipped languages.</summary>
public static class PluralRules
{
    /// <summary>Selects the category for an integer count.</summary>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Unknown language tag.
    /// </exception>
    public static PluralCategory Select(string language, long count)
    {
        // Takes the magnitude without overflow: -count overflows at long.MinValue, but -(count +
        // 1) + 1 gives 2^63, which fits a ulong. For -5: -(-4) + 1 = 5.
        var n = count < 0 ? (ulong)(-(count + 1)) + 1UL : (ulong)count;

        // Matching is exact and case-sensitive, so pass the tag as Match returns it. "zh-hant"
        // throws.
        return language switch
        {
            "en" or "de" or "nl" => n == 1 ? PluralCategory.One : PluralCategory.Other,

            // i = 1 and v = 0; "many" at whole multiples of a million.
            "es" or "it" => n == 1 ? PluralCategory.One : WholeMillions(n),

            // i = 0 or 1; "many" at whole multiples of a million.
            "fr" or "pt-BR" => n <= 1 ? PluralCategory.One : WholeMillions(n),

            "pl" => Polish(n),

            "ja" or "ko" or "th" or "vi" or "zh-Hant" or "zh-Hans" =>
                PluralCategory.Other,

            _ => throw new ArgumentOutOfRangeException(
                nameof(language),
                language,
                "Not one of the 14 languages."),
        };
    }

    /// <summary>MessageFormat suffix for a category.</summary>
    public static string Suffix(PluralCategory category) =>
        category switch
        {
            PluralCategory.One => "one",
            PluralCategory.Few => "few",
            PluralCategory.Many => "many",
            _ => "other",
        };

    // i = 0 and v = 0 and e = 0 and c = 6: whole numbers that are exact
    // multiples of a million.
    private static PluralCategory WholeMillions(ulong n) =>
        n != 0 && n % 1_000_000 == 0 ? PluralCategory.Many : PluralCategory.Other;

    // CLDR pl: one = i = 1; few = i % 10 = 2..4 and i % 100 != 12..14;
    // many = everything else i = integer part.
    private static PluralCategory Polish(ulong n)
    {
        // Only 1 itself is One, so 21 falls through to Many.
        if (n == 1)
        {
            return PluralCategory.One;
        }

        var mod10 = n % 10;
        var mod100 = n % 100;
        // The "< 12 or > 14" pattern binds before &&. 22 gives Few, while 12, 25 and 0 give Many.
        return mod10 is >= 2 and <= 4 && mod100 is < 12 or > 14 ?
            PluralCategory.Few
            :
            PluralCategory.Many;
    }
}
