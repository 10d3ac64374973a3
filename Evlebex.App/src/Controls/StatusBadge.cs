using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Wpf.Ui.Controls;

namespace Evlebex.App.Controls;

/// <summary>A round badge in a tint with a symbol on it; it pulses while something is under way.</summary>
public class StatusBadge : Border
{
    /// <summary>
    /// The callback is what copies the value onto the inner glyph; SymbolIcon is never bound to
    /// this property.
    /// </summary>
    public static readonly DependencyProperty SymbolProperty =
        DependencyProperty.Register(nameof(Symbol), typeof(SymbolRegular), typeof(StatusBadge),
            new PropertyMetadata(SymbolRegular.Empty, (d, e) => ((StatusBadge)d)._glyph.Symbol = (SymbolRegular)e.NewValue));

    public static readonly DependencyProperty FilledProperty =
        DependencyProperty.Register(nameof(Filled), typeof(bool), typeof(StatusBadge),
            new PropertyMetadata(false, (d, e) => ((StatusBadge)d)._glyph.Filled = (bool)e.NewValue));

    public static readonly DependencyProperty TintProperty =
        DependencyProperty.Register(nameof(Tint), typeof(BadgeTint), typeof(StatusBadge),
            new PropertyMetadata(BadgeTint.Accent, (d, _) => ((StatusBadge)d).ApplyTint()));

    public static readonly DependencyProperty PulsesProperty =
        DependencyProperty.Register(nameof(Pulses), typeof(bool), typeof(StatusBadge),
            new PropertyMetadata(false, (d, _) => ((StatusBadge)d).ApplyPulse()));

    private readonly SymbolIcon _glyph = new() { FontSize = 20, Foreground = Brushes.White };

    public StatusBadge()
    {
        Width = 40;
        Height = 40;
        // A radius of half the 40 width and height makes the corners meet, so the badge draws as a
        // circle.
        CornerRadius = new CornerRadius(20);
        _glyph.HorizontalAlignment = HorizontalAlignment.Center;
        _glyph.VerticalAlignment = VerticalAlignment.Center;
        Child = _glyph;
        // WPF does not call the changed callback for a default value, so the default Accent tint
        // has to be applied here by hand.
        ApplyTint();
    }

    /// <summary>The glyph on the badge.</summary>
    public SymbolRegular Symbol
    {
        get => (SymbolRegular)GetValue(SymbolProperty);
        set => SetValue(SymbolProperty, value);
    }

    /// <summary>Whether the glyph is drawn filled.</summary>
    public bool Filled
    {
        get => (bool)GetValue(FilledProperty);
        set => SetValue(FilledProperty, value);
    }

    /// <summary>The badge colour.</summary>
    public BadgeTint Tint
    {
        get => (BadgeTint)GetValue(TintProperty);
        set => SetValue(TintProperty, value);
    }

    /// <summary>Whether the badge pulses, while something is under way.</summary>
    public bool Pulses
    {
        get => (bool)GetValue(PulsesProperty);
        set => SetValue(PulsesProperty, value);
    }

    /// <summary>
    /// A resource reference rather than a fixed brush, so the background follows the tint resource
    /// if it is replaced at run time.
    /// </summary>
    private void ApplyTint() => SetResourceReference(BackgroundProperty, Tints.ResourceKey(Tint));

    /// <summary>
    /// Fades 1 to 0.45 in 0.9 s and back, so a full pulse takes 1.8 s. Passing null removes the
    /// animation, and Opacity returns to its own value.
    /// </summary>
    private void ApplyPulse() => BeginAnimation(OpacityProperty, Pulses
        ? new DoubleAnimation(1, 0.45, TimeSpan.FromSeconds(0.9)) { AutoReverse = true, RepeatBehavior = RepeatBehavior.Forever }
        : null);
}
