/*
 * Decides whether a byte sequence can serve as an X25519 public key. It rejects any length other
 * than the protocol key length, and any key that matches a fixed list of encodings. The comparison
 * runs on a stack copy with the top bit of the last byte cleared.
 */
namespace Evlebex.Protocol.Pairing;

public static class PublicKeyRules
{
    /// <summary>
    /// X25519 public keys with these encodings are small-order points and make the key exchange
    /// produce an all-zero shared secret.
    /// </summary>
    private static readonly byte[][] LowOrderPoints =
    [
        Convert.FromHexString("0000000000000000000000000000000000000000000000000000000000000000"),
        Convert.FromHexString("0100000000000000000000000000000000000000000000000000000000000000"),
        Convert.FromHexString("e0eb7a7c3b41b8ae1656e3faf19fc46ada098deb9c32b1fd866205165f49b800"),
        Convert.FromHexString("5f9c95bca3508c24b1d0b1559c83ef5b04445cc4581c8e86d8224eddd09f1157"),
        Convert.FromHexString("ecffffffffffffffffffffffffffffffffffffffffffffffffffffffffffff7f"),
        Convert.FromHexString("edffffffffffffffffffffffffffffffffffffffffffffffffffffffffffff7f"),
        Convert.FromHexString("eeffffffffffffffffffffffffffffffffffffffffffffffffffffffffffff7f"),
    ];

    public static bool IsUsableX25519PublicKey(ReadOnlySpan<byte> key)
    {
        if (key.Length != ProtocolInfo.KeyLength) return false;
        Span<byte> masked = stackalloc byte[ProtocolInfo.KeyLength];
        key.CopyTo(masked);
        // X25519 ignores the top bit of the final byte (RFC 7748). Clearing it lets each listed
        // encoding also match its variant that differs only in that bit.
        masked[31] = (byte)(masked[31] & 0x7F);
        foreach (var point in LowOrderPoints)
            if (masked.SequenceEqual(point)) return false;
        return true;
    }
}
