using System.Buffers;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Evlebex.Protocol.Wire;

/// <summary>
/// Converts wire messages to and from UTF-8 JSON.
///
/// Standard JSON is deliberate: a human can read a dump of the traffic and debug a session by hand.
/// Keys are written in ordinal order, and the reader ignores keys it does not know, so a newer device
/// on an older version still produces something this library can read.
///
/// Two matters of policy sit in the codec rather than in the callers, because every caller would
/// otherwise have to know them:
///
/// - Unpaired surrogates are replaced with U+FFFD before they are written. A lone surrogate cannot be
///   represented in UTF-8, which is the difference between one bad scan and a dead link.
/// - Unknown message types decode to a placeholder instead of throwing. Dropping a connection over a
///   type this build has never heard of is not progress.
/// </summary>
public static class WireCodec
{
    /// <summary>
    /// Substituted for each unpaired surrogate by Repair, so the text stays the same length and
    /// every valid pair keeps its position.
    /// </summary>
    private const char ReplacementCharacter = '\uFFFD';
    /// <summary>
    /// The double nearest long.MaxValue rounds up to 2^63, so a guard written against long.MaxValue
    /// would let 2^63 through and the cast would no longer yield the intended value; comparing with
    /// "&lt; 2^63" keeps every accepted value inside the range of long.
    /// </summary>
    private const double Int64Limit = 9223372036854775808.0; // 2^63; both bounds above it are exact in double

    /// <summary>
    /// Trailing commas are tolerated, but comments are refused. The depth limit caps how far a
    /// nested payload is walked before the parse throws.
    /// </summary>
    private static readonly JsonDocumentOptions ReadOptions = new()
    {
        CommentHandling = JsonCommentHandling.Disallow,
        AllowTrailingCommas = true,
        MaxDepth = 64,
    };

    private static readonly JsonWriterOptions WriteOptions = new()
    {
        Indented = false,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    /// <summary>Encodes any message except <see cref="UnknownMessage"/>, which is never sent.</summary>
    public static byte[] Encode(WireMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        // Every message is written as a single flat object carrying a "t" discriminator, and the
        // other keys are written in ordinal order.
        return Write(writer => WriteMessage(writer, message));
    }

    /// <summary>Encodes a device's handshake request.</summary>
    public static byte[] Encode(HandshakeRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);
        return Write(writer =>
        {
            // Keys are in ordinal order, as the class summary states. The mode goes through
            // WireNames, so it is never cleaned as free text.
            writer.WriteStartObject();
            writer.WriteString("appVersion", Clean(request.AppVersion));
            writer.WriteString("deviceName", Clean(request.DeviceName));
            writer.WriteNumber("minProtocolVersion", request.MinProtocolVersion);
            writer.WriteString("mode", WireNames.Of(request.Mode));
            writer.WriteString("platform", Clean(request.Platform));
            writer.WriteNumber("protocolVersion", request.ProtocolVersion);
            writer.WriteEndObject();
        });
    }

    /// <summary>Encodes the computer's handshake reply.</summary>
    public static byte[] Encode(HandshakeResponse response)
    {
        ArgumentNullException.ThrowIfNull(response);
        return Write(writer =>
        {
            // Same key ordering as the request. Free text is passed through Clean, while the two
            // version numbers are written unchanged.
            writer.WriteStartObject();
            writer.WriteString("appVersion", Clean(response.AppVersion));
            writer.WriteString("computerId", Clean(response.ComputerId));
            writer.WriteString("computerName", Clean(response.ComputerName));
            writer.WriteNumber("minProtocolVersion", response.MinProtocolVersion);
            writer.WriteNumber("protocolVersion", response.ProtocolVersion);
            writer.WriteEndObject();
        });
    }

    /// <summary>
    /// Decodes any message, returning <see cref="UnknownMessage"/> for types this version of the
    /// library does not have — those are the device's problem, and the link should survive them.
    /// </summary>
    public static WireMessage Decode(ReadOnlyMemory<byte> json) => Read(json, ReadMessage);

