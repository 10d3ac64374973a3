/*
 * Exposes X25519 key operations through IPublicKeyDeriver by delegating to X25519KeyPair.
 * IsUsablePublicKey has the shape PairingPayload.TryParse accepts as its key predicate, and the
 * shared Instance serves callers that need a single deriver.
 */
using System.Threading.Channels;
using Evlebex.Crypto;
using Evlebex.Protocol.Records;
using Evlebex.Protocol.Transport;
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Receiver;

/// <summary>The wire implementation of the key derivation the pairing record needs.</summary>
public sealed class X25519PublicKeyDeriver : IPublicKeyDeriver
{
    public static X25519PublicKeyDeriver Instance { get; } = new();

    public static bool IsUsablePublicKey(ReadOnlyMemory<byte> publicKey)
    {
        return X25519KeyPair.IsUsablePublicKey(publicKey.Span);
    }

    public byte[] DerivePublicKey(ReadOnlySpan<byte> privateKey)
    {
        return X25519KeyPair.DerivePublicKey(privateKey);
    }
}
