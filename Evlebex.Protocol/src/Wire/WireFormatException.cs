namespace Evlebex.Protocol.Wire;

/// <summary>
/// Thrown when a wire message cannot be decoded or fails validation.
/// </summary>
public sealed class WireFormatException : Exception
{
    /// <summary>
    /// Callers put no scan content into the message, keeping codes out of exception text.
    /// </summary>
    public WireFormatException(string message) : base(message) { }

    public WireFormatException(string message, Exception innerException) : base(message, innerException) { }
}
