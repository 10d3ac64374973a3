namespace Evlebex.Crypto;

/// <summary>
/// The responder of Noise_IKpsk2_25519_ChaChaPoly_SHA256 (<c>&lt;- s ... -&gt; e, es, s, ss
/// &lt;- e, ee, se, psk</c>). The pre-shared key enters only with message 2, so the caller reads the
/// initiator's static key and request first and then picks the key. Single use.
/// </summary>
public sealed class ResponderHandshakeState
{
    private const int KeyLength = 32;
    private const int TagLength = 16;

    private readonly SymmetricState _symmetric = new();
    private readonly X25519KeyPair _static;
    private byte[]? _remoteEphemeral;
    private byte[]? _remoteStatic;
    private bool _written;

    /// <summary>Starts the transcript with the prologue and this side's static key, which the initiator knows beforehand.</summary>
    public ResponderHandshakeState(ReadOnlySpan<byte> prologue, X25519KeyPair localStatic)
    {
        ArgumentNullException.ThrowIfNull(localStatic);
        _static = localStatic;
        _symmetric.MixHash(prologue);
        _symmetric.MixHash(localStatic.PublicKey.Span);
    }

    /// <summary>Reads <c>e, es, s, ss</c> and the payload: the initiator's static key comes first.</summary>
    public (byte[] RemoteStatic, byte[] Payload) ReadMessage1(byte[] message)
    {
        ArgumentNullException.ThrowIfNull(message);
        if (_remoteEphemeral is not null)
            throw new InvalidOperationException("Message 1 was already read.");
        if (message.Length < KeyLength + KeyLength + TagLength + TagLength)
            throw new NoiseException("Message 1 is too short.");

        var span = message.AsSpan();
        var remoteEphemeral = span[..KeyLength].ToArray();
        _symmetric.MixHash(remoteEphemeral);
        _symmetric.MixKey(remoteEphemeral);
        _symmetric.MixKey(_static.Dh(remoteEphemeral));

        var remoteStatic = _symmetric.DecryptAndHash(span.Slice(KeyLength, KeyLength + TagLength));
        if (!X25519KeyPair.IsUsablePublicKey(remoteStatic))
            throw new NoiseException("The initiator's static key is not usable.");
        _symmetric.MixKey(_static.Dh(remoteStatic));

        var payload = _symmetric.DecryptAndHash(span[(KeyLength + KeyLength + TagLength)..]);
        _remoteEphemeral = remoteEphemeral;
        _remoteStatic = remoteStatic;
        return (remoteStatic.ToArray(), payload);
    }

    /// <summary>Writes <c>e, ee, se, psk</c> and the payload, and splits the transport ciphers.</summary>
    public (byte[] Message2, HandshakeResult Result) WriteMessage2(byte[] payload, byte[] psk)
    {
        ArgumentNullException.ThrowIfNull(payload);
        ArgumentNullException.ThrowIfNull(psk);
        if (_remoteEphemeral is null || _remoteStatic is null || _written)
            throw new InvalidOperationException("Message 2 follows message 1, once.");
        if (psk.Length != KeyLength)
            throw new NoiseException("The pre-shared key is not 32 bytes.");
        _written = true;

        var ephemeral = X25519KeyPair.Generate();
        var ephemeralPublic = ephemeral.PublicKey.ToArray();
        _symmetric.MixHash(ephemeralPublic);
        _symmetric.MixKey(ephemeralPublic);
        _symmetric.MixKey(ephemeral.Dh(_remoteEphemeral));
        _symmetric.MixKey(ephemeral.Dh(_remoteStatic));
        _symmetric.MixKeyAndHash(psk);
        var ciphertext = _symmetric.EncryptAndHash(payload);

        // The initiator sends with the first cipher, so the responder receives with it.
        var (initiator, responder) = _symmetric.Split();
        var result = new HandshakeResult(responder, initiator, _remoteStatic, _symmetric.HandshakeHash);
        return ([.. ephemeralPublic, .. ciphertext], result);
    }
}
