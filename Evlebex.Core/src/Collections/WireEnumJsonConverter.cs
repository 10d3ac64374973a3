using System.Text.Json;
using System.Text.Json.Serialization;

namespace Evlebex.Core.Collections;

/// <summary>
/// Writes an enum as its <see cref="EnumWire{T}"/> name and reads it back; an unknown name is a
/// <see cref="JsonException"/>.
/// </summary>
public sealed class WireEnumJsonConverter<T> : JsonConverter<T>
    where T : struct, Enum
{
    /// <inheritdoc />
    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        reader.TokenType == JsonTokenType.String && EnumWire<T>.TryParse(reader.GetString()!, out var value)
            ? value
            : throw new JsonException($"Unknown {typeof(T).Name} value.");

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) =>
        writer.WriteStringValue(EnumWire<T>.Name(value));
}
