// Stands in for Wpf.Ui.Controls.InfoBadge and InfoBadgeSeverity of the WPF-UI package.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Wpf.Ui.Controls;

/// <summary>How an <see cref="InfoBadge"/> is tinted.</summary>
public enum InfoBadgeSeverity
{
    Attention,
    Informational,
    Success,
    Caution,
    Critical,
}

/// <summary>A small rounded badge showing a value, such as a count.</summary>
public class InfoBadge : Control
{
    /// <summary>Identifies <see cref="Value"/>.</summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(string), typeof(InfoBadge), new PropertyMetadata(""));

    /// <summary>Identifies <see cref="Severity"/>.</summary>
    public static readonly DependencyProperty SeverityProperty =
        DependencyProperty.Register(nameof(Severity), typeof(InfoBadgeSeverity), typeof(InfoBadge), new PropertyMetadata(InfoBadgeSeverity.Informational));

    static InfoBadge()
    {
        var border = new FrameworkElementFactory(typeof(Border));
        border.SetValue(Border.CornerRadiusProperty, new CornerRadius(8));
        border.SetValue(Border.PaddingProperty, new Thickness(6, 0, 6, 0));
        // Nothing in this template reads Severity, so every badge draws on the system highlight
        // brush whatever its tint; WPF-UI's own badge style colours the background by severity.
        border.SetValue(Border.BackgroundProperty, SystemColors.HighlightBrush);
        var text = new FrameworkElementFactory(typeof(TextBlock));
        text.SetValue(TextBlock.ForegroundProperty, SystemColors.HighlightTextBrush);
        text.SetValue(TextBlock.TextProperty, new TemplateBindingExtension(ValueProperty));
        border.AppendChild(text);
        TemplateProperty.OverrideMetadata(typeof(InfoBadge), new FrameworkPropertyMetadata(new ControlTemplate(typeof(InfoBadge)) { VisualTree = border }));
    }

    /// <summary>The text shown.</summary>
    public string Value
    {
        get => (string)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>The tint.</summary>
    public InfoBadgeSeverity Severity
    {
        get => (InfoBadgeSeverity)GetValue(SeverityProperty);
        set => SetValue(SeverityProperty, value);
    }
}
