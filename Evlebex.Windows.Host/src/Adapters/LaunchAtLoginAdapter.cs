using Evlebex.AppModel.Platform;
using Evlebex.Windows.Platform.Startup;
using LaunchLocation = Evlebex.AppModel.Platform.LaunchLocation;

namespace Evlebex.Windows.Host.Adapters;

/// <summary>
/// The Run entry, under the portable vocabulary, with the one discrepancy stated rather
/// than hidden: a task Windows holds read-only after being disabled cannot be enabled
/// from here.
/// </summary>
internal sealed class LaunchAtLoginAdapter : ILaunchAtLogin
{
    private LaunchAtLogin _login;
    private readonly string _executablePath;

    public LaunchAtLoginAdapter(LaunchAtLogin login, string executablePath)
    {
        _login = login;
        _executablePath = executablePath;
    }

    /// <summary>
    /// Any state not named here, including values added later, reads as Unavailable rather than
    /// being guessed.
    /// </summary>
    public LoginItemState State => _login.GetState() switch
    {
        LaunchAtLoginState.Enabled => LoginItemState.Enabled,
        LaunchAtLoginState.Disabled => LoginItemState.Disabled,
        LaunchAtLoginState.DisabledByUser => LoginItemState.RequiresApproval,
        _ => LoginItemState.Unavailable,
    };

    /// <summary>
    /// The location is reclassified from the executable path on every read, not cached.
    /// </summary>
    public LaunchLocation Location =>
        Map(LaunchLocationClassifier.Classify(_executablePath));

    public void SetEnabled(bool enabled) =>
        ThrowUnlessDone(enabled ? _login.Enable() : _login.Disable());

    /// <summary>
    /// Each location maps to the model's of the same name; an unrecognized one maps to Network, so
    /// the portable model never sees a platform value it cannot name, nor takes it for Normal.
    /// </summary>
    internal static LaunchLocation Map(Windows.Platform.Startup.LaunchLocation location) =>
        location switch
        {
            Windows.Platform.Startup.LaunchLocation.Normal => LaunchLocation.Normal,
            Windows.Platform.Startup.LaunchLocation.Temporary => LaunchLocation.Temporary,
            Windows.Platform.Startup.LaunchLocation.Removable => LaunchLocation.Removable,
            _ => LaunchLocation.Network,
        };

    // A refusal of the setting is an answer; anything else is a failure worth telling.
    internal static void ThrowUnlessDone(LaunchAtLoginResult result)
    {
        switch (result.Outcome)
        {
            case LaunchAtLoginOutcome.Done:
                return;
            // The message embeds the platform location's enum name, for example "Removable".
            case LaunchAtLoginOutcome.Refused:
                throw new InvalidOperationException(
                    $"Evlebex runs from a {result.Location} location, so it cannot start with Windows.");
            // Every other outcome becomes an IOException that carries the Win32 error code as its
            // HResult.
            default:
                throw new IOException(
                    "Windows did not let Evlebex change its login entry.", result.ErrorCode);
        }
    }
}
