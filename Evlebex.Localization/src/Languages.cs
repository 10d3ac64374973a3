namespace Evlebex.Localization;

/// <summary>The language tags Evlebex ships catalogues for.</summary>
public static class Languages
{
    /// <summary>English - the base language (the fallback).</summary>
    public const string English = "en";

    /// <summary>The shipped tags, base first.</summary>
    public static IReadOnlyList<string> All { get; } =
    [
        English, "zh-Hant", "zh-Hans", "ja", "ko",
        "de", "fr", "es", "it", "pt-BR", "nl", "pl", "th", "vi",
    ];

    /// <summary>
    /// Matches a tag against the shipped languages, or returns null.
    /// Plain regional variants fall back to their base (pt → pt-BR, fr-CA →
    /// fr), and Chinese resolves by script first, then region (*-HK/TW/MO
    /// are Traditional).
    /// </summary>
    public static string? Match(string? tag)
    {
        // Blank input matches nothing, so Choose tries the next preference.
        if (string.IsNullOrWhiteSpace(tag))
        {
            return null;
        }

        // zh_TW is read like zh-TW, and lowercase subtags let the switch compare exactly.
        var parts = tag.Trim().Replace('_', '-').ToLowerInvariant()
            .Split('-', StringSplitOptions.RemoveEmptyEntries);
        // Input made only of separators, such as "--", leaves no subtags.
        if (parts.Length == 0)
        {
            return null;
        }

        // Only the primary subtag decides: fr-CA gives fr and pt-PT gives pt-BR.
        return parts[0] switch
        {
            English => English,
            "zh" => MatchChinese(parts),
            "pt" => "pt-BR",
            "es" => "es",
            "pl" or "ja" or "ko" or "de" or "fr" or "it" or "nl"
            or "th" or "vi" => parts[0],
            _ => null,
        };
    }

    /// <summary>First matching tag from an ordered preference list, else
    /// English.</summary>
    public static string Choose(IEnumerable<string> tags)
    {
        // Tags are tried in the caller's order, and unmatched ones are skipped.
        foreach (var tag in tags)
        {
            if (Match(tag) is { } language)
            {
                return language;
            }
        }

        return English;
    }

    private static string MatchChinese(string[] parts)
    {
        // A script subtag anywhere in the tag wins over the region.
        if (parts.Contains("hant") || parts.Contains("cht"))
        {
            return "zh-Hant";
        }

        if (parts.Contains("hans") || parts.Contains("chs"))
        {
            return "zh-Hans";
        }

        // No script subtag: the umbrella *-HK/TW/MO regions are Traditional;
        // everything else (CN, SG, MY, or a bare zh) is Simplified.
        return parts[^1] is "hk" or "tw" or "mo" ? "zh-Hant" : "zh-Hans";
    }
}
