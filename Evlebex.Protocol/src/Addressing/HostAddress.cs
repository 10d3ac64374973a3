namespace Evlebex.Protocol.Addressing;

using System;
using System.Buffers.Binary;
using System.Globalization;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// A host address as raw IP bytes, optionally with an IPv6 scope zone.
/// Equality and hashing take the zone into account, so the same link-local
/// address on two interfaces counts as two hosts.
/// </summary>
public sealed class HostAddress : IEquatable<HostAddress>
{
    private readonly byte[] _bytes;

    private HostAddress(byte[] bytes, string? zone)
    {
        _bytes = bytes;
        Zone = zone;
    }

    /// <summary>The host IP as 4 (IPv4) or 16 (IPv6) bytes in network order.</summary>
    public ReadOnlySpan<byte> Bytes => _bytes;

    /// <summary>
    /// The interface name or decimal interface index of an IPv6 scope, or null.
    /// Peers on different scopes are distinct peers.
    /// </summary>
    public string? Zone { get; }

    public bool IsIPv4 => _bytes.Length == 4;

    /// <summary>
    /// The host at <paramref name="bytes"/> (a 4-byte IPv4 or 16-byte IPv6
    /// address, which is exactly what an accepted socket reports), or null for
    /// anything else.
    /// </summary>
    public static HostAddress? FromBytes(ReadOnlySpan<byte> bytes, string? zone = null) =>
        bytes.Length is 4 or 16
            ? new HostAddress(bytes.ToArray(), bytes.Length == 16 && !string.IsNullOrEmpty(zone) ? zone : null)
            : null;

    /// <summary>
    /// The host from a .NET IP address, keeping an IPv6 scope as the decimal
    /// zone that <see cref="Parse"/> reads.
    /// </summary>
    public static HostAddress FromIPAddress(System.Net.IPAddress address)
    {
        ArgumentNullException.ThrowIfNull(address);
        // ScopeId 0 means no scope and gives no zone, so an unscoped address equals its parsed
        // text form.
        string? zone = address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 &&
            address.ScopeId != 0
                ? address.ScopeId.ToString(CultureInfo.InvariantCulture)
                : null;
        return FromBytes(address.GetAddressBytes(), zone) ??
            throw new ArgumentException("Only IPv4 and IPv6 addresses are supported.", nameof(address));
    }

    /// <summary>
    /// Parses the host: dotted IPv4 with no octet padding, or IPv6 in full or
    /// single-"::" compressed form with an optional trailing embedded IPv4 and an
    /// optional %zone, accepted with or without [ ] brackets. Anything else is
    /// null, including names.
    /// </summary>
    public static HostAddress? Parse(string text)
    {
        ArgumentNullException.ThrowIfNull(text);
        string raw = FoundationWhitespace.TrimHorizontal(text);
        // Brackets are stripped once, only when they wrap the whole text.
        if (raw.Length >= 2 && raw[0] == '[' && raw[^1] == ']')
        {
            raw = raw[1..^1];
        }
        // IPv4 is tried first; text with a '.' and no ':' then fails the IPv6 check.
        return ParseIPv4(raw) ?? ParseIPv6(raw);
    }

    /// <summary>
    /// Whether <paramref name="zone"/> is an accepted zone form: up to 10
    /// digits, or an ASCII letter followed by letters, digits, '_' or '-', at
    /// most 15 characters in all.
    /// </summary>
    public static bool IsValidZone(string zone)
    {
        ArgumentNullException.ThrowIfNull(zone);
        if (zone.Length == 0)
        {
            return false;
        }
        // An all-digit zone is an interface index, capped at 10 digits, the decimal width of a
        // 32-bit number.
        bool isDecimal = zone.All(c => c is >= '0' and <= '9');
        if (isDecimal)
        {
            return zone.Length <= 10;
        }
        return zone.Length <= 15 &&
            IsAsciiLetter(zone[0]) &&
            zone.All(c => IsAsciiLetter(c) || c is >= '0' and <= '9' or '_' or '-');
    }

