using System.Collections.Concurrent;
using System.IO;

using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.WindowsAndMessaging;

namespace Evlebex.App.Tray;

/// <summary>
/// Builds the notification-area icon for a state, picking the frame closest to the size the taskbar
/// asks for and the file matching its theme.
/// </summary>
internal static class TrayIconFactory
{
    /// <summary>Each icon file is parsed once; every build afterwards is a cache hit.</summary>
    private static readonly ConcurrentDictionary<string, IcoFile> Files = new(StringComparer.Ordinal);

    /// <summary>Builds a new HICON for <paramref name="state"/>. The caller owns it and destroys it.</summary>
    internal static unsafe nint Create(TrayVisualState state, bool lightTaskbar, int size)
    {
        // Files are keyed by name, so each theme and state file is parsed once and shared by every
        // later build.
        var file = Files.GetOrAdd(TrayVisualStates.FileName(state, lightTaskbar), Load);
        var frame = file.Choose(size);
        ReadOnlySpan<byte> encoded = file.Bytes(frame);
        // The frame bytes are pinned just for the call; the icon built from them does not keep
        // this pointer.
        fixed (byte* encodedBytes = &encoded.GetPinnableReference())
        {
            // The frame is asked for at the size the notification area uses.
            return (nint)PInvoke.CreateIconFromResourceEx(
                encodedBytes,
                (uint)encoded.Length,
                true,
                0x00030000,
                size,
                size,
                IMAGE_FLAGS.LR_DEFAULTCOLOR).Value;
        }
    }

    private static IcoFile Load(string name)
    {
        // A missing resource fails loudly rather than leaving the tray without an icon.
        var info = System.Windows.Application.GetResourceStream(AppResources.Uri("Resources/Icons/" + name))
            ?? throw new FileNotFoundException($"The tray icon {name} is not part of the app.");
        using (info.Stream)
        {
            using var memory = new MemoryStream();
            info.Stream.CopyTo(memory);
            return IcoFile.Parse(memory.ToArray());
        }
    }
}
