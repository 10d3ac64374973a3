namespace Evlebex.Protocol.Records;

/// <summary>
/// Deriving the identity's public key from its secret, over Evlebex.Crypto,
/// which the dependency rule keeps out of the Protocol; the application
/// supplies the method.
/// </summary>
public interface IPublicKeyDeriver
{
    /// <summary>
    /// The public key of the given private key.
    /// </summary>
    byte[] DerivePublicKey(ReadOnlySpan<byte> privateKey);
}
