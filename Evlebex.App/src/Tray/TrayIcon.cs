/*
 * Keeps one shell notification icon registered with Shell_NotifyIcon. Its callback target is an
 * invisible tool window created through HwndSource. Set stores the visual and tooltip, and Apply
 * builds a new icon handle for the window's DPI and the taskbar theme, then modifies or adds the
 * shell icon. WndProc turns version-4 callback messages into select, context-menu and double-click
 * events. It also re-applies the icon when the taskbar is recreated, the colour theme changes or
 * the display changes. The class owns each HICON returned by the factory and destroys the previous
 * one once the shell holds the new one.
 */
using System.Runtime.InteropServices;
using System.Windows.Interop;

using Microsoft.Win32;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;

using Window = System.Windows.Window;

namespace Evlebex.App.Tray;

/// <summary>
/// The one notification-area icon of the shell, hosted on a hidden window of its own.
/// </summary>
internal sealed class TrayIcon : IDisposable
{
    /// <summary>
    /// A message in the WM_APP range cannot clash with system messages.
    /// </summary>
    private const uint CallbackMessage = PInvoke.WM_APP + 1;
    private const int WmContextMenu = 0x007B;
    private const int WmLeftButtonDoubleClick = 0x0203;
    private const int WmSettingChange = 0x001A;
    private const int WmDisplayChange = 0x007E;
    private const int NotifySelect = (int)PInvoke.NIN_SELECT;
    private const int NotifyKeySelect = (int)PInvoke.NIN_KEYSELECT;
    /// <summary>
    /// This ID together with the window handle identifies the icon in every shell call.
    /// </summary>
    private const uint IconId = 1;

    private readonly HwndSource _source;
    private readonly uint _taskbarCreated;
    private readonly Func<TrayVisualState, bool, int, nint> _createIcon;
    private nint _icon;
    private TrayVisualState _state;
    private bool _added;
    private bool _disposed;
    private string _tooltip = "";

    internal TrayIcon(Func<TrayVisualState, bool, int, nint> createIcon)
    {
        ArgumentNullException.ThrowIfNull(createIcon);
        _createIcon = createIcon;

        // With zero size and style 0 the window is never shown, and WS_EX_TOOLWINDOW keeps it off
        // the taskbar.
        var parameters = new HwndSourceParameters("EvlebexTray", 0, 0)
        {
            WindowStyle = 0,
            ExtendedWindowStyle = (int)WINDOW_EX_STYLE.WS_EX_TOOLWINDOW,
        };
        _source = new HwndSource(parameters);
        _source.AddHook(WndProc);
        // Every process that registers this string gets the same message ID. The call returns 0 on
        // failure, which WndProc checks.
        _taskbarCreated = PInvoke.RegisterWindowMessage("TaskbarCreated");
    }

    internal event EventHandler<TrayClickEventArgs>? Selected;

    internal event EventHandler<TrayClickEventArgs>? ContextRequested;

    internal event EventHandler? DoubleClicked;

    internal event EventHandler? ThemeChanged;

    internal nint WindowHandle => _source.Handle;

    internal bool IsAdded => _added;

    internal void Set(TrayVisualState state, string tooltip)
    {
        _state = state;
        // szTip holds 128 UTF-16 characters, including the terminator. A 200-character tooltip is
        // cut to its first 127 characters, so the copy in Apply always fits.
        _tooltip = tooltip.Length is <= 127 ? tooltip : tooltip[..127];
        Apply();
    }

    internal unsafe PixelRect? GetRect()
    {
        var identifier = new NOTIFYICONIDENTIFIER
        {
            cbSize = (uint)sizeof(NOTIFYICONIDENTIFIER),
            hWnd = new HWND(_source.Handle),
            uID = IconId,
        };
        // Returns null when the shell reports failure; callers then fall back to the click point
        // or the origin.
        return PInvoke.Shell_NotifyIconGetRect(identifier, out var rect).Succeeded
            ? new PixelRect(rect.left, rect.top, rect.right, rect.bottom)
            : null;
    }

    public unsafe void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        if (_added)
        {
            var data = new NOTIFYICONDATAW
            {
                cbSize = (uint)sizeof(NOTIFYICONDATAW),
                hWnd = new HWND(_source.Handle),
                uID = IconId,
            };
            PInvoke.Shell_NotifyIcon(NOTIFY_ICON_MESSAGE.NIM_DELETE, data);
            _added = false;
        }

