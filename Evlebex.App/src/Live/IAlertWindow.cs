using Evlebex.AppModel.Platform;

namespace Evlebex.App.Live;

/// <summary>One alert dialog as <see cref="AlertPresenter"/> queues it: shown, then answered once.</summary>
internal interface IAlertWindow
{
    /// <summary>Raised when the dialog closes, with the choice it recorded.</summary>
    event EventHandler<AlertChoice>? Answered;

    void Show();
}
