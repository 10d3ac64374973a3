using System.Windows;
using System.Windows.Shapes;

namespace Evlebex.App.Controls;

/// <summary>A small round dot in a <see cref="DotTint"/>, beside a status line.</summary>
public class StatusDot : FrameworkElement
{
    public static readonly DependencyProperty TintProperty =
        DependencyProperty.Register(nameof(Tint), typeof(DotTint), typeof(StatusDot),
            new PropertyMetadata(DotTint.Neutral, (d, _) => ((StatusDot)d).ApplyTint()));

    private readonly Ellipse _dot = new();

    public StatusDot()
    {
        Width = 8;
        Height = 8;
        // This call and the two overrides below are the only way the ellipse gets drawn.
        // GetVisualChild ignores the index because the count is always 1.
        AddVisualChild(_dot);
        // The callback does not fire for the default Neutral tint.
        ApplyTint();
    }

    /// <summary>The dot colour.</summary>
    public DotTint Tint
    {
        get => (DotTint)GetValue(TintProperty);
        set => SetValue(TintProperty, value);
    }

    protected override int VisualChildrenCount => 1;

    protected override System.Windows.Media.Visual GetVisualChild(int index) => _dot;

    protected override Size ArrangeOverride(Size finalSize)
    {
        // The ellipse fills the arranged size, which is 8 by 8 unless the layout changes it.
        _dot.Arrange(new Rect(finalSize));
        return finalSize;
    }

    private void ApplyTint() => _dot.SetResourceReference(Shape.FillProperty, Tints.ResourceKey(Tint));
}
