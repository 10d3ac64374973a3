using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

/// <summary>The welcome window's content.</summary>
/// <remarks>
/// Owns the window reference because the rule is about the whole window:
/// "active" is the window activation, not just the section.
/// </remarks>
public partial class WelcomeView : UserControl
{
    Window? _window;

    /// <summary>The try-it field.</summary>
    internal Wpf.Ui.Controls.TextBox Field => TryItBox;

    public WelcomeView()
    {
        InitializeComponent();
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        // Focus, visibility and window activation each change the result, so all three events
        // recompute it; handling only focus would miss a field hidden while it stays focused.
        TryItBox.GotKeyboardFocus += (_, _) => UpdateFocus();
        TryItBox.LostKeyboardFocus += (_, _) => UpdateFocus();
        TryItBox.IsVisibleChanged += (_, _) => UpdateFocus();
    }

    void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Renders the header icon at the monitor's DPI scale, which is only known once the control
        // is in a loaded visual tree.
        Icon.Source = AppIcon.Header(64, VisualTreeHelper.GetDpi(this).DpiScaleX);
        // The owning window exists only after load, so the activation hooks are attached here, not
        // in the constructor.
        _window = Window.GetWindow(this);
        if (_window is not null)
        {
            _window.Activated += OnWindowActivationChanged;
            _window.Deactivated += OnWindowActivationChanged;
        }
        UpdateFocus();
    }

    /// <summary>
    /// Detaches from the window so a view that was unloaded neither receives activation events nor
    /// keeps reporting through the window's handlers.
    /// </summary>
    void OnUnloaded(object sender, RoutedEventArgs e)
    {
        if (_window is not null)
        {
            _window.Activated -= OnWindowActivationChanged;
            _window.Deactivated -= OnWindowActivationChanged;
            _window = null;
        }
        // With the window cleared, this always reports false, so the view model never keeps a
        // stale focused state after unload.
        UpdateFocus();
    }

    void OnWindowActivationChanged(object? sender, EventArgs e) => UpdateFocus();

    /// <summary>
    /// Tells the view model whether the field has keyboard focus, is visible, and sits in
    /// the active window.
    /// </summary>
    void UpdateFocus()
    {
        if (DataContext is WelcomeViewModel vm)
        {
            // Reads false when no window is known or it is inactive, so focus inside a background
            // window never counts.
            vm.FieldFocused = TryItBox.IsKeyboardFocused && TryItBox.IsVisible
                              && _window is { IsActive: true };
        }
    }
}
