namespace Evlebex.Crypto;

/// <summary>What a completed handshake leaves: the two transport ciphers, the peer's static key and the transcript hash.</summary>
public sealed class HandshakeResult
{
    internal HandshakeResult(CipherState send, CipherState receive, byte[] remoteStaticPublicKey, byte[] handshakeHash)
    {
        Send = send;
        Receive = receive;
        RemoteStaticPublicKey = remoteStaticPublicKey;
        HandshakeHash = handshakeHash;
    }

    /// <summary>The cipher for messages this side sends.</summary>
    public CipherState Send { get; }

    /// <summary>The cipher for messages this side receives.</summary>
    public CipherState Receive { get; }

    /// <summary>The peer's authenticated static public key.</summary>
    public ReadOnlyMemory<byte> RemoteStaticPublicKey { get; }

    /// <summary>The final handshake hash h; both sides derive the device key and the verification code from it.</summary>
    public ReadOnlyMemory<byte> HandshakeHash { get; }
}
