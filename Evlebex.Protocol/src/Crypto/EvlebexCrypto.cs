using Evlebex.Protocol;

namespace Evlebex.Crypto;

/// <summary>The constants the Evlebex handshake is bound to.</summary>
public static class EvlebexCrypto
{
    /// <summary>The prologue mixed into every handshake transcript: the ASCII bytes "evlebex/1".</summary>
    public static ReadOnlySpan<byte> Prologue => ProtocolInfo.Prologue;
}
