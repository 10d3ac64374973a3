namespace Evlebex.Tests.Localization;

using System.Reflection;
using Evlebex.Localization;

/// <summary>Each shipped catalogue translates exactly the ids of <see cref="StringIds"/>.</summary>
public sealed class CatalogueTests
{
    /// <summary>The languages whose catalogue exists so far; the translations add theirs here.</summary>
    public static TheoryData<string> Shipped => new() { Languages.English };

    [Theory]
    [MemberData(nameof(Shipped))]
    public void CatalogueHoldsEveryIdOfStringIds(string language)
    {
        var table = StringTable.For(language);
        var ids = typeof(StringIds).GetNestedTypes()
            .SelectMany(type => type.GetFields(BindingFlags.Public | BindingFlags.Static))
            .Where(field => field.IsLiteral)
            .Select(field => (string)field.GetRawConstantValue()!)
            .Order(StringComparer.Ordinal);

        Assert.Equal(ids, table.Ids.Order(StringComparer.Ordinal));
    }
}
