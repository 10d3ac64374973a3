using Evlebex.Crypto;
using Evlebex.Protocol.Transport;
using Evlebex.Protocol.Wire;

namespace Evlebex.Protocol.Receiver;

/// <summary>
/// A completed, authenticated Noise channel with typed wire-message methods. Every logical
/// message is encoded and encrypted before transport.
/// </summary>
public sealed class SecureChannel
{
    /// <summary>
    /// Send and receive keys are separate cipher states, so sending and receiving need separate
    /// locks and can run at the same time.
    /// </summary>
    private readonly CipherState _send;
    private readonly CipherState _receive;
    private readonly object _sendGate = new();
    private readonly object _receiveGate = new();
    private readonly SemaphoreSlim _receiveOrder = new(1, 1);
    /// <summary>
    /// Set after a failed decryption. The receive nonce may have moved past that frame, so every
    /// later read is refused instead of being trusted.
    /// </summary>
    private bool _receiveBroken;

    public SecureChannel(IFramedConnection connection, HandshakeResult result)
    {
        ArgumentNullException.ThrowIfNull(connection);
        ArgumentNullException.ThrowIfNull(result);
        Connection = connection;
        _send = result.Send;
        _receive = result.Receive;
        // The key and hash are copied, so the channel's values cannot change if the handshake
        // result's buffers are reused later.
        RemoteStaticPublicKey = result.RemoteStaticPublicKey.ToArray();
        HandshakeHash = result.HandshakeHash.ToArray();
    }

    public IFramedConnection Connection { get; }
    public ReadOnlyMemory<byte> RemoteStaticPublicKey { get; }
    public ReadOnlyMemory<byte> HandshakeHash { get; }

    /// <summary>
    /// An encoding failure comes back as a faulted task, not a synchronous throw, so callers only
    /// need to handle the awaited result.
    /// </summary>
    public Task SendAsync(WireMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        try
        {
            return SendPlaintextAsync(WireCodec.Encode(message));
        }
        catch (WireFormatException error)
        {
            return Task.FromException(error);
        }
    }

    public Task SendPlaintextAsync(ReadOnlyMemory<byte> plaintext)
    {
        try
        {
            // Noise send nonces are stateful: encryption and the hand-off to the connection
            // happen under one lock so frames are queued in nonce order.
            lock (_sendGate)
            {
                return Connection.SendAsync(_send.Encrypt(plaintext.Span));
            }
        }
        catch (NoiseException error)
        {
            return Task.FromException(error);
        }
    }

    /// <summary>
    /// Frames are decrypted in arrival order. Concurrent calls take turns, so reading a frame and
    /// decrypting it happen together and decryption stays serialized under the receive lock.
    /// </summary>
    public async Task<WireMessage> ReceiveAsync(CancellationToken cancellationToken = default)
    {
        byte[] ciphertext;
        lock (_receiveGate)
        {
            // This check runs before waiting on the network, so a broken channel fails at once
            // rather than after the next frame arrives.
            if (_receiveBroken)
            {
                throw new ConnectionException(ConnectionErrorKind.ProtocolViolation);
            }
        }
        byte[] plain;
        await _receiveOrder.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            ciphertext = await Connection.ReceiveFrameAsync(cancellationToken).ConfigureAwait(false);
            lock (_receiveGate)
            {
                // The flag is checked again because another receive may have broken the channel
                // while this one was awaiting its frame.
                if (_receiveBroken)
                {
                    throw new ConnectionException(ConnectionErrorKind.ProtocolViolation);
                }
                plain = _receive.Decrypt(ciphertext);
            }
        }
        catch (NoiseException)
        {
            lock (_receiveGate)
            {
                _receiveBroken = true;
            }
            // Decryption failures are reported as unauthenticated, which keeps them apart from
            // frames that decrypt correctly but do not decode.
            throw new ConnectionException(ConnectionErrorKind.UnauthenticatedFailure);
        }
        finally
        {
            _receiveOrder.Release();
        }

        try
        {
            return WireCodec.Decode(plain);
        }
        catch (WireFormatException)
        {
            throw new ConnectionException(ConnectionErrorKind.ProtocolViolation);
        }
    }

    /// <summary>
    /// Sends the final message and closes the sending side; true when the peer then closed cleanly.
    /// A message that cannot be encoded or encrypted gives false.
    /// </summary>
    public Task<bool> CloseSendingAsync(WireMessage message)
    {
        ArgumentNullException.ThrowIfNull(message);
        try
        {
            var plain = WireCodec.Encode(message);
            // Queued under the send lock, like every other frame, so it follows them in nonce order.
            lock (_sendGate)
            {
                return Connection.FinishAsync(_send.Encrypt(plain));
            }
        }
        catch (Exception error) when (error is WireFormatException or NoiseException)
        {
            return Task.FromResult(false);
        }
    }

    public void Close()
    {
        Connection.Close();
    }
}

/// <summary>The responder side of the encrypted handshake, up to the first exchanged message.</summary>
public static class SecureHandshake
{
    /// <summary>
    /// The steps run in order: read message 1, decode the request, choose the PSK, send message 2,
    /// then require a matching Hello. The PSK callback sees the request before anything goes back
    /// to the peer.
    /// </summary>
    public static async Task<(SecureChannel Channel, HandshakeRequest Request)> RespondAsync(
        IFramedConnection connection,
        X25519KeyPair identity,
        HandshakeResponse response,
        Func<byte[], HandshakeRequest, byte[]> choosePsk)
    {
        ArgumentNullException.ThrowIfNull(connection);
        ArgumentNullException.ThrowIfNull(identity);
        ArgumentNullException.ThrowIfNull(response);
        ArgumentNullException.ThrowIfNull(choosePsk);
        var message1 = await connection.ReceiveFrameAsync().ConfigureAwait(false);
        var noiseState = new ResponderHandshakeState(EvlebexCrypto.Prologue, identity);
        var (remoteStatic, payload1) = noiseState.ReadMessage1(message1);
        HandshakeRequest request;
        try
        {
            request = WireCodec.DecodeHandshakeRequest(payload1);
        }
        catch (WireFormatException)
        {
            throw new ConnectionException(ConnectionErrorKind.ProtocolViolation);
        }

        // A null PSK means the request does not match any pairing, and the handshake stops before
        // message 2 is sent.
        var psk = choosePsk(remoteStatic, request)
            ?? throw new ConnectionException(ConnectionErrorKind.UnauthenticatedFailure);
        var (message2, result) = noiseState.WriteMessage2(WireCodec.Encode(response), psk);
        await connection.SendAsync(message2).ConfigureAwait(false);

        var channel = new SecureChannel(connection, result);
        var first = await channel.ReceiveAsync().ConfigureAwait(false);
        // The first encrypted message must repeat the device name, app version and platform from
        // message 1 exactly, using ordinal comparison.
        if (first is not HelloMessage hello ||
            !string.Equals(hello.DeviceName, request.DeviceName, StringComparison.Ordinal) ||
            !string.Equals(hello.AppVersion, request.AppVersion, StringComparison.Ordinal) ||
            !string.Equals(hello.Platform, request.Platform, StringComparison.Ordinal))
        {
            throw new ConnectionException(ConnectionErrorKind.ProtocolViolation);
        }

        return (channel, request);
    }
}
