namespace Evlebex.Protocol;

/// <summary>
/// A message on a link.
/// </summary>
public abstract record WireMessage
{
    /// <summary>
    /// The constructor is private protected, so only types inside this assembly can derive from
    /// WireMessage, and the codec's switch covers a closed set.
    /// </summary>
    private protected WireMessage()
    {
    }
}
