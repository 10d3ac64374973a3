/*
 * Holds the values that describe a keyboard target and its IME state, and classifies a layout
 * handle as an input method, either from the handle's own bits, from a TSF profile, or from the
 * language ID as a fallback.
 */
namespace Evlebex.Windows.Input.InputMethods
{
    internal readonly record struct ImeMode(bool IsOpen, int Conversion);

    internal sealed record TsfProfile(bool IsInputProcessor, ushort LanguageId, string Id, string? Description);

    internal readonly record struct ImeTarget(nint Window, uint ThreadId, nint Layout);

    internal static class ImeClassifier
    {
        public const int NativeMode = 1;
        public const int KatakanaMode = 2;
        public const int AlphanumericMode = 0;

        /// <summary>
        /// Checks the top nibble of the handle's high word; for example 0xE0010411 shifts to
        /// 0xE001, which masks to 0xE000, so the result is true.
        /// </summary>
        public static bool IsInputMethodLayout(nint layout) => (layout >> 16 & 0xF000) == 0xE000;

        public static ushort LanguageOf(nint layout) => (ushort)(layout & 0xFFFF);

        /// <summary>
        /// Masking with 0x3FF keeps the primary language ID of the layout's language.
        /// </summary>
        public static bool IsCompositionLanguage(nint layout) =>
            (LanguageOf(layout) & 0x3FF) is 0x04 or 0x11 or 0x12;

        public static bool IsInputMethod(nint layout, TsfProfile? profile)
        {
            if (IsInputMethodLayout(layout))
            {
                return true;
            }

            return profile is not null
                ? profile.IsInputProcessor && profile.LanguageId == LanguageOf(layout)
                : IsCompositionLanguage(layout);
        }

        /// <summary>
        /// A layout that is not an input method is always ASCII-capable. An IME with an unknown
        /// mode is not. A closed IME is capable, and an open one is capable only if neither flag
        /// bit is set, so Conversion 3 gives false and 0 gives true.
        /// </summary>
        public static bool IsAsciiCapable(bool isInputMethod, ImeMode? mode) =>
            !isInputMethod || mode is { } value && (!value.IsOpen || (value.Conversion & (NativeMode | KatakanaMode)) == 0);
    }
}
