namespace Evlebex.App.Model;

/// <summary>Shows the shell's own alerts.</summary>
public interface IAlertPresenter
{
    /// <summary>Shows the alert and returns the zero-based index of the button chosen.</summary>
    int Show(AlertSpec alert);
}

/// <summary>What an alert says and which buttons it offers.</summary>
public sealed record AlertSpec(string Title, string Message, AlertStyle Style, IReadOnlyList<AlertButton> Buttons)
{
    /// <summary>The first default button; the first button when none is marked.</summary>
    public int DefaultIndex => Math.Max(0, Buttons.ToList().FindIndex(button => button.IsDefault));

    /// <summary>The first cancel button, which Escape presses; null when none is marked.</summary>
    public int? EscapeIndex => Buttons.ToList().FindIndex(button => button.IsCancel) is var index and >= 0 ? index : null;
}

/// <summary>One button of an alert.</summary>
public sealed record AlertButton(string Text, bool IsDefault, bool IsCancel);

/// <summary>How serious an alert is.</summary>
public enum AlertStyle
{
    Information,
    Warning,
    Critical
}

/// <summary>The button indexes that <see cref="IAlertPresenter.Show"/> returns.</summary>
public static class AlertOutcome
{
    /// <summary>The first button.</summary>
    public const int Primary = 0;
}