        // The handle is destroyed only after the shell icon has been deleted.
        ReleaseIcon();
        _source.RemoveHook(WndProc);
        _source.Dispose();
    }

    internal static unsafe bool IsTaskbarLight()
    {
        using var personalize = Registry.CurrentUser.OpenSubKey(
            @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize");
        // Light only when the value is the integer 1 and high contrast is off. A missing key or
        // value counts as dark.
        return personalize?.GetValue("SystemUsesLightTheme") is int light
            && light == 1
            && !System.Windows.SystemParameters.HighContrast;
    }

    private unsafe NOTIFYICONDATAW NewData() => new()
    {
        cbSize = (uint)sizeof(NOTIFYICONDATAW),
        hWnd = new HWND(_source.Handle),
        uID = IconId,
    };

    private unsafe void Apply()
    {
        var dpi = PInvoke.GetDpiForWindow(new HWND(_source.Handle));
        // Small-icon width at the window's DPI, commonly 16 pixels at 96 DPI.
        var size = PInvoke.GetSystemMetricsForDpi(SYSTEM_METRICS_INDEX.SM_CXSMICON, dpi);
        // The old handle stays alive until the shell has been given the new one.
        var previous = _icon;
        _icon = _createIcon(_state, IsTaskbarLight(), size);

        var flags = NOTIFY_ICON_DATA_FLAGS.NIF_MESSAGE | NOTIFY_ICON_DATA_FLAGS.NIF_ICON
            | NOTIFY_ICON_DATA_FLAGS.NIF_TIP | NOTIFY_ICON_DATA_FLAGS.NIF_SHOWTIP;
        var data = NewData();
        data.uFlags = flags;
        data.uCallbackMessage = CallbackMessage;
        data.hIcon = new HICON(_icon);
        // The new struct's szTip is zero-filled, so the text stays terminated after the copy.
        _tooltip.AsSpan().CopyTo(data.szTip.AsSpan());

        var message = _added ? NOTIFY_ICON_MESSAGE.NIM_MODIFY : NOTIFY_ICON_MESSAGE.NIM_ADD;
        var result = PInvoke.Shell_NotifyIcon(message, data);
        // If modify fails because the icon is gone, add is tried. If add fails because it already
        // exists, modify is tried.
        if (!result)
        {
            message = message == NOTIFY_ICON_MESSAGE.NIM_MODIFY ? NOTIFY_ICON_MESSAGE.NIM_ADD : NOTIFY_ICON_MESSAGE.NIM_MODIFY;
            result = PInvoke.Shell_NotifyIcon(message, data);
        }

        if (result && message == NOTIFY_ICON_MESSAGE.NIM_ADD)
        {
            // Version 4 gives the callback layout that WndProc decodes. It must be set again after
            // every add.
            data.Anonymous.uVersion = 4;
            PInvoke.Shell_NotifyIcon(NOTIFY_ICON_MESSAGE.NIM_SETVERSION, data);
        }

        // A failure leaves _added false, so the next Apply tries add first.
        _added = result;
        if (previous != nint.Zero)
        {
            PInvoke.DestroyIcon(new HICON(previous));
        }
    }

    private void ReleaseIcon()
    {
        if (_icon != nint.Zero)
        {
            PInvoke.DestroyIcon(new HICON(_icon));
            _icon = nint.Zero;
        }
    }

    private nint WndProc(nint hwnd, int message, nint wParam, nint lParam, ref bool handled)
    {
        if (message == (int)CallbackMessage)
        {
            // Under version 4 the low word of lParam is the event, and wParam holds x and y as
            // signed shorts. Example: wParam 0xFFF60064 gives x 100 and y -10, a point on a
            // monitor above the primary one.
            var shellMessage = (int)(lParam & 0xFFFF);
            var x = unchecked((short)(wParam & 0xFFFF));
            var y = unchecked((short)((long)wParam >> 16 & 0xFFFF));
            switch (shellMessage)
            {
                case WmContextMenu:
                    ContextRequested?.Invoke(this, new TrayClickEventArgs(x, y));
                    break;
                case WmLeftButtonDoubleClick:
                    DoubleClicked?.Invoke(this, EventArgs.Empty);
                    break;
                case NotifySelect:
                case NotifyKeySelect:
                    Selected?.Invoke(this, new TrayClickEventArgs(x, y));
                    break;
            }

            // Every callback is marked handled, including events not listed above such as mouse
            // moves.
            handled = true;
        }
        else if (message == _taskbarCreated && _taskbarCreated != 0)
        {
            // Explorer restarted and forgot every icon: add it again.
            _added = false;
            // With _added false, Apply sends NIM_ADD and sets version 4 again.
            Apply();
        }
        else if (message == WmSettingChange && lParam != nint.Zero
            && Marshal.PtrToStringUni(lParam) == "ImmersiveColorSet")
        {
            // Rebuilds the icon from the light or dark file, then tells listeners the theme
            // changed.
            Apply();
            ThemeChanged?.Invoke(this, EventArgs.Empty);
        }
        else if (message == WmDisplayChange && _added)
        {
            // Picks the icon size again for the new DPI, but only while the icon is registered.
            Apply();
        }

        // Other messages are not marked handled, so default processing continues.
        return nint.Zero;
    }
}
