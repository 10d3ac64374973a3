// Stands in for Wpf.Ui.Controls.IconElement of the WPF-UI package.
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Wpf.Ui.Controls;

/// <summary>The base of icons: one element drawn in the icon's place, in its foreground.</summary>
public abstract class IconElement : FrameworkElement
{
    /// <summary>Identifies <see cref="Foreground"/>; the same property as <c>Control.Foreground</c>.</summary>
    public static readonly DependencyProperty ForegroundProperty =
        TextElement.ForegroundProperty.AddOwner(
            typeof(IconElement),
            new FrameworkPropertyMetadata(SystemColors.ControlTextBrush, FrameworkPropertyMetadataOptions.Inherits));

    private UIElement? _child;

    /// <summary>The brush the icon is drawn in.</summary>
    public Brush Foreground
    {
        get => (Brush)GetValue(ForegroundProperty);
        set => SetValue(ForegroundProperty, value);
    }

    /// <summary>The element that draws the icon, created once.</summary>
    protected abstract UIElement InitializeChildren();

    private UIElement Child
    {
        get
        {
            if (_child is null)
            {
                _child = InitializeChildren();
                AddVisualChild(_child);
                AddLogicalChild(_child);
            }

            return _child;
        }
    }

    /// <inheritdoc />
    protected override int VisualChildrenCount => 1;

    /// <inheritdoc />
    protected override Visual GetVisualChild(int index) =>
        index == 0 ? Child : throw new ArgumentOutOfRangeException(nameof(index));

    /// <inheritdoc />
    protected override Size MeasureOverride(Size availableSize)
    {
        Child.Measure(availableSize);
        return Child.DesiredSize;
    }

    /// <inheritdoc />
    protected override Size ArrangeOverride(Size finalSize)
    {
        Child.Arrange(new Rect(finalSize));
        return finalSize;
    }
}
