/*
 * Declares the keyboard-layout lookups used for typing. Each takes a layout handle except
 * GetToggles, which reads Caps Lock and Scroll Lock.
 */
namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// Keyboard layout queries.
/// </summary>
internal interface ILayoutApi
{
    short VkKeyScan(char character, nint layout);

    int ToUnicodeKeepingState(ushort virtualKey, ushort scanCode, ReadOnlySpan<byte> keyState, Span<char> buffer, nint layout);

    ushort ScanCodeOf(ushort virtualKey, nint layout);

    (bool CapsLock, bool ScrollLock) GetToggles();
}
