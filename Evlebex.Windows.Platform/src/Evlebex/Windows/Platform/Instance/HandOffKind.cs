using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Threading;

namespace Evlebex.Windows.Platform.Instance;

/// <summary>What a second instance hands to the incumbent before it exits.</summary>
public enum HandOffKind
{
    /// <summary>Default launch: bring the existing app forward.</summary>
    Activate,

    /// <summary>The pairing shortcut/jump entry: bring the app forward AND
    /// open pairing.</summary>
    OpenPairing
}
