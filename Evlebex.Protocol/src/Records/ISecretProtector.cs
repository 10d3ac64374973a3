namespace Evlebex.Protocol.Records;

/// <summary>
/// Protection where the operating system offers no secure storage at all,
/// quarantining what is stored so another user of the device cannot read it
/// (serving specification 2.1); where the operating system offers secure
/// storage, the application supplies that instead. Implementations throw
/// <see cref="System.Security.Cryptography.CryptographicException"/>.
/// </summary>
public interface ISecretProtector
{
    /// <summary>
    /// Throws CryptographicException rather than returning null when protection cannot be applied.
    /// </summary>
    byte[] Protect(ReadOnlySpan<byte> plaintext);

    /// <summary>
    /// Throws CryptographicException when the data cannot be recovered, so callers must catch it
    /// rather than test for null.
    /// </summary>
    byte[] Unprotect(ReadOnlySpan<byte> protectedData);
}
