using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using QRCoder;

namespace Evlebex.App.Views;

/// <summary>
/// Draws a pairing link as a QR code: one black square per dark module on a white field, quiet zone
/// included, as a vector image that stays sharp at any size. Anything but a non-empty string draws
/// nothing.
/// </summary>
public sealed class QrCodeConverter : IValueConverter
{
    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not string { Length: > 0 } link)
        {
            return null;
        }

        using QRCodeData data = QRCodeGenerator.GenerateQrCode(link, QRCodeGenerator.ECCLevel.M);
        var modules = data.ModuleMatrix;
        var size = modules.Count;
        var dark = new GeometryGroup();
        for (var row = 0; row < size; row++)
        {
            for (var column = 0; column < size; column++)
            {
                if (modules[row][column])
                {
                    dark.Children.Add(new RectangleGeometry(new Rect(column, row, 1, 1)));
                }
            }
        }

        var drawing = new DrawingGroup();
        drawing.Children.Add(new GeometryDrawing(Brushes.White, null, new RectangleGeometry(new Rect(0, 0, size, size))));
        drawing.Children.Add(new GeometryDrawing(Brushes.Black, null, dark));
        var image = new DrawingImage(drawing);
        image.Freeze();
        return image;
    }

    /// <summary>One-way only.</summary>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
