using System.Buffers.Binary;
using Evlebex.Protocol;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Parameters;

namespace Evlebex.Crypto;

/// <summary>
/// One direction of a Noise channel: ChaCha20-Poly1305 (RFC 8439) under a 32-byte key, with a
/// 64-bit counter nonce that moves only after a successful operation. Not thread-safe.
/// </summary>
public sealed class CipherState
{
    private const int TagLength = 16;
    private readonly byte[] _key;
    private ulong _nonce;

    internal CipherState(byte[] key)
    {
        _key = key;
    }

    /// <summary>Encrypts a transport message (empty associated data); the tag follows the ciphertext.</summary>
    public byte[] Encrypt(ReadOnlySpan<byte> plaintext) => EncryptWithAd(ReadOnlySpan<byte>.Empty, plaintext);

    /// <summary>Decrypts a transport message (empty associated data); a forged or damaged one throws.</summary>
    public byte[] Decrypt(ReadOnlySpan<byte> ciphertext) => DecryptWithAd(ReadOnlySpan<byte>.Empty, ciphertext);

    internal byte[] EncryptWithAd(ReadOnlySpan<byte> ad, ReadOnlySpan<byte> plaintext)
    {
        if (plaintext.Length > ProtocolInfo.MaxPlaintextLength)
            throw new NoiseException("The message is too long.");
        var cipher = Init(forEncryption: true, ad);
        var output = new byte[cipher.GetOutputSize(plaintext.Length)];
        var written = cipher.ProcessBytes(plaintext, output);
        cipher.DoFinal(output.AsSpan(written));
        _nonce++;
        return output;
    }

    internal byte[] DecryptWithAd(ReadOnlySpan<byte> ad, ReadOnlySpan<byte> ciphertext)
    {
        if (ciphertext.Length < TagLength)
            throw new NoiseException("The message is shorter than its tag.");
        var cipher = Init(forEncryption: false, ad);
        var output = new byte[cipher.GetOutputSize(ciphertext.Length)];
        try
        {
            var written = cipher.ProcessBytes(ciphertext, output);
            cipher.DoFinal(output.AsSpan(written));
        }
        catch (InvalidCipherTextException)
        {
            throw new NoiseException("The message failed authentication.");
        }
        _nonce++;
        return output;
    }

    private ChaCha20Poly1305 Init(bool forEncryption, ReadOnlySpan<byte> ad)
    {
        // 2^64-1 is reserved by Noise; a channel that reached it must not be used again.
        if (_nonce == ulong.MaxValue)
            throw new NoiseException("The nonce is exhausted.");
        var nonce = new byte[12];
        BinaryPrimitives.WriteUInt64LittleEndian(nonce.AsSpan(4), _nonce);
        var cipher = new ChaCha20Poly1305();
        cipher.Init(forEncryption, new AeadParameters(new KeyParameter(_key), TagLength * 8, nonce, ad.ToArray()));
        return cipher;
    }
}