    /// <summary>
    /// Decodes the first message a device sends. Strict, unlike <see cref="Decode"/>: before the
    /// handshake there is nothing to be lenient about — an unknown mode here means the two sides do
    /// not speak the same protocol at all, and silently accepting it has no upside.
    /// </summary>
    public static HandshakeRequest DecodeHandshakeRequest(ReadOnlyMemory<byte> json) => Read(json, root =>
    {
        RequireObjectKind(root);
        return new HandshakeRequest(
            Mode: WireNames.TryParse(RequireString(root, "mode"), out ConnectMode mode) ? mode : throw Invalid("mode"),
            DeviceName: RequireString(root, "deviceName"),
            AppVersion: RequireString(root, "appVersion"),
            Platform: RequireString(root, "platform"),
            ProtocolVersion: RequireInt64(root, "protocolVersion"),
            MinProtocolVersion: RequireInt64(root, "minProtocolVersion"));
    });

    /// <summary>Decodes the computer's handshake reply.</summary>
    public static HandshakeResponse DecodeHandshakeResponse(ReadOnlyMemory<byte> json) => Read(json, root =>
    {
        RequireObjectKind(root);
        return new HandshakeResponse(
            ComputerName: RequireString(root, "computerName"),
            ComputerId: RequireString(root, "computerId"),
            AppVersion: RequireString(root, "appVersion"),
            ProtocolVersion: RequireInt64(root, "protocolVersion"),
            MinProtocolVersion: RequireInt64(root, "minProtocolVersion"));
    });

    /// <summary>
    /// Serializes a message with a writer over a growable buffer.
    /// </summary>
    private static byte[] Write(Action<Utf8JsonWriter> body)
    {
        // 256 bytes is only an initial capacity, and the buffer grows for longer messages.
        var output = new ArrayBufferWriter<byte>(256);
        // Disposing the writer flushes it, so the buffer has to be read only after the using block
        // has closed.
        using (var writer = new Utf8JsonWriter(output, WriteOptions))
        {
            body(writer);
        }

        // The bytes are copied out, so the caller gets an array that the writer will not touch
        // again.
        return output.WrittenSpan.ToArray();
    }

    private static void WriteMessage(Utf8JsonWriter writer, WireMessage message)
    {
        // Handled before the object is opened, so nothing has been written when the exception is
        // thrown.
        if (message is UnknownMessage)
        {
            throw new WireFormatException("Unknown messages are never sent.");
        }

        writer.WriteStartObject();
        switch (message)
        {
            case HelloMessage m:
                writer.WriteString("appVersion", Clean(m.AppVersion));
                writer.WriteString("deviceName", Clean(m.DeviceName));
                writer.WriteString("platform", Clean(m.Platform));
                // "t" sorts after every other key used in these messages, so writing it last keeps
                // the whole object in ordinal order.
                writer.WriteString("t", "hello");
                break;

            case AwaitingApprovalMessage:
                writer.WriteString("t", "awaitingApproval");
                break;

            case WelcomeMessage m:
                writer.WriteString("computerName", Clean(m.ComputerName));
                writer.WritePropertyName("state");
                WriteState(writer, m.State);
                writer.WriteString("t", "welcome");
                break;

            case ScanMessage m:
                writer.WritePropertyName("item");
                WriteScanItem(writer, m.Item);
                writer.WriteString("t", "scan");
                break;

            case AckMessage m:
                // An absent detail or reason is left out of the object rather than written as
                // null. The reader treats a missing key and a null value the same way.
                if (m.Detail is not null)
                {
                    writer.WriteString("detail", Clean(m.Detail));
                }
                // Ids are written in upper case. RequireId accepts either case when it reads them
                // back.
                writer.WriteString("id", FormatId(m.Id));
                if (m.Reason is AckReason reason)
                {
                    writer.WriteString("reason", WireNames.Of(reason));
                }
                writer.WriteString("result", WireNames.Of(m.Result));
                writer.WriteString("t", "ack");
                break;

            case StateMessage m:
                writer.WritePropertyName("state");
                WriteState(writer, m.State);
                writer.WriteString("t", "state");
                break;

            case PingMessage m:
                writer.WriteNumber("sentAt", m.SentAt);
                writer.WriteString("t", "ping");
                break;

            case PongMessage m:
                writer.WriteNumber("sentAt", m.SentAt);
                writer.WriteString("t", "pong");
                break;

            case ByeMessage m:
                writer.WriteString("reason", WireNames.Of(m.Reason));
                writer.WriteString("t", "bye");
                break;

            default:
                throw new WireFormatException("Unsupported message type.");
        }
        writer.WriteEndObject();
    }

