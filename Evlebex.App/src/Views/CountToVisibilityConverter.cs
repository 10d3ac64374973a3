/*
 * Maps an item count to visibility, so an empty-state placeholder shows only when the count is
 * zero.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Evlebex.AppModel;
using Wpf.Ui.Appearance;

namespace Evlebex.App.Views;

/// <summary>Visible when the count is zero and collapsed otherwise. Used for empty-state placeholders.</summary>
public sealed class CountToVisibilityConverter : IValueConverter
{
    public static CountToVisibilityConverter WhenZero { get; } = new();

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => value is int count && count == 0 ? Visibility.Visible : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
}
