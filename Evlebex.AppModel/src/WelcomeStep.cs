namespace Evlebex.AppModel;

/// <summary>The steps of the first-run welcome.</summary>
public enum WelcomeStep
{
    /// <summary>
    /// Network is the default value, so an unset step starts at the network step.
    /// </summary>
    Network,
    Pair,
    TryIt
}
