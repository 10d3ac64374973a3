/*
 * Declares the window and thread queries that the focus checks rely on, so the checks can run
 * against a substitute. TrySendMessage takes a timeout and returns the reply through result.
 */
namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// The window and thread facts the guard needs.
/// </summary>
internal interface IWindowApi
{
    nint GetForegroundWindow();

    WindowOwner GetOwner(nint window);

    ThreadFocus GetThreadFocus(uint threadId);

    nint GetRoot(nint window);

    nint GetRootOwner(nint window);

    string GetClassName(nint window);

    IReadOnlyList<nint> GetDescendants(nint window);

    nint GetKeyboardLayout(uint threadId);

    uint GetStyle(nint window);

    bool TrySendMessage(nint window, uint message, nuint wParam, nint lParam, TimeSpan timeout, out nint result);
}
