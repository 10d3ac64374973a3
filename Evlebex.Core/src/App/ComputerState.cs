using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;

namespace Evlebex.Core.App;

/// <summary>
/// The state of a computer-device handoff (spec §12.23).
/// </summary>
/// <param name="TypingEnabled">Whether key injection is enabled.</param>
/// <param name="Mode">The handoff mode.</param>
/// <param name="DeviceEnabled">Whether the device is enabled, as opposed to paused.</param>
/// <param name="TemplateHasQuantity">Whether the template carries a quantity segment, or <c>null</c> when unknown.</param>
/// <param name="Issue">The acknowledgement's reason when one exists.</param>
public sealed record ComputerState(bool TypingEnabled, OutputMode Mode, bool DeviceEnabled, bool? TemplateHasQuantity = null, AckReason? Issue = null);
