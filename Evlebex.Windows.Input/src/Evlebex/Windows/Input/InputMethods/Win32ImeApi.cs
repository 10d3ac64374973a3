/*
 * Finds the focused window on the foreground window's thread and reads or changes its IME state.
 * It does so by sending control messages, each bounded by a timeout, to that window's default IME
 * window. The active TSF keyboard profile is read through a COM client whose calls run on an MTA
 * watchdog thread with a time limit. Layout switches are posted as requests, and the call does not
 * wait for them to take effect.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using Evlebex.Windows.Input.Focus;
using Evlebex.Windows.Input.Native;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.UI.Input.KeyboardAndMouse;
using Windows.Win32.UI.TextServices;

namespace Evlebex.Windows.Input.InputMethods
{
    internal sealed class Win32ImeApi : IImeApi, IDisposable
    {
        private const uint ImeControl = 0x283;
        private const uint GetConversionMode = 0x01;
        private const uint SetConversion = 0x02;
        private const uint GetOpenStatus = 0x05;
        private const uint SetOpenStatusCommand = 0x06;
        private const uint InputLangChangeRequest = 0x50;

        /// <summary>
        /// Bounds each blocking send so that an unresponsive target cannot stall the caller;
        /// GetMode sends twice, so it can take about twice this.
        /// </summary>
        private static readonly TimeSpan MessageTimeout = TimeSpan.FromMilliseconds(150);
        private static readonly TimeSpan TsfLimit = TimeSpan.FromMilliseconds(500);

        private readonly IWindowApi _windows;
        private readonly Win32TsfClient _client;
        private readonly MtaWatchdog _watchdog;

        public Win32ImeApi(IWindowApi windows)
        {
            _windows = windows;
            Win32TsfClient client = new();
            _client = client;
            // The start hook initializes COM before creating objects. The end hook releases them
            // before calling CoUninitialize, because releasing COM pointers after uninitializing
            // is not valid.
            _watchdog = new MtaWatchdog(
                onThreadStart: () =>
                {
                    Win32TsfClient.InitializeThread();
                    // Prepare swallows creation failures so the thread still starts, and a later
                    // GetActiveKeyboardProfile tries creation again.
                    client.Prepare();
                },
                onThreadEnd: () =>
                {
                    client.Dispose();
                    Win32TsfClient.UninitializeThread();
                });
        }

        public ImeTarget? GetTarget()
        {
            nint window = _windows.GetForegroundWindow();
            if (window == 0)
            {
                return null;
            }

            // Looks up the focus of the foreground window's owning thread, falls back to the
            // foreground window itself, and then takes the thread and layout from whichever window
            // was chosen.
            ThreadFocus focus = _windows.GetThreadFocus(_windows.GetOwner(window).ThreadId);
            nint target = focus.FocusWindow != 0 ? focus.FocusWindow : window;
            uint threadId = _windows.GetOwner(target).ThreadId;
            return threadId is 0 ? null : new ImeTarget(target, threadId, _windows.GetKeyboardLayout(threadId));
        }

        public TsfProfile? GetActiveProfile() =>
            _watchdog.TryRun(_client.GetActiveKeyboardProfile, TsfLimit, out TsfProfile? profile) ? profile : null;

        public nint GetImeWindow(nint window) =>
            PInvoke.ImmGetDefaultIMEWnd(new HWND(window));

        public ImeMode? GetMode(nint imeWindow)
        {
            // Short-circuits, so a zero window sends nothing, and a failure of either send returns
            // null instead of a half-filled mode.
            if (imeWindow == 0 ||
                !_windows.TrySendMessage(imeWindow, ImeControl, GetOpenStatus, 0, MessageTimeout, out nint status) ||
                !_windows.TrySendMessage(imeWindow, ImeControl, GetConversionMode, 0, MessageTimeout, out nint conversion))
            {
                return null;
            }

            // Any nonzero open status counts as open.
            return new ImeMode(status != nint.Zero, (int)conversion);
        }

        /// <summary>
        /// True only for a nonzero window and a send that completed in time; the message's own
        /// result is discarded.
        /// </summary>
        public bool SetConversionMode(nint imeWindow, int conversion) =>
            imeWindow != 0 && _windows.TrySendMessage(
                imeWindow, ImeControl, SetConversion, conversion, MessageTimeout, out _);

        public bool SetOpenStatus(nint imeWindow, bool open) =>
            imeWindow != 0 && _windows.TrySendMessage(
                imeWindow, ImeControl, SetOpenStatusCommand, open ? 1 : 0, MessageTimeout, out _);

        public nint GetLayout(uint threadId) => _windows.GetKeyboardLayout(threadId);

        public unsafe IReadOnlyList<nint> GetInstalledLayouts()
        {
            // The first call, with a zero size, returns the count. The list can shrink before the
            // second call fills the buffer, so only the entries actually written are kept.
            int count = PInvoke.GetKeyboardLayoutList(0, null);
            if (count <= 0)
            {
                return Array.Empty<nint>();
            }

            HKL[] buffer = new HKL[count];
            fixed (HKL* layouts = buffer)
            {
                int written = PInvoke.GetKeyboardLayoutList(count, layouts);
                return [.. buffer.Take(written).Select(layout => (nint)layout.Value)];
            }
        }


        /// <summary>
        /// Success only means the request was queued, not that the layout changed; compare
        /// GetLayout afterwards to confirm.
        /// </summary>
        public bool RequestLayout(nint window, nint layout) =>
            PInvoke.PostMessage(
                new HWND(window), InputLangChangeRequest, new nuint(0), new LPARAM(layout));

        public string GetLanguageName(ushort languageId)
        {
            try
            {
                // An ID with no matching culture yields an empty name.
                return CultureInfo.GetCultureInfo(languageId).DisplayName;
            }
            catch (CultureNotFoundException)
            {
                return string.Empty;
            }
        }

        public void Dispose() => _watchdog.Dispose();
    }

    internal sealed class Win32TsfClient : IDisposable
    {
        /// <summary>
        /// Value of dwProfileType for a text input processor; any other type is treated as a plain
        /// keyboard layout.
        /// </summary>
        private const uint InputProcessorProfileType = 1;

        private unsafe ITfInputProcessorProfileMgr* _manager;
        private unsafe ITfInputProcessorProfiles* _profiles;

        public static unsafe void InitializeThread() =>
            PInvoke.CoInitializeEx(null, COINIT.COINIT_MULTITHREADED);

        public static void UninitializeThread() => PInvoke.CoUninitialize();

        public void Prepare()
        {
            try
            {
                EnsureCreated();
            }
            catch (COMException)
            {
            }
        }

        /// <summary>
        /// Id joins the class ID and profile GUID in braced form, giving "{…}{…}", and a
        /// description is fetched only for input processors.
        /// </summary>
        public unsafe TsfProfile GetActiveKeyboardProfile()
        {
            EnsureCreated();
            TF_INPUTPROCESSORPROFILE profile;
            _manager->GetActiveProfile(in PInvoke.GUID_TFCAT_TIP_KEYBOARD, out profile);
            bool inputProcessor = profile.dwProfileType == InputProcessorProfileType;
            return new TsfProfile(
                inputProcessor,
                profile.langid,
                $"{profile.clsid:B}{profile.guidProfile:B}",
                inputProcessor ? Describe(profile) : null);
        }

        /// <summary>
        /// Nulls each pointer after release, so a second Dispose does nothing.
        /// </summary>
        public unsafe void Dispose()
        {
            if (_profiles != null)
            {
                _ = _profiles->Release();
                _profiles = null;
            }

            if (_manager != null)
            {
                _ = _manager->Release();
                _manager = null;
            }
        }

        private unsafe void EnsureCreated()
        {
            // A non-null manager means creation already succeeded; _profiles may still be null if
            // QueryInterface failed, which Describe handles.
            if (_manager != null)
            {
                return;
            }

            ITfInputProcessorProfileMgr* manager;
            // Throws on failure before _manager is assigned, so the next call retries creation.
            _ = PInvoke.CoCreateInstance(
                    in PInvoke.CLSID_TF_InputProcessorProfiles,
                    null,
                    CLSCTX.CLSCTX_INPROC_SERVER,
                    out manager)
                .ThrowOnFailure();
            _manager = manager;

            ITfInputProcessorProfiles* profiles;
            if (manager->QueryInterface(out profiles).Succeeded)
            {
                _profiles = profiles;
            }
        }

        private unsafe string? Describe(TF_INPUTPROCESSORPROFILE profile)
        {
            if (_profiles == null)
            {
                return null;
            }

            try
            {
                Guid clsid = profile.clsid;
                Guid guidProfile = profile.guidProfile;
                _profiles->GetLanguageProfileDescription(in clsid, profile.langid, in guidProfile, out SysFreeStringSafeHandle text);
                // Disposing the handle frees the BSTR after its text is copied into a managed
                // string.
                using (text)
                {
                    return Marshal.PtrToStringBSTR(text.DangerousGetHandle());
                }
            }
            catch (COMException)
            {
                return null;
            }
        }
    }
}
