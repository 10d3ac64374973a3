// Stands in for Wpf.Ui.Controls.SymbolIcon of the WPF-UI package. It draws the symbol from the
// Windows icon font (Segoe Fluent Icons, else Segoe MDL2 Assets); that font has no filled set, so
// Filled is kept but draws the same glyph.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Wpf.Ui.Controls;

/// <summary>An icon drawn from a <see cref="SymbolRegular"/> glyph.</summary>
public class SymbolIcon : IconElement
{
    private static readonly FontFamily IconFont = new("Segoe Fluent Icons, Segoe MDL2 Assets");

    /// <summary>Identifies <see cref="Symbol"/>.</summary>
    public static readonly DependencyProperty SymbolProperty =
        DependencyProperty.Register(nameof(Symbol), typeof(SymbolRegular), typeof(SymbolIcon), new PropertyMetadata(SymbolRegular.Empty));

    /// <summary>Identifies <see cref="Filled"/>.</summary>
    public static readonly DependencyProperty FilledProperty =
        DependencyProperty.Register(nameof(Filled), typeof(bool), typeof(SymbolIcon), new PropertyMetadata(false));

    /// <summary>Identifies <see cref="FontSize"/>.</summary>
    public static readonly DependencyProperty FontSizeProperty =
        TextBlock.FontSizeProperty.AddOwner(typeof(SymbolIcon));

    /// <summary>An empty icon.</summary>
    public SymbolIcon()
    {
    }

    /// <summary>An icon of <paramref name="symbol"/> at <paramref name="fontSize"/>.</summary>
    public SymbolIcon(SymbolRegular symbol, double fontSize = 14)
    {
        Symbol = symbol;
        FontSize = fontSize;
    }

    /// <summary>The glyph.</summary>
    public SymbolRegular Symbol
    {
        get => (SymbolRegular)GetValue(SymbolProperty);
        set => SetValue(SymbolProperty, value);
    }

    /// <summary>Whether the filled variant is asked for.</summary>
    public bool Filled
    {
        get => (bool)GetValue(FilledProperty);
        set => SetValue(FilledProperty, value);
    }

    /// <summary>The glyph's size.</summary>
    public double FontSize
    {
        get => (double)GetValue(FontSizeProperty);
        set => SetValue(FontSizeProperty, value);
    }

    /// <inheritdoc />
    protected override UIElement InitializeChildren()
    {
        var text = new TextBlock { FontFamily = IconFont, VerticalAlignment = VerticalAlignment.Center };
        text.SetBinding(TextBlock.TextProperty, new Binding(nameof(Symbol))
        {
            Source = this,
            Converter = GlyphConverter.Instance,
        });
        text.SetBinding(TextBlock.FontSizeProperty, new Binding(nameof(FontSize)) { Source = this });
        return text;
    }

    /// <summary>The symbol's code point as text; nothing for <see cref="SymbolRegular.Empty"/>.</summary>
    private sealed class GlyphConverter : IValueConverter
    {
        internal static readonly GlyphConverter Instance = new();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value is SymbolRegular symbol && symbol != SymbolRegular.Empty ? ((char)symbol).ToString() : "";

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
