using System.Windows.Media;
using System.Windows.Media.Imaging;
using Wpf.Ui.Controls;

namespace Evlebex.App;

/// <summary>
///     WPF chooses how many bytes of the .ico it decodes, so the size is chosen
///     here. Without this the title bar and dialog always get the largest image
///     and have to resample it every frame.
/// </summary>
internal static class AppIcon
{
    private static readonly Uri IconUri = AppResources.Uri("Resources/Icons/Evlebex.ico");

    internal static ImageSource WindowIcon => BitmapFrame.Create(IconUri);

    internal static IconElement TitleBarIcon(double dpiScale) =>
        new ImageIcon
        {
            Source = Frame((int)Math.Ceiling(16 * dpiScale)),
            Width = 16,
            Height = 16,
        };

    /// <param name="epx">Size the window lays it out at, before its DPI scaling.</param>
    internal static ImageSource Header(double epx, double dpiScale) =>
        Frame((int)Math.Ceiling(epx * dpiScale));

    /// <summary>
    ///     The smallest image that is not smaller than the requested size, so it is
    ///     scaled down at most; and the largest one, when none is big enough.
    /// </summary>
    private static BitmapFrame Frame(int pixels)
    {
        // The .ico is decoded again on every call; OnLoad reads it fully and then releases the
        // stream.
        var frames = BitmapDecoder.Create(
            IconUri,
            BitmapCreateOptions.None,
            BitmapCacheOption.OnLoad
        ).Frames;
        // CRITICAL: a .ico may hold the same size twice; defining "the next size up"
        // on that gives one of them a successor that does not exist.
        return frames
                   .Where(candidate => candidate.PixelWidth >= pixels)
                   .OrderBy(candidate => candidate.PixelWidth)
                   .FirstOrDefault()
               ?? frames.OrderBy(candidate => candidate.PixelWidth).Last();
    }
}
