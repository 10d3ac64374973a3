namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// How the input desktop is examined.
/// </summary>
internal interface ISecureDesktopApi
{
    /// <summary>
    /// Fails while a secure desktop, such as the sign-in screen, has input.
    /// </summary>
    bool CanOpenInputDesktop();

    bool InputDesktopIsOurs();

    bool IsSessionConnected();
}
