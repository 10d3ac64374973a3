/*
 * Maps each member of an enum to a wire name and back, using its WireNameAttribute name when
 * present and its field name otherwise. The static constructor builds the pair table once per enum
 * type, and Name, TryParse, Parse and All all read from it.
 */
using System.Reflection;

namespace Evlebex.Core.Collections;

[AttributeUsage(AttributeTargets.Field)]
public sealed class WireNameAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}

/// <summary>Enum↔wire-name mapping, computed once per enum type.</summary>
public static class EnumWire<T>
    where T : struct, Enum
{
    private static readonly (T Value, string Name)[] Pairs;

    public static IReadOnlyList<T> All { get; }

    /// <summary>
    /// When two members share a value, the first pair's name wins. A value not declared in the
    /// enum, such as a combined flag, makes First throw.
    /// </summary>
    public static string Name(T value) => Pairs.First(pair => EqualityComparer<T>.Default.Equals(pair.Value, value)).Name;

    /// <summary>
    /// The comparison is ordinal and case-sensitive, and it checks only wire names. A member that
    /// carries an attribute is not found by its C# field name.
    /// </summary>
    public static bool TryParse(string name, out T value)
    {
        foreach (var (candidate, wire) in Pairs)
            if (string.Equals(wire, name, StringComparison.Ordinal))
            {
                value = candidate;
                return true;
            }

        value = default;
        return false;
    }

    public static T? Parse(string name) => TryParse(name, out var value) ? value : null;

    static EnumWire()
    {
        // On an enum, the public static fields are exactly its members.
        Pairs = typeof(T)
               .GetFields(BindingFlags.Public | BindingFlags.Static)
               .Select(field => ((T)field.GetValue(null)!,
                                 field.GetCustomAttribute<WireNameAttribute>()?.Name ?? field.Name))
               .ToArray();

        var declared = new List<T>();
        declared.AddRange(Pairs.Select(pair => pair.Value));
        All = new EquatableArray<T>([..declared]);
    }
}
