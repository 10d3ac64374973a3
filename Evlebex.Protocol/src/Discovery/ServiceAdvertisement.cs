using System.Security.Cryptography;
using System.Text;
using Evlebex.Protocol.Addressing;

namespace Evlebex.Protocol.Discovery;

/// <summary>The shared convention for finding a PC. The announcement is metadata, never trust:
/// the phone connects and proves possession of the pairing's code, whatever way it found the
/// name.</summary>
public static class ServiceAdvertisement
{
    public const string VersionKey = "v";
    public const string IdKey = "id";
    public const string VersionValue = "1";

    /// <summary>A fresh instance name: the prefix that says <em>this is a evlebex PC</em>,
    /// followed by four random lower-case hex characters - 65536 combinations - so two PCs on one
    /// network are unlikely to get the same name.</summary>
    public static string NewInstanceName() => "Evlebex-" + Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(2));

    /// <summary>Whether <paramref name="name" /> is one a evlebex PC minted - so a phone can show
    /// "Evlebex-a4c0" for what it is, a computer to connect to, without ever guessing from an
    /// arbitrary name on the network.</summary>
    public static bool IsInstanceName(string name) =>
        name.Length == "Evlebex-".Length + 4 &&
        name.StartsWith("Evlebex-", StringComparison.Ordinal) &&
        name.Substring("Evlebex-".Length).All(c => c is >= '0' and <= '9' or >= 'a' and <= 'f');

    /// <summary>The instance name a user chose, cut down to at most 63 UTF-8 bytes (RFC 6763) -
    /// and cut at grapheme boundaries, so no flag, accented letter or emoji is split.</summary>
    public static string InstanceName(string name)
    {
        ArgumentNullException.ThrowIfNull(name);
        var result = new StringBuilder();
        var used = 0;
        foreach (var (start, length) in Graphemes.Clusters(name))
        {
            var grapheme = name.Substring(start, length);
            var bytes = Encoding.UTF8.GetByteCount(grapheme);
            // Stopping at the first grapheme that would pass 63 bytes keeps the name a prefix of
            // the original, never skipping a long grapheme to fit a later short one.
            if (used + bytes > ProtocolInfo.MaxInstanceNameBytes) break;
            result.Append(grapheme);
            used += bytes;
        }
        return result.ToString();
    }

    /// <summary>The TXT records of the service: <c>v</c> is the discovery version, and <c>id</c>
    /// names the computer (phones remember pairings by it), so a RENAMED instance stays
    /// recognisable.</summary>
    public static IReadOnlyList<KeyValuePair<string, string>> TxtEntries(string computerId)
    {
        // A malformed id throws here, so an advertisement is never built with an id that
        // IsComputerId would reject.
        if (!IsComputerId(computerId)) throw new ArgumentException("A computer id is 16 lower-case hexadecimal characters.", nameof(computerId));
        return [
            new KeyValuePair<string, string>(VersionKey, VersionValue),
            new KeyValuePair<string, string>(IdKey, computerId),
        ];
    }

    /// <summary>computerId is 16 lower-case hexadecimal characters - a protocol fact, checked here
    /// once rather than by every platform that parses an advertisement.</summary>
    public static bool IsComputerId(string? computerId)
    {
        return computerId?.Length == 16 && computerId.All(c => c is >= '0' and <= '9' or >= 'a' and <= 'f');
    }

    // --- the TXT record encoding (RFC 6763 section 6) ------------------------------------------

    /// <summary>Encodes the entries as <c>key=value</c> records, each preceded by its length in
    /// bytes; an entry longer than 255 bytes is rejected.</summary>
    public static byte[] EncodeTxt(IEnumerable<KeyValuePair<string, string>> entries)
    {
        ArgumentNullException.ThrowIfNull(entries);
        var bytes = new List<byte>();
        foreach (var (key, value) in entries)
        {
            var record = Encoding.UTF8.GetBytes(FormattableString.Invariant($"{key}={value}"));
            // The length prefix is one byte, so a record over 255 bytes cannot be encoded.
            if (record.Length > 255) throw new ArgumentException("A TXT entry is at most 255 bytes.", nameof(entries));
            bytes.Add((byte)record.Length);
            bytes.AddRange(record);
        }
        return [.. bytes];
    }

    /// <summary>Keys are matched case-insensitively (Bonjour is); the first record of a key wins.</summary>
    public static IReadOnlyDictionary<string, string>? DecodeTxt(ReadOnlySpan<byte> data)
    {
        var entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var index = 0;
        while (index < data.Length)
        {
            var length = data[index++];
            // A length byte running past the data makes the whole record set unreadable, so null
            // is returned rather than a partial dictionary.
            if (index + length > data.Length) return null; // truncated record
            var record = Encoding.UTF8.GetString(data.Slice(index, length));
            index += length;
            // A zero-length record is skipped; the spec allows a lone zero byte as an empty TXT.
            if (length == 0) continue;
            var separator = record.IndexOf('=', StringComparison.Ordinal);
            // A record with no '=' is a key present with an empty value; TryAdd keeps the first of
            // duplicate keys.
            entries.TryAdd(separator < 0 ? record : record[..separator], separator < 0 ? "" : record[(separator + 1)..]);
        }
        return entries;
    }
}