    /// <summary>
    /// The same IPv4 host for an IPv4-mapped IPv6 address, otherwise this host.
    /// A dual-stack listener reports IPv4 peers in this mapped form (like the
    /// socket's RemoteEndPoint), while descriptors and TXT records carry the
    /// plain IPv4 address, so peer identity must use this form on both sides.
    /// </summary>
    public HostAddress Unmapped
    {
        get
        {
            // The mapped form is ten zero bytes, then 0xFF 0xFF, then the four IPv4 bytes; the
            // result drops any zone.
            if (_bytes.Length == 16 &&
                _bytes.AsSpan(0, 10).IndexOfAnyExcept((byte)0) < 0 &&
                _bytes[10] == 0xFF && _bytes[11] == 0xFF)
            {
                return new HostAddress(_bytes[12..], null);
            }
            return this;
        }
    }

    /// <summary>
    /// IPv4 loopback is all of 127/8; IPv6 loopback is only ::1.
    /// </summary>
    public bool IsLoopback => IsIPv4 ? _bytes[0] == 127 : _bytes.AsSpan(0, 15).IndexOfAnyExcept((byte)0) < 0 && _bytes[15] == 1;

    public bool IsLinkLocal => IsIPv4
        ? _bytes[0] == 169 && _bytes[1] == 254
        : _bytes[0] == 0xFE && (_bytes[1] & 0xC0) == 0x80;

    /// <summary>
    /// 172.16/12 matches when the top four bits of the second byte are 0001, so 172.16 to 172.31.
    /// </summary>
    public bool IsPrivateIPv4 => IsIPv4 &&
        (_bytes[0] == 10 || (_bytes[0] == 172 && (_bytes[1] & 0xF0) == 16) || (_bytes[0] == 192 && _bytes[1] == 168));

    /// <summary>
    /// 100.64/10, RFC 6598: Carrier-grade NAT and the Tailscale CGNAT overlay.
    /// </summary>
    public bool IsSharedAddressSpace => IsIPv4 && _bytes[0] == 100 && (_bytes[1] & 0xC0) == 0x40;

    /// <summary>
    /// fc00::/7 ULA, the IPv6 private space that also carries Tailscale's fd7a:
    /// 115c:a1e0::/48 overlay.
    /// </summary>
    public bool IsUniqueLocal => !IsIPv4 && (_bytes[0] & 0xFE) == 0xFC;

    /// <summary>
    /// Whether a manually entered address is accepted at all: IPv4 must be an
    /// RFC 1918 private address or in Tailscale's 100.64.0.0/10 address space,
    /// and IPv6 can be unique-local (fc00::/7, which includes Tailscale's
    /// fd7a:115c:a1e0::/48) or link-local (fe80::/10). A zone is allowed only on
    /// an IPv6 link-local address.
    /// </summary>
    public bool IsAllowedPairingHost => (Zone is null || (IsLinkLocal && !IsIPv4)) &&
        (IsPrivateIPv4 || IsSharedAddressSpace || IsLinkLocal || IsUniqueLocal);

    /// <summary>
    /// Whether this host is always trusted as a peer, whatever its interface
    /// configuration: loopback, link-local, IPv4 private space, Tailscale's
    /// 100.64/10 address space, or IPv6 unique-local (which carries Tailscale's
    /// fd7a:115c:a1e0::/48 too).
    /// </summary>
    public bool IsAlwaysLocalPeer =>
        IsLoopback || IsLinkLocal || IsPrivateIPv4 || IsSharedAddressSpace || IsUniqueLocal;

    /// <summary>
    /// The host part of a source key: the IPv4 or IPv6 text form, except that
    /// a routed IPv6 address collapses to its own 64-bit prefix.
    /// An IPv6 host can allocate temporary interface identifiers within that
    /// prefix, so keying on the full host would let one source escape its limit by
    /// rotating identifiers. Loopback, link-local and unique-local addresses keep
    /// their full host. The port is not part of the key.
    /// </summary>
    public string SourceKey => GetSourceKey(onLink: false);