    // The booleans are written unconditionally, even when they are false, so that what the computer
    // believes is active is always stated plainly rather than left to be inferred.
    private static void WriteState(Utf8JsonWriter writer, ComputerState state)
    {
        writer.WriteStartObject();
        writer.WriteBoolean("deviceEnabled", state.DeviceEnabled);
        // Optional fields are left out when they are null, so a reader can distinguish "not
        // stated" from false.
        if (state.Issue is AckReason issue)
        {
            writer.WriteString("issue", WireNames.Of(issue));
        }
        writer.WriteString("mode", WireNames.Of(state.Mode));
        if (state.TemplateHasQuantity is bool templateHasQuantity)
        {
            writer.WriteBoolean("templateHasQuantity", templateHasQuantity);
        }
        writer.WriteBoolean("typingEnabled", state.TypingEnabled);
        writer.WriteEndObject();
    }

    private static void WriteScanItem(Utf8JsonWriter writer, ScanItem item)
    {
        writer.WriteStartObject();
        writer.WriteString("code", Clean(item.Code));
        writer.WriteString("id", FormatId(item.Id));
        writer.WriteBoolean("isBatch", item.IsBatch);
        if (item.ListName is not null)
        {
            writer.WriteString("listName", Clean(item.ListName));
        }
        writer.WriteNumber("quantity", item.Quantity);
        writer.WriteNumber("scannedAt", item.ScannedAtUnixMilliseconds);
        writer.WriteNumber("seq", item.Seq);
        writer.WriteString("symbology", Clean(item.Symbology));
        writer.WriteEndObject();
    }

    // "D" is the canonical hyphenated lowercase hex form; the wire form is its upper-cased copy.
    private static string FormatId(Guid id) => id.ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant();

    // --------------------------------------------------------------------------------------------

