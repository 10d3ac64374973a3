/*
 * Describes local network addresses for ranking and orders adapter names naturally. From turns an
 * IPAddress into the record through HostAddress, keeping its canonical text and whether it is
 * IPv6. NaturalComparer compares strings case-insensitively, character by character, but treats
 * runs of ASCII digits as numbers.
 */
using System.Net;
using Evlebex.Protocol.Addressing;

namespace Evlebex.Protocol.Pairing;

/// <summary>One usable local network address, annotated for ranking.</summary>
public sealed record InterfaceAddress(
    string Interface,
    string Address,
    bool IsIPv6,
    bool IsTemporary = false,
    bool IsDeprecated = false,
    AdapterRole Role = AdapterRole.Primary)
{
    public static InterfaceAddress From(IPAddress address, string adapterName, AdapterRole role,
        bool isTemporary = false, bool isDeprecated = false)
    {
        ArgumentNullException.ThrowIfNull(address);
        // A null result from HostAddress.FromBytes becomes an ArgumentException, so no record is
        // built for an address it cannot read.
        var host = HostAddress.FromBytes(address.GetAddressBytes())
            ?? throw new ArgumentException("Only IPv4 and IPv6 addresses are supported.", nameof(address));
        return new InterfaceAddress(adapterName, host.ToString(), !host.IsIPv4, isTemporary, isDeprecated, role);
    }
}

/// <summary>Locale-style natural ordering used to break adapter-priority ties.</summary>
internal sealed class NaturalComparer : IComparer<string>
{
    public static NaturalComparer Instance { get; } = new();

    public int Compare(string? x, string? y)
    {
        if (ReferenceEquals(x, y))
        {
            return 0;
        }
        if (x is null || y is null)
        {
            return x is null ? -1 : 1;
        }

        var i = 0;
        var j = 0;
        while (i < x.Length && j < y.Length)
        {
            // When both sides are at a digit, whole digit runs are read and compared by value, so
            // "eth9" sorts before "eth10".
            if (char.IsAsciiDigit(x[i]) && char.IsAsciiDigit(y[j]))
            {
                var (a, nextA) = ReadNumber(x, i);
                var (b, nextB) = ReadNumber(y, j);
                var compared = CompareNumbers(a, b);
                if (compared != 0)
                {
                    return compared;
                }

                i = nextA;
                j = nextB;
            }
            else
            {
                var compared = char.ToUpperInvariant(x[i]).CompareTo(char.ToUpperInvariant(y[j]));
                if (compared != 0)
                {
                    return compared;
                }

                i++;
                j++;
            }
        }

        // When one string runs out first, the one with less left over sorts first, so "eth" comes
        // before "eth0", while "eth01" and "eth1" compare equal.
        return (x.Length - i).CompareTo(y.Length - j);
    }

    private static (string Value, int Next) ReadNumber(string text, int start)
    {
        var i = start;
        while (i < text.Length && char.IsAsciiDigit(text[i]))
        {
            i++;
        }
        // Leading zeros are dropped so "007" and "7" give the same digit string; an all-zero run
        // becomes empty.
        return (text.Substring(start, i - start).TrimStart('0'), i);
    }

    private static int CompareNumbers(string a, string b)
    {
        // With no leading zeros, the longer digit string is the larger number, and strings of
        // equal length compare digit by digit.
        return a.Length == b.Length ? string.CompareOrdinal(a, b) : a.Length.CompareTo(b.Length);
    }
}
