namespace Evlebex.Windows.Input;

using System;
using Evlebex.Core.Typing;
using Evlebex.Windows.Input.Clipboard;
using Evlebex.Windows.Input.InputMethods;
using Evlebex.Windows.Input.Keyboard;

/// <summary>Per-channel option bag for the Windows input channels.</summary>
public sealed record WindowsInputOptions
{
    /// <summary>Gets options for the keyboard injector channel.</summary>
    public KeyInjectorOptions Injector { get; init; } = new KeyInjectorOptions();

    /// <summary>Gets options for the clipboard-paste channel.</summary>
    public ClipboardOptions Clipboard { get; init; } = new ClipboardOptions();

    /// <summary>Gets options for the IME channel.</summary>
    public InputMethodOptions InputMethods { get; init; } = new InputMethodOptions();

    /// <summary>Gets options forwarded to the text engine.</summary>
    public TypingEngineOptions Engine { get; init; } = default!;

    /// <summary>
    /// Gets the delay the clipboard channel waits before restoring the prior clipboard.
    /// </summary>
    public TimeSpan? ClipboardRestoreDelay { get; init; }
}
