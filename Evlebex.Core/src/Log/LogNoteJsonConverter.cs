using System.Text.Json;
using System.Text.Json.Serialization;
using Evlebex.Core.Collections;
using Evlebex.Core.Pipeline;

namespace Evlebex.Core.Log;

/// <summary>
/// The state.json form of a <see cref="LogNote"/>: <c>{"kind":"Interrupted","after":3}</c>.
/// </summary>
public sealed class LogNoteJsonConverter : JsonConverter<LogNote>
{
    /// <inheritdoc />
    public override LogNote Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // ParseValue consumes the whole value, so the reader ends past it as a converter must.
        using var document = JsonDocument.ParseValue(ref reader);
        var root = document.RootElement;
        if (root.ValueKind == JsonValueKind.Object
            && root.TryGetProperty("kind", out var kind) && kind.ValueKind == JsonValueKind.String
            && EnumWire<LogNoteKind>.TryParse(kind.GetString()!, out var value))
        {
            // A missing "after", a non-number, or one outside the int range reads as 0 instead of
            // failing.
            var after = root.TryGetProperty("after", out var count) && count.ValueKind == JsonValueKind.Number && count.TryGetInt32(out var n) ? n : 0;
            return new LogNote(value, after);
        }

        // Reached when the value is not an object, or "kind" is absent, not a string, or not a
        // known kind name.
        throw new JsonException("Invalid log note.");
    }

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, LogNote value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        writer.WriteString("kind", EnumWire<LogNoteKind>.Name(value.Kind));
        writer.WriteNumber("after", value.After);
        writer.WriteEndObject();
    }
}
