using Evlebex.Core.Typing;

namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// Tuning for the Win32 keyboard injector. Defaults are the release values; tests replace them to
/// exercise the guard in milliseconds rather than seconds.
/// </summary>
public sealed record KeyInjectorOptions
{
    /// <summary>How long a held modifier may keep the guard waiting. A second per unit would leave a pasted d2m idle for over a minute before giving up.</summary>
    public TimeSpan ModifierReleaseTimeout { get; init; } = TimeSpan.FromMilliseconds(750);

    /// <summary>How often the guard re-reads the modifier state while waiting.</summary>
    public TimeSpan ModifierPollInterval { get; init; } = TimeSpan.FromMilliseconds(10);

    /// <summary>
    /// The dwExtraInfo stamped on every injected unit ("BCDR"), so a hook may tell Evlebex's own typing
    /// from anything the user typed.
    /// </summary>
    public nuint ExtraInfo { get; init; } = 0x42434452;
}
