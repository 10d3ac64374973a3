namespace Evlebex.Windows.Input.InputMethods;

/// <summary>
/// How the IME conversion mode is read and set.
/// </summary>
internal interface IImeApi
{
    /// <summary>
    /// Null when there is no window to adjust.
    /// </summary>
    ImeTarget? GetTarget();

    TsfProfile? GetActiveProfile();

    nint GetImeWindow(nint window);

    ImeMode? GetMode(nint imeWindow);

    /// <summary>
    /// Conversion is a bit mask of IME conversion modes.
    /// </summary>
    bool SetConversionMode(nint imeWindow, int conversion);

    bool SetOpenStatus(nint imeWindow, bool open);

    nint GetLayout(uint threadId);

    IReadOnlyList<nint> GetInstalledLayouts();

    /// <summary>
    /// Only asks the window to switch layout; the window may refuse.
    /// </summary>
    bool RequestLayout(nint window, nint layout);

    string GetLanguageName(ushort languageId);
}
