namespace Evlebex.Core.Pipeline;

/// <summary>Identifies the active input source (keyboard layout, IME, etc.).</summary>
/// <param name="Id">Stable identifier, e.g. <c>com.apple.keylayout.ABC</c>.</param>
/// <param name="Name">Localized display name.</param>
/// <param name="IsAsciiCapable">Whether input from this source can produce ASCII directly.</param>
public sealed record InputMethodInfo(string Id, string Name, bool IsAsciiCapable)
{
    /// <summary>The "unknown input method" sentinel used when the host cannot tell us.</summary>
    public static InputMethodInfo Unknown { get; } = new("", "", IsAsciiCapable: true);
}
