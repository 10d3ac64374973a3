/*
 * Holds the settings for cleaning raw scan output, together with their JSON form. The converter
 * maps both enums to fixed names through small tables that RawValue and Read share, so the names
 * match in both directions. Read is lenient: a non-object, a missing property, a wrong kind or an
 * unknown name each falls back to the default of a fresh OutputOptions and never throws. Write
 * emits every field and omits groupSeparatorReplacement only when it is null.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Evlebex.Core.Output;

/// <summary>
/// How raw output is cleaned up before it becomes components.
/// </summary>
[JsonConverter(typeof(OutputOptionsJsonConverter))]
public sealed record OutputOptions
{
    /// <summary>
    /// Also the value Read falls back to when maxBarcodeLength is missing or is not an Int32.
    /// </summary>
    public const int DefaultMaxBarcodeLength = 512;

    /// <summary>What group separators are replaced with; <c>null</c> when unset.</summary>
    public string? GroupSeparatorReplacement { get; init; }
    public LineBreakHandling LineBreaks { get; init; } = LineBreakHandling.Space;
    public OutputCharacterSet CharacterSet { get; init; } = OutputCharacterSet.Unicode;
    public bool Uppercase { get; init; }
    public int MaxBarcodeLength { get; init; } = DefaultMaxBarcodeLength;
}

/// <summary>
/// The JSON coding of <see cref="OutputOptions" />: lineBreaks, characterSet, and the string
/// values. Anything unknown keeps its default.
/// </summary>
public sealed class OutputOptionsJsonConverter: JsonConverter<OutputOptions>
{
    /// <summary>
    /// Every enum member needs an entry, because RawValue uses First, which throws
    /// InvalidOperationException for an absent value and would break Write.
    /// </summary>
    private static readonly (LineBreakHandling Value, string Name)[] LineBreakNames =
    [
        (LineBreakHandling.Space, "space"),
        (LineBreakHandling.Tab, "tab"),
        (LineBreakHandling.Enter, "enter"),
        (LineBreakHandling.Remove, "remove"),
    ];

    private static readonly (OutputCharacterSet Value, string Name)[] CharacterSetNames =
    [
        (OutputCharacterSet.PrintableAscii, "printableASCII"),
        (OutputCharacterSet.Unicode, "unicode"),
    ];

    public static string RawValue(LineBreakHandling value) =>
        System.Linq.Enumerable.First(LineBreakNames, n => n.Value == value).Name;

    public static string RawValue(OutputCharacterSet value) =>
        System.Linq.Enumerable.First(CharacterSetNames, n => n.Value == value).Name;

    public override OutputOptions Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    )
    {
        // Parsing the whole value advances the reader past it even when the fallback is returned.
        using var document = JsonDocument.ParseValue(ref reader);
        var root = document.RootElement;
        // A fresh instance supplies the defaults (Space, Unicode, false, 512), so the fallbacks
        // follow any change to the property initializers.
        var fallback = new OutputOptions();
        if (root.ValueKind != JsonValueKind.Object)
        {
            // JSON null, an array or a scalar yields all defaults instead of an error.
            return fallback;
        }

        // groupSeparatorReplacement falls back to null. A maxBarcodeLength of 3000000000 fails
        // TryGetInt32 and becomes 512, while zero or negative lengths are kept as given.
        return new OutputOptions
        {
            GroupSeparatorReplacement = root.TryGetProperty("groupSeparatorReplacement", out var sub)
                && sub.ValueKind == JsonValueKind.String
                    ? sub.GetString()
                    : null,
            LineBreaks = Name(root, "lineBreaks", LineBreakNames, fallback.LineBreaks),
            CharacterSet = Name(root, "characterSet", CharacterSetNames, fallback.CharacterSet),
            Uppercase = root.TryGetProperty("uppercase", out var upper)
                && upper.ValueKind is JsonValueKind.True or JsonValueKind.False
                ? upper.GetBoolean()
                : fallback.Uppercase,
            MaxBarcodeLength = root.TryGetProperty("maxBarcodeLength", out var max)
                && max.ValueKind == JsonValueKind.Number
                && max.TryGetInt32(out var length)
                    ? length
                    : fallback.MaxBarcodeLength,
        };
    }

    public override void Write(
        Utf8JsonWriter writer,
        OutputOptions value,
        JsonSerializerOptions options
    )
    {
        writer.WriteStartObject();
        if (value.GroupSeparatorReplacement is { } sub)
        {
            writer.WriteString("groupSeparatorReplacement", sub);
        }

        writer.WriteString("lineBreaks", RawValue(value.LineBreaks));
        writer.WriteString("characterSet", RawValue(value.CharacterSet));
        // Uppercase and maxBarcodeLength are always written, even when they hold their defaults.
        writer.WriteBoolean("uppercase", value.Uppercase);
        writer.WriteNumber("maxBarcodeLength", value.MaxBarcodeLength);
        writer.WriteEndObject();
    }

    /// <summary>
    /// Scans the pairs in order with case-sensitive string equality and returns the first match, so
    /// "Tab" or an unknown name yields the fallback.
    /// </summary>
    private static T Name<T>(
        JsonElement root,
        string property,
        (T Value, string Name)[] names,
        T fallback
    )
    {
        if (root.TryGetProperty(property, out var element) && element.ValueKind == JsonValueKind.String)
        {
            // This is non-null here, because the kind was checked as String.
            var raw = element.GetString();
            foreach (var (value, name) in names)
            {
                if (name == raw)
                {
                    return value;
                }
            }
        }

        return fallback;
    }
}
