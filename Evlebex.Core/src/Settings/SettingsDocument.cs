using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Evlebex.Core.Settings;

/// <summary>
/// The persisted <c>settings.json</c> content, kept as its top-level keys rather than decoded<br/>
/// into a struct, so every key reads alike and an unknown top-level key stays exactly as it was.<br/>
/// An empty array or string under a known key is stored and round-trips. Written values are<br/>
/// indented; the parsed file's indentation is not preserved. <see cref="ToUtf8"/> re-emits each<br/>
/// retained property through <see cref="JsonElement.WriteTo"/>, and keys are emitted in ordinal<br/>
/// order so repeated write cycles are byte-stable. Escapes a foreign writer chose re-emit in this<br/>
/// writer's form; the character value survives. Duplicate keys resolve last-value-wins at parse.
/// </summary>
public sealed class SettingsDocument
{
    /// <summary>
    /// Ordinal ordering keeps the key order the same across cultures, which makes ToUtf8
    /// byte-stable. Keys differing only in case stay as separate entries.
    /// </summary>
    private readonly SortedDictionary<string, JsonElement> _values =
        new(StringComparer.Ordinal);

    /// <summary>
    /// Byte-level parse, the macOS <c>Data</c> overload's analog: shared callers already hold<br/>
    /// bytes and need no round-trip through text.
    /// </summary>
    public static SettingsDocument Parse(ReadOnlyMemory<byte> utf8)
    {
        using var document = JsonDocument.Parse(utf8);
        return From(document);
    }

    /// <summary>
    /// Text-level parse; invalid JSON or a root that is not an object throws a<br/>
    /// <see cref="JsonException"/>.
    /// </summary>
    public static SettingsDocument Parse(string json)
    {
        using var document = JsonDocument.Parse(json);
        return From(document);
    }

    private static SettingsDocument From(JsonDocument document)
    {
        // A root that is an array, string or number is rejected here, after JsonDocument has
        // accepted the text as valid JSON.
        if (document.RootElement.ValueKind != JsonValueKind.Object)
            throw new JsonException("settings.json must hold a JSON object.");

        var result = new SettingsDocument();
        foreach (JsonProperty property in document.RootElement.EnumerateObject())
            result._values[property.Name] = property.Value.Clone();
        return result;
    }

    /// <summary>
    /// No keys at all (an empty object, not an absent file).
    /// </summary>
    public bool IsEmpty => _values.Count == 0;

    /// <summary>
    /// Every top-level key in ordinal order.
    /// </summary>
    public IReadOnlyCollection<string> Keys => _values.Keys;

    /// <summary>
    /// Bool only at a true-or-false token (<see cref="JsonValueKind.True"/> or<br/>
    /// <see cref="JsonValueKind.False"/>).
    /// </summary>
    public bool? GetBool(string key)
    {
        if (!_values.TryGetValue(key, out JsonElement value)) return null;
        return value.ValueKind is JsonValueKind.True or JsonValueKind.False ? value.GetBoolean() : null;
    }

    /// <summary>Int only at a number token that fits int - a non-integer token reads as absent.</summary>
    public int? GetInt(string key)
    {
        // TryGetInt32 fails for 3.5 and for 3000000000, so both read as absent rather than being
        // truncated or wrapped.
        return _values.TryGetValue(key, out JsonElement value)
            && value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out int result)
                ? result : null;
    }

    public string? GetString(string key)
    {
        return _values.TryGetValue(key, out JsonElement value)
            && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
    }

    /// <summary>
    /// A string array, required ALL-strings: a mixed array reads as absent wholesale.
    /// </summary>
    public IReadOnlyList<string>? GetStringList(string key)
    {
        if (!_values.TryGetValue(key, out JsonElement value)
            || value.ValueKind != JsonValueKind.Array)
        {
            return null;
        }

        var result = new List<string>();
        foreach (JsonElement element in value.EnumerateArray())
        {
            // One non-string element returns null for the whole list, so ["a", 1] never reads as
            // ["a"].
            if (element.ValueKind != JsonValueKind.String) return null;
            result.Add(element.GetString()!);
        }

        return result;
    }

    /// <summary>The raw JSON text of a key, no decode; null when the key is absent.</summary>
    public string? GetJson(string key) =>
        _values.TryGetValue(key, out JsonElement value) ? value.GetRawText() : null;

    public void Set(string key, bool value) => SetJson(key, value ? "true" : "false");
    public void Set(string key, int value) => SetJson(key, value.ToString(CultureInfo.InvariantCulture));
    public void Set(string key, string? value)
    {
        // A null string removes the key, so writing null for a setting makes the next read fall
        // back to its default.
        if (value is null)
        {
            _values.Remove(key);
            return;
        }

        // Serializing produces a quoted, escaped JSON string literal that SetJson can then parse
        // back.
        SetJson(key, JsonSerializer.Serialize(value));
    }

    public void Remove(string key) => _values.Remove(key);

    public void Set(string key, IEnumerable<string> value) =>
        SetJson(key, JsonSerializer.Serialize(value));

    /// <summary>
    /// Replaces (or inserts) a key with one JSON value, in any shape a foreign writer<br/>
    /// may have used.
    /// </summary>
    public void SetJson(string key, string json)
    {
        // Text that is not valid JSON throws here, and the existing value under the key stays
        // unchanged.
        using var document = JsonDocument.Parse(json);
        _values[key] = document.RootElement.Clone();
    }

    /// <summary>
    /// The final content: indented JSON in ordinal key order (Swift's <c>.sortedKeys</c> lane).<br/>
    /// Written through <c>WriteTo(utf8)</c> rather than round-tripping text: a bool stays<br/>
    /// <c>true</c> and a number keeps its written form.
    /// </summary>
    public byte[] ToUtf8()
    {
        using var stream = new MemoryStream();
        // The inner using flushes the writer before ToArray runs; if the array were read first it
        // could be missing the tail.
        using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
        {
            writer.WriteStartObject();
            foreach ((string name, JsonElement value) in _values)
            {
                writer.WritePropertyName(name);
                // WriteTo re-emits the stored token, so a number such as 1.50 keeps its written
                // form instead of being reformatted through double.
                value.WriteTo(writer);
            }

            writer.WriteEndObject();
        }

        return stream.ToArray();
    }
}
