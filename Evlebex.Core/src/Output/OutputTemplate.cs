/*
 * Holds a template as an ordered, equatable array of components, along with four built in
 * templates listed as id-keyed presets and their JSON form. The JsonConverter attribute routes
 * ToJson and FromJson through OutputTemplateJsonConverter, which wraps the components in an object
 * under a components property. That converter hands each component to the serializer with the
 * caller's options. TemplateItem pairs a component with a Guid, and because record equality
 * includes Id, two items with equal components still differ when their Ids differ.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Evlebex.Core.Collections;

namespace Evlebex.Core.Output;

/// <summary>
/// An ordered list of components that describes what is typed for a scan.
/// </summary>
[JsonConverter(typeof(OutputTemplateJsonConverter))]
public sealed record OutputTemplate(EquatableArray<OutputComponent> Components)
{
    /// <summary>The built in <c>Barcode, Enter</c> template.</summary>
    public static OutputTemplate BarcodeEnter { get; } = new(EquatableArray.Create(new OutputComponent[]
    {
        OutputComponent.Barcode, OutputComponent.Key(OutputKey.Enter),
    }));

    /// <summary>The built in <c>Barcode, Tab</c> template.</summary>
    public static OutputTemplate BarcodeTab { get; } = new(EquatableArray.Create(new OutputComponent[]
    {
        OutputComponent.Barcode, OutputComponent.Key(OutputKey.Tab),
    }));

    /// <summary>The built in <c>Barcode</c> template.</summary>
    public static OutputTemplate BarcodeOnly { get; } =
        new(EquatableArray.Create(new OutputComponent[] { OutputComponent.Barcode }));

    /// <summary>The built in <c>Barcode, Tab, Quantity, Enter</c> template.</summary>
    public static OutputTemplate BarcodeTabQuantityEnter { get; } = new(EquatableArray.Create(
        new OutputComponent[]
        {
            OutputComponent.Barcode, OutputComponent.Key(OutputKey.Tab), OutputComponent.Quantity,
            OutputComponent.Key(OutputKey.Enter),
        }));

    /// <summary>
    /// Each id is the lowercase, hyphenated list of the components of its template, and the list
    /// keeps the order shown.
    /// </summary>
    public static IReadOnlyList<OutputTemplatePreset> Presets { get; } =
    [
        new("barcode-enter", BarcodeEnter),
        new("barcode-tab", BarcodeTab),
        new("barcode-only", BarcodeOnly),
        new("barcode-tab-quantity-enter", BarcodeTabQuantityEnter),
    ];

    /// <summary>
    /// True when any component equals OutputComponent.Quantity, which Render fills from
    /// context.Quantity.
    /// </summary>
    public bool ContainsQuantity => Components.Contains(OutputComponent.Quantity);

    public bool ContainsBarcode => Components.Contains(OutputComponent.Barcode);

    /// <summary>
    /// Through the JsonConverter attribute this writes an object with a components array, using
    /// default serializer options.
    /// </summary>
    public string ToJson() => JsonSerializer.Serialize(this);
    /// <summary>
    /// Throws JsonException when the JSON is the literal null, in addition to any error the
    /// converter raises.
    /// </summary>
    public static OutputTemplate FromJson(string json) =>
        JsonSerializer.Deserialize<OutputTemplate>(json) ??
        throw new JsonException("The template is null.");
}

public sealed record OutputTemplatePreset(string Id, OutputTemplate Template);

/// <summary>
/// Serialises a template as an object with a <c>components</c> array.
/// </summary>
public sealed class OutputTemplateJsonConverter : JsonConverter<OutputTemplate>
{
    public override OutputTemplate Read(ref Utf8JsonReader reader, Type typeToConvert,
        JsonSerializerOptions options)
    {
        // The whole value is parsed first so its shape can be checked before any component is
        // read; the property name must be exactly components, and other properties are ignored.
        using var document = JsonDocument.ParseValue(ref reader);
        if (document.RootElement.ValueKind != JsonValueKind.Object ||
            !document.RootElement.TryGetProperty("components", out var components) ||
            components.ValueKind != JsonValueKind.Array)
        {
            throw new JsonException("A template needs a \"components\" array.");
        }

        var parsed = new List<OutputComponent>();
        foreach (var element in components.EnumerateArray())
        {
            // Each element uses the caller's options, so any converter for OutputComponent
            // applies, and a null element rejects the whole template rather than being skipped.
            parsed.Add(element.Deserialize<OutputComponent>(options) ??
                       throw new JsonException("A component is null."));
        }

        // An empty array is accepted and yields a template with no components.
        return new OutputTemplate(new EquatableArray<OutputComponent>(parsed));
    }

    public override void Write(Utf8JsonWriter writer, OutputTemplate value, JsonSerializerOptions options)
    {
        // Writes the same object shape that Read requires, so written templates can be read back.
        writer.WriteStartObject();
        writer.WritePropertyName("components");
        writer.WriteStartArray();
        foreach (var c in value.Components)
        {
            JsonSerializer.Serialize(writer, c, options);
        }

        writer.WriteEndArray();
        writer.WriteEndObject();
    }
}

/// <summary>
/// One component of a template, with a stable identity.
/// </summary>
public sealed record TemplateItem(Guid Id, OutputComponent Component);