    public string GetSourceKey(bool onLink)
    {
        // onLink keeps the full host text for peers on the same link even when they are routable.
        if (IsIPv4 || onLink || IsLoopback || IsLinkLocal || IsUniqueLocal)
        {
            return ToString();
        }
        string hextets = Convert.ToHexStringLower(_bytes.AsSpan(0, 8));
        // The first 8 bytes as lowercase hex, grouped into four hextets with leading zeros kept,
        // such as "2001:0db8:0000:0001::/64".
        return $"{hextets[..4]}:{hextets[4..8]}:{hextets[8..12]}:{hextets[12..16]}::/64";
    }

    /// <summary>
    /// The length of this netmask's leading 1-bits (the subnet prefix), counting
    /// in from the left until the mask's first 0 bit. A non-contiguous mask like
    /// 255.0.255.0 still has one (its leading-bit count, 8) even though it covers
    /// a non-contiguous address range.
    /// </summary>
    public int PrefixLength
    {
        get
        {
            int count = 0;
            foreach (byte b in _bytes)
            {
                // ~b turns the leading 1-bits into leading 0-bits, and the byte widened to 32 bits
                // carries 24 extra zeros, so 0xFF adds 8 and 0xF0 adds 4.
                count += BitOperations.LeadingZeroCount((byte)~b) - 24;
                if (b != 0xFF)
                {
                    break;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// The netmask for a prefix length, as bytes of the matching size, or null if
    /// the prefix length is out of range for that size.
    /// </summary>
    public static HostAddress? Netmask(int prefixLength, bool ipv4)
    {
        int length = ipv4 ? 4 : 16;
        if (prefixLength < 0 || prefixLength > length * 8)
        {
            return null;
        }
        byte[] bytes = new byte[length];
        // Sets the top prefixLength bits: 20 gives 255.255.240.0.
        for (int i = 0; i < prefixLength; i++)
        {
            bytes[i / 8] |= (byte)(0x80 >> (i % 8));
        }
        return new HostAddress(bytes, null);
    }

    /// <summary>
    /// Whether this host and <paramref name="other"/> are on the same subnet of
    /// the given netmask: each is ANDed with the mask byte-by-byte, then compared.
    /// Hosts of different byte sizes, or against a mismatched-size mask, are never
    /// considered same-subnet.
    /// </summary>
    public bool IsSameSubnet(HostAddress other, HostAddress mask)
    {
        ArgumentNullException.ThrowIfNull(other);
        ArgumentNullException.ThrowIfNull(mask);
        if (_bytes.Length != other._bytes.Length || _bytes.Length != mask._bytes.Length)
        {
            return false;
        }
        for (int i = 0; i < _bytes.Length; i++)
        {
            if ((_bytes[i] & mask._bytes[i]) != (other._bytes[i] & mask._bytes[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A framework address bound to this host, its scope (when it carries one, and
    /// it is numeric) applied.
    /// </summary>
    public System.Net.IPAddress ToIPAddress()
    {
        var address = new System.Net.IPAddress(_bytes);
        // A named zone is not numeric and leaves ScopeId at 0.
        if (Zone is not null && uint.TryParse(Zone, NumberStyles.None, CultureInfo.InvariantCulture, out uint scope))
        {
            address.ScopeId = scope;
        }
        return address;
    }

    public override string ToString()
    {
        string host = IsIPv4
            ? string.Create(CultureInfo.InvariantCulture, $"{_bytes[0]}.{_bytes[1]}.{_bytes[2]}.{_bytes[3]}")
            : FormatIPv6(_bytes);
        return Zone is null ? host : host + "%" + Zone;
    }

    public bool Equals(HostAddress? other) =>
        other is not null && _bytes.AsSpan().SequenceEqual(other._bytes) && string.Equals(Zone, other.Zone, StringComparison.Ordinal);

    public override bool Equals(object? obj) => obj is HostAddress h && Equals(h);

    public override int GetHashCode()
    {
        var hash = new HashCode();
        hash.AddBytes(_bytes);
        hash.Add(Zone, StringComparer.Ordinal);
        return hash.ToHashCode();
    }

    private static bool IsAsciiLetter(char c) => c is >= 'a' and <= 'z' or >= 'A' and <= 'Z';

    private static HostAddress? ParseIPv4(string text)
    {
        string[] parts = text.Split('.');
        if (parts.Length != 4)
        {
            return null;
        }
        var bytes = new byte[4];
        for (int i = 0; i < 4; i++)
        {
            if (!TryParseOctet(parts[i].AsSpan(), out bytes[i]))
            {
                return null;
            }
        }
        return new HostAddress(bytes, null);
    }

    /// <summary>
    /// One decimal octet of 1-3 digits with no sign, padding or underscores.
    /// </summary>
    private static bool TryParseOctet(ReadOnlySpan<char> part, out byte value)
    {
        value = 0;
        // A leading zero with more digits is rejected, so "01" fails.
        if (part.Length is < 1 or > 3 || (part.Length > 1 && part[0] == '0'))
        {
            return false;
        }
        int result = 0;
        foreach (char c in part)
        {
            if (c is < '0' or > '9')
            {
                return false;
            }
            result = result * 10 + (c - '0');
        }
        if (result > 255)
        {
            return false;
        }
        value = (byte)result;
        return true;
    }

    /// <summary>
    /// An embedded IPv4 tail octet, which may carry leading zeros.
    /// </summary>
    private static bool TryParseLenientOctet(ReadOnlySpan<char> part, out byte value)
    {
        value = 0;
        if (part.IsEmpty)
        {
            return false;
        }
        int result = 0;
        foreach (char c in part)
        {
            if (c is < '0' or > '9')
            {
                return false;
            }
            result = result * 10 + (c - '0');
            // The limit is checked after each digit, so long runs of zeros still pass but a value
            // over 255 fails at once.
            if (result > 255)
            {
                return false;
            }
        }
        value = (byte)result;
        return true;
    }

    private static HostAddress? ParseIPv6(string text)
    {
        string body = text;
        string? zone = null;
        int percent = text.IndexOf('%', StringComparison.Ordinal);
        if (percent >= 0)
        {
            body = text[..percent];
            zone = text[(percent + 1)..];
            // Everything after the first '%' is the zone, so a second '%' fails zone validation.
            if (!IsValidZone(zone))
            {
                return null;
            }
        }

        // Only text with a colon and no NUL can be an IPv6 literal.
        if (!body.Contains(':', StringComparison.Ordinal) || body.Contains('\0', StringComparison.Ordinal))
        {
            return null;
        }

        var bytes = new byte[16];
        return TryParseIPv6Text(body, bytes) ? new HostAddress(bytes, zone) : null;
    }

    /// <summary>
    /// RFC 4291 text form: eight 16-bit hextets, with one run of compressed-out
    /// zeros total marked by "::" and an optional trailing embedded IPv4 that
    /// counts as two hextets.
    /// </summary>
    private static bool TryParseIPv6Text(string text, byte[] destination)
    {
        var bytes = new byte[16];
        int size = 0;
        int compression = -1;
        int pos = 0;

        // A leading colon is only legal as the first half of "::"; the second colon is then
        // handled by the loop as the compression mark.
        if (text.Length > 0 && text[0] == ':')
        {
            pos++;
            if (pos >= text.Length || text[pos] != ':')
            {
                return false;
            }
        }

        int headStart = pos;
        int hextetChars = 0;
        uint value = 0;
        while (pos < text.Length)
        {
            char c = text[pos++];
            int digit = HexValue(c);
            if (digit >= 0)
            {
                value = (value << 4) | (uint)digit;
                if (++hextetChars > 4)
                {
                    return false;
                }
            }
            else if (c == ':')
            {
                // headStart marks where the next group begins so an embedded IPv4 tail can be
                // reparsed from there.
                headStart = pos;
                if (hextetChars == 0)
                {
                    if (compression >= 0)
                    {
                        return false; // "::" may appear only once per address
                    }
                    // compression records the byte offset where the zero run starts, counted
                    // before any later hextet is stored.
                    compression = size;
                }
                else
                {
                    // A hextet followed by ':' needs more text after it, so a single trailing
                    // colon like "1::2:" fails.
                    if (pos >= text.Length || size + 2 > 16)
                    {
                        return false; // a trailing ":" or no room for another hextet
                    }
                    bytes[size++] = (byte)(value >> 8);
                    bytes[size++] = (byte)value;
                    hextetChars = 0;
                    value = 0;
                }
            }
            else if (c == '.' && size + 4 <= 16 && TryParseEmbeddedIPv4(text.AsSpan(headStart), bytes.AsSpan(size, 4)))
            {
                size += 4;
                hextetChars = 0;
                break;
            }
            else
            {
                return false;
            }
        }

        if (hextetChars > 0)
        {
            if (size + 2 > 16)
            {
                return false;
            }
            bytes[size++] = (byte)(value >> 8);
            bytes[size++] = (byte)value;
        }

        if (compression >= 0)
        {
            // "::" stands for at least one zero hextet, and there must be room
            // left in the address for the compressed hextets and all the rest.
            int runLength = size - compression;
            // A full 16 bytes plus "::" would leave the run no zero hextet to stand for, so
            // "1:2:3:4:5:6:7::8" style input is rejected.
            if (size == 16)
            {
                return false;
            }
            for (int i = 1; i <= runLength; i++)
            {
                // Shifts the hextets written after "::" to the end of the array and zeroes their
                // old place, working from the last byte backwards so no byte is overwritten before
                // it moves. For "1::2" compression is 2 and size 4, so bytes 2-3 move to 14-15.
                bytes[16 - i] = bytes[compression + runLength - i];
                bytes[compression + runLength - i] = 0;
            }
            size = 16;
        }

        if (size != 16)
        {
            return false;
        }
        bytes.AsSpan().CopyTo(destination);
        return true;
    }

    /// <summary>Four dot-separated decimal octets, leading zeros allowed.</summary>
    private static bool TryParseEmbeddedIPv4(ReadOnlySpan<char> text, Span<byte> destination)
    {
        int count = 0;
        int partStart = 0;
        for (int i = 0; i <= text.Length; i++)
        {
            if (i == text.Length || text[i] == '.')
            {
                // A fifth octet, or an empty one from "1..2.3", fails.
                if (count == 4 || !TryParseLenientOctet(text[partStart..i], out destination[count]))
                {
                    return false;
                }
                count++;
                partStart = i + 1;
            }
        }
        return count == 4;
    }

    private static int HexValue(char c) => c switch
    {
        >= '0' and <= '9' => c - '0',
        >= 'a' and <= 'f' => c - 'a' + 10,
        >= 'A' and <= 'F' => c - 'A' + 10,
        _ => -1,
    };

    /// <summary>The RFC 5952 text form of an IPv6 address.</summary>
    private static string FormatIPv6(ReadOnlySpan<byte> bytes)
    {
        Span<int> hextets = stackalloc int[8];
        for (int i = 0; i < 16; i++)
        {
            // Even bytes go to the high half of a hextet, odd bytes to the low half: byte 0 shifts
            // by 8, byte 1 by 0.
            hextets[i / 2] |= bytes[i] << ((1 - i % 2) << 3);
        }

        // The longest run of two or more zero hextets gets the "::"; ties go to
        // the leftmost run.
        int best = -1;
        int bestLength = 0;
        int run = -1;
        int runLength = 0;
        for (int i = 0; i < 8; i++)
        {
            if (hextets[i] == 0)
            {
                if (run < 0)
                {
                    run = i;
                    runLength = 1;
                }
                else
                {
                    runLength++;
                }
            }
            else if (run >= 0)
            {
                // A strictly longer run is needed to replace the best, which keeps the leftmost of
                // equal runs.
                if (best < 0 || runLength > bestLength)
                {
                    bestLength = runLength;
                    best = run;
                }
                run = -1;
            }
        }
        // A zero run reaching the last hextet never meets a nonzero hextet, so it is checked after
        // the loop.
        if (run >= 0 && (best < 0 || runLength > bestLength))
        {
            bestLength = runLength;
            best = run;
        }
        // A single zero hextet is written as "0", not "::".
        if (best >= 0 && bestLength < 2)
        {
            best = -1;
        }

        var sb = new StringBuilder(45);
        for (int i = 0; i < 8; i++)
        {
            if (best >= 0 && i >= best && i < best + bestLength)
            {
                if (i == best)
                {
                    // Only the first hextet of the run writes a colon; the one before it, or the
                    // trailing append below, completes the "::".
                    sb.Append(':');
                }
                continue;
            }
            if (i != 0)
            {
                sb.Append(':');
            }
            // Writes the last four bytes as dotted IPv4 for ::a.b.c.d and ::ffff:a.b.c.d, so
            // ::ffff:c000:201 formats as ::ffff:192.0.2.1.
            if (i == 6 && best == 0 && (bestLength == 6 || (bestLength == 5 && hextets[5] == 0xFFFF)))
            {
                sb.Append(CultureInfo.InvariantCulture, $"{bytes[12]}.{bytes[13]}.{bytes[14]}.{bytes[15]}");
                break;
            }
            sb.Append(hextets[i].ToString("x", CultureInfo.InvariantCulture));
        }
        // A run that ends the address needs its closing colon, giving "1::" rather than "1:".
        if (best >= 0 && best + bestLength == 8)
        {
            sb.Append(':');
        }
        return sb.ToString();
    }
}

/// <summary>
/// One active unicast address of this computer: its interface name, the
/// address and the address's netmask.
/// </summary>
public sealed record LocalInterface(string Name, HostAddress Address, HostAddress Netmask);

public static class LocalInterfaces
{
    /// <summary>
    /// The current non-loopback unicast addresses of each active network interface.
    /// </summary>
    public static IReadOnlyList<LocalInterface> Current()
    {
        var result = new List<LocalInterface>();
        System.Net.NetworkInformation.NetworkInterface[] interfaces;
        try
        {
            // If the interface list cannot be read, the result is empty rather than an error.
            interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        }
        catch (System.Net.NetworkInformation.NetworkInformationException)
        {
            return result;
        }

        foreach (System.Net.NetworkInformation.NetworkInterface networkInterface in interfaces)
        {
            if (networkInterface.OperationalStatus != System.Net.NetworkInformation.OperationalStatus.Up ||
                networkInterface.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
            {
                continue;
            }
            System.Net.NetworkInformation.UnicastIPAddressInformationCollection addresses;
            try
            {
                addresses = networkInterface.GetIPProperties().UnicastAddresses;
            }
            catch (System.Net.NetworkInformation.NetworkInformationException)
            {
                continue;
            }
            catch (PlatformNotSupportedException)
            {
                continue;
            }
            foreach (System.Net.NetworkInformation.UnicastIPAddressInformation address in addresses)
            {
                HostAddress? host = HostAddress.FromBytes(address.Address.GetAddressBytes());
                // The mask is built at the size of the host address.
                HostAddress? mask = host is null ? null : HostAddress.Netmask(address.PrefixLength, host.IsIPv4);
                if (host is not null && mask is not null && !host.IsLoopback)
                {
                    result.Add(new LocalInterface(networkInterface.Name, host, mask));
                }
            }
        }
        return result;
    }
}
