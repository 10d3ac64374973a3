namespace Evlebex.Crypto;

/// <summary>
/// A Noise handshake or transport message that cannot be trusted: a failed decryption, a message of
/// the wrong length, an all-zero key agreement, a pre-shared key that is not 32 bytes, or an
/// exhausted nonce.
/// </summary>
public sealed class NoiseException : Exception
{
    /// <summary>Builds the exception with the given message.</summary>
    public NoiseException(string message)
        : base(message)
    {
    }
}
