/*
 * Holds a fresh 32-byte random secret with an expiry time. IsValid is true only strictly before
 * ExpiresAt, and Matches compares a candidate in fixed time.
 */
using System.Security.Cryptography;

namespace Evlebex.Protocol.Pairing;

/// <summary>The one-time pairing secret carried by a pairing link.</summary>
public sealed class PairingSecret
{
    private readonly byte[] _secret;

    public PairingSecret(TimeSpan? ttl = null, DateTimeOffset? now = null)
    {
        _secret = RandomNumberGenerator.GetBytes(32);
        // Without arguments, the expiry is the current UTC time plus ProtocolInfo.PairingTtl.
        ExpiresAt = (now ?? DateTimeOffset.UtcNow) + (ttl ?? ProtocolInfo.PairingTtl);
    }

    public ReadOnlyMemory<byte> Secret => _secret;
    public DateTimeOffset ExpiresAt { get; }

    public bool IsValid(DateTimeOffset at) => at < ExpiresAt;

    public bool Matches(ReadOnlySpan<byte> candidate) => CryptographicOperations.FixedTimeEquals(_secret, candidate);

    public override string ToString() => $"PairingSecret (expires {ExpiresAt:O})";
}
