using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.UI.Accessibility;

namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// Asks UI Automation whether the focused element is a password box. Created, used and released on the
/// watchdog's multithreaded-apartment thread.
/// </summary>
internal sealed class Win32UiaPasswordClient : IUiaPasswordClient, IDisposable
{
    private unsafe IUIAutomation2* _automation;

    public static unsafe void InitializeThread() =>
        PInvoke.CoInitializeEx(null, COINIT.COINIT_MULTITHREADED);

    public static void UninitializeThread() => PInvoke.CoUninitialize();

    /// <summary>
    /// Creation failures are swallowed here so thread start-up continues; later calls retry
    /// through EnsureCreated.
    /// </summary>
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

    public unsafe bool IsFocusedElementPassword()
    {
        EnsureCreated();
        IUIAutomationElement* element;
        // No focused element, or a failed call, counts as not a password box.
        if (_automation->GetFocusedElement(&element).Failed || element == null)
        {
            return false;
        }

        try
        {
            BOOL isPassword;
            return element->get_CurrentIsPassword(&isPassword).Succeeded && isPassword;
        }
        finally
        {
            element->Release();
        }
    }

    public unsafe void Dispose()
    {
        if (_automation != null)
        {
            _automation->Release();
            _automation = null;
        }
    }

    private unsafe void EnsureCreated()
    {
        // Creation happens once; after success later calls reuse the object.
        if (_automation != null)
        {
            return;
        }

        // CUIAutomation8 is the class that serves IUIAutomation2.
        IUIAutomation2* automation;
        PInvoke.CoCreateInstance(in PInvoke.CLSID_CUIAutomation8, null, CLSCTX.CLSCTX_INPROC_SERVER, out automation)
            .ThrowOnFailure();
        _automation = automation;
    }
}
