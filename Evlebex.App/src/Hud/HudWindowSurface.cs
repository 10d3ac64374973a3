using Evlebex.App.Views;

namespace Evlebex.App.Hud;

/// <summary>The HUD's surface over <see cref="HudWindow"/>, created when it is first shown.</summary>
public sealed class HudWindowSurface : IHudSurface, IDisposable
{
    private HudWindow? _window;

    public event EventHandler? CancelClicked;

    internal HudWindow? Window => _window;

    public void Present(HudContent content) => EnsureWindow().Present(content);

    public void Update(HudContent content) => EnsureWindow().Update(content);

    /// <summary>
    /// Dismissing before anything was shown does nothing, and no window is created for it.
    /// </summary>
    public void Dismiss() => _window?.Dismiss();

    /// <summary>Closes the window, if there is one; the next presentation creates a new one.</summary>
    public void Dispose()
    {
        // After closing, the field is cleared so EnsureWindow builds a fresh window rather than
        // reusing a closed one.
        _window?.Close();
        _window = null;
    }

    private HudWindow EnsureWindow() => _window ??= Create();

    private HudWindow Create()
    {
        var window = new HudWindow();
        // The window's cancel is re-raised from the surface, so listeners never hold the window,
        // which can be replaced.
        window.CancelClicked += (_, _) => CancelClicked?.Invoke(this, EventArgs.Empty);
        return window;
    }
}
