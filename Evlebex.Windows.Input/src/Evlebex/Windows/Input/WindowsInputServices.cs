using Evlebex.Core.Pipeline;
using Evlebex.Core.Typing;
using Evlebex.Windows.Input.Clipboard;
using Evlebex.Windows.Input.Focus;
using Evlebex.Windows.Input.InputMethods;
using Evlebex.Windows.Input.Keyboard;
using Evlebex.Windows.Input.Timing;

namespace Evlebex.Windows.Input;

public sealed class WindowsInputServices : IDisposable
{
    private readonly Win32Clipboard _clipboard;

    public WindowsInputServices(IClock? clock = null, WindowsInputOptions? options = null)
    {
        // A null options object means defaults are used throughout.
        options ??= new WindowsInputOptions();
        Clock = clock ?? HighResolutionClock.Instance;
        _clipboard = new Win32Clipboard(options.Clipboard);

        var injector = new SendInputKeyInjector(options.Injector);
        WindowsFocusProbe? focusProbe = null;
        WindowsInputMethodController? inputMethods = null;
        // Anything built before a failure is disposed here and the exception rethrown, so a failed
        // constructor leaves nothing open.
        try
        {
            ClipboardSwap = new ClipboardSwap(_clipboard, Clock, options.ClipboardRestoreDelay);
            focusProbe = new WindowsFocusProbe();
            inputMethods = new WindowsInputMethodController(
                Clock,
                options.InputMethods,
                injector.Activity);
            TypingEngine = new WindowsTypingEngine(
                injector, ClipboardSwap, Clock, options.Engine);
        }
        catch
        {
            focusProbe?.Dispose();
            inputMethods?.Dispose();
            _clipboard.Dispose();
            throw;
        }

        // These are assigned only after every part is built, so a constructed instance always has
        // both set.
        FocusProbe = focusProbe;
        InputMethods = inputMethods;
    }

    public IClock Clock { get; }

    public WindowsFocusProbe FocusProbe { get; }

    public ITypingEngine TypingEngine { get; }

    public IInputMethodController InputMethods { get; }

    public ClipboardSwap ClipboardSwap { get; }

    public void Dispose()
    {
        // The clipboard is restored before it is disposed below. Reversing the order would restore
        // through a disposed clipboard.
        try
        {
            ClipboardSwap.RestoreNow();
        }
        catch (TypingFailureException)
        {
            // Shutdown must not throw.
        }

        (InputMethods as IDisposable)?.Dispose();
        FocusProbe.Dispose();
        _clipboard.Dispose();
    }
}
