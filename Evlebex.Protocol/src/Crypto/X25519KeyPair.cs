using System.Security.Cryptography;
using Evlebex.Protocol.Pairing;
using Org.BouncyCastle.Math.EC.Rfc7748;

namespace Evlebex.Crypto;

/// <summary>An X25519 key pair (RFC 7748): a 32-byte private scalar and its public key.</summary>
public sealed class X25519KeyPair
{
    private readonly byte[] _privateKey;

    private X25519KeyPair(byte[] privateKey)
    {
        _privateKey = privateKey;
        PublicKey = DerivePublicKey(privateKey);
    }

    /// <summary>The 32-byte public key.</summary>
    public ReadOnlyMemory<byte> PublicKey { get; }

    /// <summary>The key pair of a stored 32-byte private key.</summary>
    public static X25519KeyPair FromPrivateKey(ReadOnlySpan<byte> privateKey)
    {
        if (privateKey.Length != X25519.ScalarSize)
            throw new ArgumentException("An X25519 private key is 32 bytes.", nameof(privateKey));
        return new X25519KeyPair(privateKey.ToArray());
    }

    /// <summary>A fresh random key pair.</summary>
    internal static X25519KeyPair Generate() => new(RandomNumberGenerator.GetBytes(X25519.ScalarSize));

    /// <summary>The public key of a 32-byte private key: X25519(k, 9).</summary>
    public static byte[] DerivePublicKey(ReadOnlySpan<byte> privateKey)
    {
        if (privateKey.Length != X25519.ScalarSize)
            throw new ArgumentException("An X25519 private key is 32 bytes.", nameof(privateKey));
        var publicKey = new byte[X25519.PointSize];
        X25519.ScalarMultBase(privateKey.ToArray(), 0, publicKey, 0);
        return publicKey;
    }

    /// <summary>The same acceptance test the pairing link applies: 32 bytes and not a low-order point.</summary>
    public static bool IsUsablePublicKey(ReadOnlySpan<byte> publicKey) =>
        PublicKeyRules.IsUsableX25519PublicKey(publicKey);

    /// <summary>The shared secret with a remote public key; an all-zero result is refused.</summary>
    internal byte[] Dh(ReadOnlySpan<byte> remotePublicKey)
    {
        if (remotePublicKey.Length != X25519.PointSize)
            throw new NoiseException("An X25519 public key is 32 bytes.");
        var shared = new byte[X25519.PointSize];
        if (!X25519.CalculateAgreement(_privateKey, 0, remotePublicKey.ToArray(), 0, shared, 0))
            throw new NoiseException("The key agreement gave an all-zero secret.");
        return shared;
    }
}
