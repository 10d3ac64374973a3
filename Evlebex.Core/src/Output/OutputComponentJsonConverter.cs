/*
 * Converts OutputComponent values to and from JSON objects tagged by a string "type" property.
 * Read buffers the value into a JsonDocument, checks for an object with a string type, then
 * switches on that tag, reading extra fields only for text, key and delay. Write matches the
 * component's runtime type and emits the same tags and fields, so a written component reads back
 * as an equal kind. Unknown or malformed input throws JsonException in both directions.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Evlebex.Core.Output;

/// <summary>
/// The JSON coding of <see cref="OutputComponent" /> and its type names: barcode, text, key,
/// delay, quantity, symbology, deviceName, listName, date, and time.
/// </summary>
public sealed class OutputComponentJsonConverter: JsonConverter<OutputComponent>
{
    public override OutputComponent Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options
    )
    {
        // ParseValue consumes the whole value, so the reader ends past this component even on
        // paths that only look at "type".
        using var document = JsonDocument.ParseValue(ref reader);
        var root = document.RootElement;
        // The kind check must come first, because TryGetProperty on a non-object element throws
        // InvalidOperationException rather than JsonException.
        if (root.ValueKind != JsonValueKind.Object
            || !root.TryGetProperty("type", out var typeElement)
            || typeElement.ValueKind != JsonValueKind.String)
        {
            throw new JsonException("An output component needs a string \"type\".");
        }

        var type = typeElement.GetString()!;
        switch (type)
        {
            case "barcode":
                return OutputComponent.Barcode;
            case "text":
                return OutputComponent.Text(RequiredString(root, "text"));
            case "key":
                // FromRawValue compares ordinally against lowercase-first enum names, so "enter"
                // matches while "Enter" gives null and reaches the throw.
                if (OutputKeys.FromRawValue(RequiredString(root, "key")) is { } key)
                {
                    return OutputComponent.Key(key);
                }

                throw new JsonException("Unknown output key.");
            case "delay":
                if (root.TryGetProperty("milliseconds", out var delay)
                    && delay.ValueKind == JsonValueKind.Number
                    && delay.TryGetInt64(out var raw))
                {
                    // TryGetInt64 rejects fractions and anything outside a long, and the clamp
                    // saturates instead of wrapping in the cast: 5000000000 becomes 2147483647,
                    // and negative values within int range pass through unchanged.
                    var clamped = (int)Math.Clamp(raw, int.MinValue, int.MaxValue);
                    return OutputComponent.Delay(clamped);
                }

                throw new JsonException("A delay needs integer \"milliseconds\".");
            case "quantity":
                return OutputComponent.Quantity;
            case "symbology":
                return OutputComponent.SymbologyName;
            case "deviceName":
                return OutputComponent.DeviceName;
            case "listName":
                return OutputComponent.ListName;
            case "date":
                return OutputComponent.Date;
            case "time":
                return OutputComponent.Time;
            default:
                // Tags are matched case-sensitively, so "Barcode" lands here.
                throw new JsonException("Unknown output component " + type);
        }
    }

    public override void Write(
        Utf8JsonWriter writer,
        OutputComponent value,
        JsonSerializerOptions options
    )
    {
        writer.WriteStartObject();
        // These tags and field names must mirror the cases in Read, or a written component no
        // longer reads back.
        switch (value)
        {
            case BarcodeComponent:
                writer.WriteString("type", "barcode");
                break;
            case TextComponent text:
                writer.WriteString("type", "text");
                writer.WriteString("text", text.Value);
                break;
            case KeyComponent key:
                writer.WriteString("type", "key");
                // RawValue yields the lowercase-first name that FromRawValue inverts in Read.
                writer.WriteString("key", key.Value.RawValue());
                break;
            case DelayComponent delay:
                writer.WriteString("type", "delay");
                writer.WriteNumber("milliseconds", delay.Milliseconds);
                break;
            case QuantityComponent:
                writer.WriteString("type", "quantity");
                break;
            case SymbologyComponent:
                writer.WriteString("type", "symbology");
                break;
            case DeviceNameComponent:
                writer.WriteString("type", "deviceName");
                break;
            case ListNameComponent:
                writer.WriteString("type", "listName");
                break;
            case DateComponent:
                writer.WriteString("type", "date");
                break;
            case TimeComponent:
                writer.WriteString("type", "time");
                break;
            default:
                // WriteStartObject has already run, so this throw leaves an unclosed object in the
                // writer.
                throw new JsonException("Unknown output component.");
        }

        writer.WriteEndObject();
    }

    private static string RequiredString(JsonElement root, string name)
    {
        // A property that is present but has another kind, including JSON null, throws just as a
        // missing one does.
        if (root.TryGetProperty(name, out var element) && element.ValueKind == JsonValueKind.String)
        {
            return element.GetString()!;
        }

        throw new JsonException("The component needs a string \"" + name + "\".");
    }
}
