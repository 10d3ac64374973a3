using Evlebex.AppModel.Platform;
using Evlebex.Core.Pipeline;

namespace Evlebex.Windows.Host;

/// The presenters the app shows the user through.
///
/// They are known once the front end exists, so the host takes them rather than carrying its own.
public sealed record HostPresenters
{
    /// The UI thread's dispatcher.
    public required IUiDispatcher Dispatcher { get; init; }

    /// Alert windows.
    public required IAlertPresenter Alerts { get; init; }

    /// The HUD shown while typing output.
    public required IHudPresenter Hud { get; init; }

    /// Pairing and failure notices.
    public required INoticePresenter Notices { get; init; }
}
