using System.Runtime.CompilerServices;

namespace Evlebex.Windows.Platform.Firewall;

/// <summary>
/// Values combine as bits, so Private | Public is 6; None means no profile matched.
/// </summary>
[Flags]
public enum FirewallProfiles
{
    None = 0,
    Domain = 1,
    Private = 2,
    Public = 4
}

/// <summary>
/// CannotTell is kept apart from NotAllowed so an unreadable firewall state is not reported as a
/// block.
/// </summary>
public enum FirewallVerdict { Allowed, NotAllowed, CannotTell }
