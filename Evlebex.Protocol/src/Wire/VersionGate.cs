namespace Evlebex.Protocol.Wire;

/// <summary>
/// Version negotiation. The device sends its version and the lowest version it can speak; the desktop accepts the
/// device when its own version lies in that range.
/// </summary>
public static class VersionGate
{
    /// <summary>Whether the desktop can serve the requested version range.</summary>
    public static bool IsSupported(HandshakeRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);
        // The desktop speaks only version 1, so the device's range must include 1. For example, v
        // = 3 with min_v = 1 passes, but min_v = 2 fails.
        return request.ProtocolVersion >= ProtocolInfo.Version &&
               request.MinProtocolVersion <= ProtocolInfo.Version;
    }
}
