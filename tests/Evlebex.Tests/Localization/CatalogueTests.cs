namespace Evlebex.Tests.Localization;

using System.Reflection;
using System.Text.RegularExpressions;
using Evlebex.Localization;

/// <summary>Each shipped catalogue translates exactly the ids of <see cref="StringIds"/>, with the English arguments.</summary>
public sealed class CatalogueTests
{
    /// <summary>Every shipped language.</summary>
    public static TheoryData<string> Shipped => new(Languages.All);

    [Theory]
    [MemberData(nameof(Shipped))]
    public void CatalogueHoldsEveryIdOfStringIds(string language)
    {
        var table = StringTable.For(language);
        var english = StringTable.For(Languages.English);
        // Ids come from the literal constants of StringIds' nested types; both sides are sorted
        // ordinally, so order does not matter but a duplicate or a missing id fails.
        var ids = typeof(StringIds).GetNestedTypes()
            .SelectMany(type => type.GetFields(BindingFlags.Public | BindingFlags.Static))
            .Where(field => field.IsLiteral)
            .Select(field => (string)field.GetRawConstantValue()!)
            .Order(StringComparer.Ordinal);

        Assert.Equal(ids, table.Ids.Order(StringComparer.Ordinal));
        foreach (var id in table.Ids)
        {
            // An id plural in English must be plural in every catalogue.
            Assert.Equal(english.IsPlural(id), table.IsPlural(id));
            // Every category the language's rules select has its own pattern.
            foreach (var count in table.IsPlural(id) ? new long[] { 0, 1, 2, 5, 22, 1_000_000 } : [])
            {
                Assert.NotNull(table.Raw(id + "#" + PluralRules.Suffix(PluralRules.Select(language, count))));
            }
        }

        // Each entry, each plural form included, names the placeholders of its English entry.
        foreach (var name in table.Names)
        {
            // A plural form is named "id#suffix"; the part before '#' is the id.
            var id = name.Split('#')[0];
            Assert.True(
                Placeholders(english.Raw(id) ?? english.Raw(id + "#other")!).SetEquals(Placeholders(table.Raw(name)!)),
                $"{language}: {name}");
        }
    }

    [Fact]
    public void APluralInPolishPicksFewAndMany()
    {
        var polish = StringTable.For("pl");

        Assert.Equal("3 urządzenia połączone", polish.Plural(StringIds.Tray.DevicesConnected, 3));
        Assert.Equal("5 urządzeń połączonych", polish.Plural(StringIds.Tray.DevicesConnected, 5));
    }

    /// <summary>
    /// Only numbered placeholders are compared, as sets, so their order and repetition may differ
    /// between languages.
    /// </summary>
    private static HashSet<string> Placeholders(string pattern) =>
        Regex.Matches(pattern, @"\{\d+\}").Select(match => match.Value).ToHashSet();
}
