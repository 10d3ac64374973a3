namespace Evlebex.App.Hud;

/// <summary>Where the HUD is drawn; <see cref="HudCoordinator"/> decides what and when.</summary>
public interface IHudSurface
{
    /// <summary>Raised when the user presses Cancel.</summary>
    event EventHandler? CancelClicked;

    /// <summary>Shows content, announcing it.</summary>
    void Present(HudContent content);

    /// <summary>Replaces the content already shown, without announcing it again.</summary>
    void Update(HudContent content);

    /// <summary>Hides the HUD.</summary>
    void Dismiss();
}