    /// <summary>
    /// Returns the text with every unpaired surrogate replaced by U+FFFD.
    ///
    /// Nearly every caller hands this a string that is already well-formed .NET UTF-16, so the common
    /// case walks the text once and returns it unchanged; the replacement pass only runs when a scan
    /// actually contains something damaged.
    /// </summary>
    private static string Clean(string text)
    {
        // This is a read-only scan: it either finds the first defect and hands the whole string to
        // Repair, or returns the original instance untouched.
        for (var i = 0; i < text.Length; i++)
        {
            var c = text[i];
            if (char.IsHighSurrogate(c))
            {
                if (i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
                {
                    i++; // a valid pair; step over its trail
                    continue;
                }
                return Repair(text); // a high surrogate without its trail
            }

            // A low surrogate reaching here has no lead before it; anything else is an ordinary char.
            if (char.IsSurrogate(c))
            {
                return Repair(text);
            }
        }
        return text;
    }

    private static string Repair(string text)
    {
        var chars = new char[text.Length];
        for (var i = 0; i < text.Length; i++)
        {
            var c = text[i];
            if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
            {
                chars[i] = c;
                chars[i + 1] = text[i + 1];
                i++;
            }
            else
            {
                chars[i] = char.IsSurrogate(c) ? ReplacementCharacter : c;
            }
        }
        return new string(chars);
    }

    /// <summary>
    /// Parses <paramref name="json"/> and runs <paramref name="read"/> over the root element.
    ///
    /// Malformed JSON and the framework exceptions a bad payload can raise while it is read surface
    /// as <see cref="WireFormatException"/>, so a caller has exactly one failure to handle.
    /// </summary>
    private static T Read<T>(ReadOnlyMemory<byte> json, Func<JsonElement, T> read)
    {
        try
        {
            // The document is disposed once read returns, so no JsonElement may escape the
            // callback. Strings are copied out by GetString before that happens.
            using var document = JsonDocument.Parse(json, ReadOptions);
            return read(document.RootElement);
        }
        catch (Exception exception) when (
            exception is JsonException
            || exception is InvalidOperationException
            || exception is ArgumentException
            || exception is FormatException)
        {
            throw new WireFormatException("The payload is not a valid protocol message.", exception);
        }
    }

    private static WireMessage ReadMessage(JsonElement root)
    {
        // A missing or non-string "t" is refused, but a string that matches none of the cases
        // becomes UnknownMessage.
        RequireObjectKind(root);
        var type = RequireString(root, "t");
        switch (type)
        {
            case "hello":
                return new HelloMessage(
                    DeviceName: RequireString(root, "deviceName"),
                    AppVersion: RequireString(root, "appVersion"),
                    Platform: RequireString(root, "platform"));

            case "awaitingApproval":
                return new AwaitingApprovalMessage();

            case "welcome":
                return new WelcomeMessage(
                    ComputerName: RequireString(root, "computerName"),
                    State: ReadState(RequireObject(root, "state")));

            case "scan":
                return new ScanMessage(ReadScanItem(RequireObject(root, "item")));

            case "ack":
                return ReadAck(root);

            case "state":
                return new StateMessage(ReadState(RequireObject(root, "state")));

            case "ping":
                return new PingMessage(RequireInt64(root, "sentAt"));

            case "pong":
                return new PongMessage(RequireInt64(root, "sentAt"));

            case "bye":
                // An unrecognised reason on a closing message is just as ignorable as an unknown type.
                return new ByeMessage(WireNames.TryParse(OptionalString(root, "reason"), out ByeReason reason) ? reason : ByeReason.Shutdown);

            default:
                return new UnknownMessage(type);
        }
    }

    private static AckMessage ReadAck(JsonElement root)
    {
        // The id and result are mandatory. An unrecognised reason is dropped to null instead of
        // failing the ack.
        var id = RequireId(root, "id");
        if (!WireNames.TryParse(RequireString(root, "result"), out AckResult result))
        {
            throw Invalid("result");
        }

        return new AckMessage(
            Id: id,
            Result: result,
            Reason: WireNames.TryParse(OptionalString(root, "reason"), out AckReason reason) ? reason : null,
            Detail: OptionalString(root, "detail"));
    }

    /// <summary>
    /// The fields are read in the order the constructor expects, not in the order they appear on
    /// the wire.
    /// </summary>
    private static ComputerState ReadState(JsonElement state)
    {
        // Both flags are required: a message that omits one cannot be acted on safely.
        var typingEnabled = RequireBool(state, "typingEnabled");
        if (!WireNames.TryParse(RequireString(state, "mode"), out OutputMode mode))
        {
            throw Invalid("mode");
        }
        var deviceEnabled = RequireBool(state, "deviceEnabled");
        var templateHasQuantity = OptionalBool(state, "templateHasQuantity");
        // An unrecognised issue name is treated as no issue, matching the leniency shown to the
        // ack reason.
        var issue = WireNames.TryParse(OptionalString(state, "issue"), out AckReason reason) ? reason : (AckReason?)null;
        return new ComputerState(typingEnabled, mode, deviceEnabled, templateHasQuantity, issue);
    }

    private static ScanItem ReadScanItem(JsonElement item) => new(
        Id: RequireId(item, "id"),
        Seq: RequireInt64(item, "seq"),
        Code: RequireString(item, "code"),
        Symbology: RequireString(item, "symbology"),
        ScannedAtUnixMilliseconds: RequireMilliseconds(item, "scannedAt"),
        Quantity: OptionalInt64(item, "quantity") ?? 1,
        ListName: OptionalString(item, "listName"),
        IsBatch: OptionalBool(item, "isBatch") ?? false);

    // --------------------------------------------------------------------------------------------

    private static void RequireObjectKind(JsonElement element)
    {
        if (element.ValueKind != JsonValueKind.Object)
        {
            throw new WireFormatException("The payload is not a JSON object.");
        }
    }

    private static JsonElement RequireObject(JsonElement parent, string name)
    {
        if (!parent.TryGetProperty(name, out var value) || value.ValueKind != JsonValueKind.Object)
        {
            throw Invalid(name);
        }
        return value;
    }

    private static string RequireString(JsonElement parent, string name)
    {
        if (!parent.TryGetProperty(name, out var value) || value.ValueKind != JsonValueKind.String)
        {
            throw Invalid(name);
        }
        // GetString returns null only for a JSON null, and that case has already been excluded, so
        // this is a guard against that.
        return value.GetString() ?? throw Invalid(name);
    }

    private static string? OptionalString(JsonElement parent, string name)
    {
        if (!parent.TryGetProperty(name, out var value) || value.ValueKind == JsonValueKind.Null)
        {
            return null;
        }
        return value.ValueKind == JsonValueKind.String ? value.GetString() : throw Invalid(name);
    }

    private static bool RequireBool(JsonElement parent, string name) =>
        OptionalBool(parent, name) ?? throw Invalid(name);

    private static bool? OptionalBool(JsonElement parent, string name)
    {
        if (!parent.TryGetProperty(name, out var value) || value.ValueKind == JsonValueKind.Null)
        {
            return null;
        }
        return value.ValueKind switch
        {
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            _ => throw Invalid(name),
        };
    }

    /// <summary>A whole number, or a float that is one: 3, -3, 3.0 and 1e2 are readable, 3.5 is rejected.</summary>
    private static long RequireInt64(JsonElement parent, string name) =>
        OptionalInt64(parent, name) ?? throw Invalid(name);

    private static long? OptionalInt64(JsonElement parent, string name)
    {
        if (!parent.TryGetProperty(name, out var value) || value.ValueKind == JsonValueKind.Null)
        {
            return null;
        }

        if (value.ValueKind == JsonValueKind.Number)
        {
            // Integer literals take this path. "5" returns 5, while "5.0" fails TryGetInt64 and
            // falls through to the float check below.
            if (value.TryGetInt64(out var whole))
            {
                return whole;
            }
            // "100.0" and "1e2" are float literals and are accepted here; an integer literal such as
            // "9223372036854775808" that overflows Int64 is not. The range guard matters: converting
            // an out-of-range double to long does not fail, so the value would be silently wrong.
            if (IsFloatLiteral(value) && value.TryGetDouble(out var number)
                && double.IsFinite(number) && Math.Floor(number) == number
                && number >= long.MinValue && number < Int64Limit)
            {
                return (long)number;
            }
        }
        throw Invalid(name);
    }

    /// <summary>
    /// An instant on the wire is whole milliseconds since the Unix epoch, as a plain integer like any
    /// other. A fraction is rounded rather than refused and a value out of range is clamped, so a
    /// payload that parses never fails to build a scan on that account.
    /// </summary>
    private static long RequireMilliseconds(JsonElement parent, string name)
    {
        // Unlike OptionalInt64, a null here is refused, because the instant is required.
        if (!parent.TryGetProperty(name, out var value) || value.ValueKind != JsonValueKind.Number)
        {
            throw Invalid(name);
        }

        if (value.TryGetInt64(out var whole))
        {
            return whole;
        }
        if (value.TryGetDouble(out var number) && double.IsFinite(number))
        {
            // For example, 1.5e3 becomes 1500, 2.5 rounds to 3, and 1e30 clamps to long.MaxValue.
            return number >= Int64Limit
                ? long.MaxValue
                : number <= long.MinValue
                    ? long.MinValue
                    : (long)Math.Round(number, MidpointRounding.AwayFromZero);
        }
        throw Invalid(name);
    }

    private static bool IsFloatLiteral(JsonElement number) =>
        number.GetRawText().AsSpan().IndexOfAny('.', 'e', 'E') >= 0;

    private static Guid RequireId(JsonElement parent, string name)
    {
        var text = RequireString(parent, name);
        // Only the 36-character hyphenated form is accepted; a looser parse would also take braces,
        // parentheses or the bare 32-digit form.
        return text.Length == 36
            && text.All(c => c is (>= '0' and <= '9') or (>= 'A' and <= 'F') or (>= 'a' and <= 'f') or '-')
            && Guid.TryParseExact(text, "D", out var id)
            ? id
            : throw Invalid(name);
    }

    /// <summary>
    /// One exception type whichever level of the payload was wrong.
    /// </summary>
    private static WireFormatException Invalid(string key) =>
        new($"The value of '{key}' is missing or invalid.");
}
