namespace Evlebex.Protocol.Records;

/// <summary>
/// Where the Receiver's identity secret lives: the operating system's secure
/// storage where the operating system offers it, substituted only by a
/// substitute permitted on the user's behalf (serving specification 2.1).
/// </summary>
public interface IIdentityStorage
{
    /// <summary>The identity's private secret, or <c>null</c> when none is stored.</summary>
    byte[] Load();

    /// <summary>
    /// Stores the secret only where none is stored, reporting whether it was,
    /// so a simultaneously created identity is found rather than lost.
    /// </summary>
    bool TryCreate(ReadOnlySpan<byte> privateKey);
}
