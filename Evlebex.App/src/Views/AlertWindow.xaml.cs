using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Evlebex.App.Model;
using Evlebex.App.Native;
using Wpf.Ui.Controls;

namespace Evlebex.App.Views;

/// <summary>The native alert dialog. It returns the chosen button's zero-based index. Escape picks the alert's escape target.</summary>
public partial class AlertWindow : FluentWindow
{
    private readonly AlertSpec _alert;
    private readonly List<Button> _buttons = new();
    private int? _choice;

    /// <summary>Builds the dialog for <paramref name="alert"/>: its title, message, badge and one button per choice.</summary>
    public AlertWindow(AlertSpec alert)
    {
        ArgumentNullException.ThrowIfNull(alert);
        _alert = alert;
        InitializeComponent();
        Title = alert.Title;
        TitleBar.Title = alert.Title;
        Headline.Text = alert.Title;
        Message.Text = alert.Message;
        (Badge.Symbol, Badge.Tint) = alert.Style switch
        {
            AlertStyle.Critical => (SymbolRegular.ErrorCircle24, Controls.BadgeTint.Danger),
            AlertStyle.Warning => (SymbolRegular.ExclamationTriangle24, Controls.BadgeTint.Warning),
            _ => (SymbolRegular.Info24, Controls.BadgeTint.Accent),
        };
        for (var index = 0; index < alert.Buttons.Count; index++)
        {
            var chosen = index;
            var button = new Button
            {
                Content = alert.Buttons[index].Text,
                IsDefault = index == alert.DefaultIndex,
                Margin = new Thickness(8, 0, 0, 0),
                Padding = new Thickness(12, 4, 12, 4),
            };
            button.Click += (_, _) => Choose(chosen);
            _buttons.Add(button);
            Buttons.Children.Add(button);
        }
    }

    /// <summary>Whether a button was chosen; a close by the title bar leaves it false.</summary>
    public bool HasChoice => _choice is not null;

    /// <summary>The chosen button's zero-based index. If the window closes without a choice, this is the escape target, or else the default.</summary>
    public int Choice => _choice ?? _alert.EscapeIndex ?? _alert.DefaultIndex;

    internal IReadOnlyList<Button> ButtonControls => _buttons;

    internal void Choose(int index)
    {
        _choice = index;
        Close();
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Escape is handled only when the alert names an escape target; otherwise the key passes
        // on.
        if (e.Key == Key.Escape && _alert.EscapeIndex is { } escape)
        {
            e.Handled = true; // Escape presses the escape target
            Choose(escape);
        }
    }
}

/// <summary>Shows each alert as a modal <see cref="AlertWindow"/>. The given window owns it while that window is visible.</summary>
public sealed class WindowAlertPresenter : IAlertPresenter
{
    private readonly Func<Window?> _owner;

    public WindowAlertPresenter(Func<Window?> owner) => _owner = owner;

    public int Show(AlertSpec alert)
    {
        var owner = _owner();
        var window = new AlertWindow(alert);
        // An owner that is hidden would hide or misplace the modal, so it is used only while
        // visible.
        if (owner is { IsVisible: true })
        {
            window.Owner = owner;
        }

        // Blocks until the window closes, so Choice is final when it is read.
        window.ShowDialog();
        return window.Choice;
    }
}
