namespace Evlebex.Protocol.Addressing;

/// <summary>An IP host and its port, as used to tell peers apart.</summary>
public readonly record struct HostEndpoint(HostAddress Address, ushort Port);
