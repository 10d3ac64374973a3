namespace Evlebex.Tests.Localization;

using Evlebex.Localization;

/// <summary>Choosing a shipped language, and the plural rules of the languages with more than two forms.</summary>
public sealed class LanguagesTests
{
    [Theory]
    [InlineData("fr-CA", "fr")]
    [InlineData("pt-PT", "pt-BR")]
    [InlineData("zh_TW", "zh-Hant")]
    [InlineData("zh-Hans-HK", "zh-Hans")]
    [InlineData("zh-SG", "zh-Hans")]
    [InlineData("sw-KE|--|de-AT|fr", "de")]
    [InlineData("sw-KE|", "en")]
    [InlineData("", "en")]
    public void ChooseTakesTheFirstShippedLanguageElseEnglish(string preferred, string expected)
    {
        var tags = preferred.Length == 0 ? [] : preferred.Split('|');

        Assert.Equal(expected, Languages.Choose(tags));
    }

    [Fact]
    public void MatchGivesNullForAnUnshippedLanguage() => Assert.Null(Languages.Match("sw-KE"));

    [Theory]
    [InlineData("pl", 1, PluralCategory.One)]
    [InlineData("pl", 3, PluralCategory.Few)]
    [InlineData("pl", 22, PluralCategory.Few)]
    [InlineData("pl", 12, PluralCategory.Many)]
    [InlineData("pl", 21, PluralCategory.Many)]
    [InlineData("pl", 0, PluralCategory.Many)]
    [InlineData("fr", 0, PluralCategory.One)]
    [InlineData("fr", 2_000_000, PluralCategory.Many)]
    [InlineData("es", 0, PluralCategory.Other)]
    [InlineData("es", 1_000_000, PluralCategory.Many)]
    [InlineData("en", -1, PluralCategory.One)]
    [InlineData("en", long.MinValue, PluralCategory.Other)]
    [InlineData("ja", 1, PluralCategory.Other)]
    public void PluralRulesSelectTheCategory(string language, long count, PluralCategory expected) =>
        Assert.Equal(expected, PluralRules.Select(language, count));

    [Fact]
    public void PluralRulesRefuseAnUnshippedLanguage() =>
        Assert.Throws<ArgumentOutOfRangeException>(() => PluralRules.Select("sw", 1));
}
