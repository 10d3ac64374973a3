using System.Security.Cryptography;
using System.Text;
using Evlebex.Protocol;

namespace Evlebex.Crypto;

/// <summary>
/// The Noise symmetric state (revision 34, section 5.2) for Noise_IKpsk2_25519_ChaChaPoly_SHA256:
/// the chaining key, the handshake hash and the current handshake cipher.
/// </summary>
internal sealed class SymmetricState
{
    private byte[] _chainingKey;
    private byte[] _hash;
    private CipherState? _cipher;

    public SymmetricState()
    {
        // The name is longer than a hash, so h starts as its hash rather than the padded name.
        _hash = SHA256.HashData(Encoding.ASCII.GetBytes(ProtocolInfo.NoiseProtocolName));
        _chainingKey = _hash;
    }

    public byte[] HandshakeHash => _hash;

    public void MixHash(ReadOnlySpan<byte> data)
    {
        var buffer = new byte[_hash.Length + data.Length];
        _hash.CopyTo(buffer, 0);
        data.CopyTo(buffer.AsSpan(_hash.Length));
        _hash = SHA256.HashData(buffer);
    }

    public void MixKey(ReadOnlySpan<byte> inputKeyMaterial)
    {
        var outputs = Hkdf(_chainingKey, inputKeyMaterial, 2);
        _chainingKey = outputs[0];
        _cipher = new CipherState(outputs[1]);
    }

    public void MixKeyAndHash(ReadOnlySpan<byte> inputKeyMaterial)
    {
        var outputs = Hkdf(_chainingKey, inputKeyMaterial, 3);
        _chainingKey = outputs[0];
        MixHash(outputs[1]);
        _cipher = new CipherState(outputs[2]);
    }

    public byte[] EncryptAndHash(ReadOnlySpan<byte> plaintext)
    {
        var ciphertext = _cipher is null ? plaintext.ToArray() : _cipher.EncryptWithAd(_hash, plaintext);
        MixHash(ciphertext);
        return ciphertext;
    }

    public byte[] DecryptAndHash(ReadOnlySpan<byte> ciphertext)
    {
        var plaintext = _cipher is null ? ciphertext.ToArray() : _cipher.DecryptWithAd(_hash, ciphertext);
        MixHash(ciphertext);
        return plaintext;
    }

    /// <summary>The two transport ciphers: the first for the initiator's messages, the second for the responder's.</summary>
    public (CipherState Initiator, CipherState Responder) Split()
    {
        var outputs = Hkdf(_chainingKey, ReadOnlySpan<byte>.Empty, 2);
        return (new CipherState(outputs[0]), new CipherState(outputs[1]));
    }

    // Noise's HKDF: HMAC-SHA256 keyed by the chaining key, then each output chained on the last.
    private static byte[][] Hkdf(byte[] chainingKey, ReadOnlySpan<byte> inputKeyMaterial, int count)
    {
        var tempKey = HMACSHA256.HashData(chainingKey, inputKeyMaterial);
        var outputs = new byte[count][];
        var previous = Array.Empty<byte>();
        for (var i = 0; i < count; i++)
        {
            var input = new byte[previous.Length + 1];
            previous.CopyTo(input, 0);
            input[^1] = (byte)(i + 1);
            previous = outputs[i] = HMACSHA256.HashData(tempKey, input);
        }
        return outputs;
    }
}
