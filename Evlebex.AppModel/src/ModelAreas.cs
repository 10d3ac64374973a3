namespace Evlebex.AppModel;

/// <summary>The parts of the model that a change touched.</summary>
[Flags]
public enum ModelAreas
{
    /// <summary>
    /// Values are distinct powers of two so several areas combine into one change; None means
    /// nothing was touched.
    /// </summary>
    None = 0,
    Settings = 1,
    Devices = 2,
    Connections = 4,
    Receiver = 8,
    Network = 16,
    Log = 32,
    Pairing = 64,
    Approval = 128,
    Welcome = 256,
    Navigation = 512,
    System = 1024,
    Tray = 2048
}
