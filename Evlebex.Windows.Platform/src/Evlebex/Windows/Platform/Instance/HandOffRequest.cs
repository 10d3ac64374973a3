/*
 * Turns launch arguments into a hand-off request and moves it between processes as one UTF-8 JSON
 * line with camel-cased kind and link fields. Encode ends the line with the newline that the
 * receiver splits on. Decode accepts only the two known kinds with their link rules, and returns
 * null for anything else, including malformed JSON.
 */
using System.Text;
using System.Text.Json;

namespace Evlebex.Windows.Platform.Instance;

/// <summary>One already-validated request from a second process for the running primary process.</summary>
public sealed record HandOffRequest(HandOffKind Kind, string? PairingLink = null) {
    public const int MaxLinkLength = 2048;
    internal const int MaxMessageBytes = 8 * 1024;

    private const string PairLinkPrefix = "evlebex://pair";
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);

    /// <summary>Classifies executable arguments without accepting arbitrary paths as protocol URLs.</summary>
    /// <returns>A pairing request for a full link, or activation for every ordinary launch argument.</returns>
    public static HandOffRequest FromArguments(IEnumerable<string> arguments) {
        ArgumentNullException.ThrowIfNull(arguments);
        // Only the first argument that passes IsPairingLink counts; any other argument, or none at
        // all, yields Activate.
        var link = arguments.FirstOrDefault(IsPairingLink);
        return link is null
            ? new HandOffRequest(HandOffKind.Activate)
            : new HandOffRequest(HandOffKind.OpenPairing, link);
    }

    /// <summary>
    /// Replaces the record's generated member printer, so ToString shows a link only by its length,
    /// e.g. "Kind = OpenPairing, PairingLink = (21 characters)".
    /// </summary>
    private bool PrintMembers(StringBuilder builder) {
        builder.Append("Kind = ").Append(Kind);
        if (PairingLink is not null) {
            builder.Append(", PairingLink = (").Append(PairingLink.Length).Append(" characters)");
        }
        return true;
    }

    internal byte[] Encode() {
        var message = new Message {
            Kind = Kind == HandOffKind.OpenPairing ? "openPairing" : "activate",
            Link = PairingLink
        };
        return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(message, Json) + "\n");
    }

    internal static HandOffRequest? Decode(ReadOnlySpan<byte> line) {
        try {
            var message = JsonSerializer.Deserialize<Message>(line, Json);
            // An activate message that carries a link, or a link longer than MaxLinkLength, is
            // rejected rather than trimmed.
            return message?.Kind switch {
                "activate" when message.Link is null => new HandOffRequest(HandOffKind.Activate),
                "openPairing" when message.Link is null or { Length: <= MaxLinkLength } =>
                    new HandOffRequest(HandOffKind.OpenPairing, message.Link),
                _ => null
            };
        } catch (JsonException) {
            return null;
        }
    }

    private static bool IsPairingLink(string argument) {
        return argument.Length <= MaxLinkLength && argument.StartsWith(PairLinkPrefix, StringComparison.OrdinalIgnoreCase)
            && (argument.Length == PairLinkPrefix.Length || argument[PairLinkPrefix.Length] is '?' or '#' or '/');
    }

    private sealed class Message {
        public string? Kind { get; set; }
        public string? Link { get; set; }
    }
}
