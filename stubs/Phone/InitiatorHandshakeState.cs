// Stand-in for the Evlebex phone app's side of the handshake (the phone is a device that is not
// here): the initiator of Noise_IKpsk2_25519_ChaChaPoly_SHA256, sharing the responder's
// symmetric state from Evlebex.Crypto.
using Evlebex.Crypto;

namespace Evlebex.Phone;

/// <summary>The initiator: <c>-&gt; e, es, s, ss</c> then <c>&lt;- e, ee, se, psk</c>. Single use.</summary>
internal sealed class InitiatorHandshakeState
{
    private const int KeyLength = 32;

    private readonly SymmetricState _symmetric = new();
    private readonly X25519KeyPair _static;
    private readonly byte[] _remoteStatic;
    private readonly X25519KeyPair _ephemeral = X25519KeyPair.Generate();

    public InitiatorHandshakeState(ReadOnlySpan<byte> prologue, X25519KeyPair localStatic, ReadOnlySpan<byte> remoteStatic)
    {
        _static = localStatic;
        _remoteStatic = remoteStatic.ToArray();
        _symmetric.MixHash(prologue);
        _symmetric.MixHash(remoteStatic);
    }

    public byte[] WriteMessage1(ReadOnlySpan<byte> payload)
    {
        var ephemeralPublic = _ephemeral.PublicKey.ToArray();
        _symmetric.MixHash(ephemeralPublic);
        _symmetric.MixKey(ephemeralPublic);
        _symmetric.MixKey(_ephemeral.Dh(_remoteStatic));
        var encryptedStatic = _symmetric.EncryptAndHash(_static.PublicKey.Span);
        _symmetric.MixKey(_static.Dh(_remoteStatic));
        var encryptedPayload = _symmetric.EncryptAndHash(payload);
        return [.. ephemeralPublic, .. encryptedStatic, .. encryptedPayload];
    }

    public (byte[] Payload, HandshakeResult Result) ReadMessage2(byte[] message, byte[] psk)
    {
        if (message.Length < KeyLength + 16)
            throw new NoiseException("Message 2 is too short.");
        var remoteEphemeral = message.AsSpan(0, KeyLength).ToArray();
        _symmetric.MixHash(remoteEphemeral);
        _symmetric.MixKey(remoteEphemeral);
        _symmetric.MixKey(_ephemeral.Dh(remoteEphemeral));
        _symmetric.MixKey(_static.Dh(remoteEphemeral));
        _symmetric.MixKeyAndHash(psk);
        var payload = _symmetric.DecryptAndHash(message.AsSpan(KeyLength));
        var (initiator, responder) = _symmetric.Split();
        return (payload, new HandshakeResult(initiator, responder, _remoteStatic, _symmetric.HandshakeHash));
    }
}
