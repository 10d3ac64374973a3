using Evlebex.Core.IO;
using Evlebex.Windows.Input;
using Evlebex.Windows.Platform.Discovery;
using Evlebex.Windows.Platform.Hotkeys;
using Evlebex.Windows.Platform.Power;

namespace Evlebex.Windows.Host;

/// <summary>
/// The native adapters the app model does not own: the Windows input services
/// (<see cref="WindowsInputServices"/>), the power and advertising wrappers, and the file
/// system. Bundling them keeps <c>WindowsAppHost</c> to the security, packaging, and
/// telemetry roots.
/// </summary>
internal sealed record HostServices(
    WindowsInputServices Input,
    KeepAwake KeepAwake,
    GlobalHotkey Hotkey,
    DnsSdAdvertiser Advertiser,
    ICsvFileSystem CsvFiles);
