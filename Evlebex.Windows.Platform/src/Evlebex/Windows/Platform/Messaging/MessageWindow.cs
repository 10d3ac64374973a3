/*
 * Runs a message-only window on a dedicated background thread and lets other threads run code on
 * that thread synchronously. The constructor waits until Run has created the window or recorded
 * why it could not. Invoke queues a closure, posts WorkMessage to wake the pump, and blocks until
 * WindowProc drains the queue. Other messages go to the optional handler and then to
 * DefWindowProc. Dispose posts WM_CLOSE, which leads through WM_DESTROY to the quit message that
 * ends Run.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.LibraryLoader;
using Windows.Win32.UI.WindowsAndMessaging;

using Thread = System.Threading.Thread;

namespace Evlebex.Windows.Platform.Messaging;

/// <summary>
/// A private window whose procedure and lifetime belong to one dedicated thread. Other threads block until a callback has
/// completed, which preserves the caller's existing synchronous semantics without requiring COM message-loop plumbing.
/// </summary>
internal sealed partial class MessageWindow : IDisposable {
    private const uint WorkMessage = PInvoke.WM_APP;

    /// <summary>
    /// The session-change message a window registered with WTSRegisterSessionNotification receives.
    /// </summary>
    public const uint WTSSessionChange = PInvoke.WM_WTSSESSION_CHANGE;

    private const string ClassName = "Evlebex.Windows.Platform.MessageWindow";

    /// <summary>A message-only window's parent: HWND_MESSAGE.</summary>
    private static readonly HWND MessageOnly = (HWND)(-3);

    /// <summary>
    /// WindowProc is static and receives no instance, so each window thread records its owner here.
    /// The procedure runs on the thread that created the window, where this field holds that owner.
    /// </summary>
    [ThreadStatic] private static MessageWindow? s_running;

    private readonly ManualResetEventSlim _started = new();
    private readonly Thread _thread;
    private readonly ConcurrentQueue<Action> _work = new();
    private readonly MessageHandler? _handler;
    private HWND _window;
    private Exception? _startFailure;
    private int _disposed;

    public MessageWindow(string name, MessageHandler? handler = null) {
        _handler = handler;
        _thread = new Thread(Run) { Name = name, IsBackground = true };
        _thread.Start();
        // A start-up failure is rethrown on the constructing thread once the window thread has
        // exited.
        _started.Wait();
        if (_startFailure is not null) {
            _thread.Join();
            throw _startFailure;
        }
    }

    public delegate void MessageHandler(uint message, nuint wParam, nint lParam);

    public HWND Handle => _window;
    public bool IsOnThread => Thread.CurrentThread == _thread;

    public T Invoke<T>(Func<HWND, T> work) {
        ArgumentNullException.ThrowIfNull(work);
        // On the window thread the work runs inline, because queueing it and waiting would block
        // the only thread able to run it.
        if (IsOnThread) {
            return work(_window);
        }

        ObjectDisposedException.ThrowIf(Volatile.Read(ref _disposed) != 0, this);
        var result = default(T);
        Exception? failure = null;
        using var done = new ManualResetEventSlim();
        _work.Enqueue(() => {
            try {
                result = work(_window);
            } catch (Exception caught) {
                failure = caught;
            } finally {
                done.Set();
            }
        });
        // A failed post is treated as a closed window.
        if (!PInvoke.PostMessage(_window, WorkMessage, default, 0)) {
            throw new ObjectDisposedException(nameof(MessageWindow));
        }
        // Waiting in 50 ms slices lets the caller notice a window thread that has died instead of
        // blocking forever.
        while (!done.Wait(TimeSpan.FromMilliseconds(50))) {
            if (!_thread.IsAlive) {
                throw new ObjectDisposedException(nameof(MessageWindow));
            }
        }
        if (failure is not null) {
            // Rethrows the callback's exception on the caller with its original stack trace.
            ExceptionDispatchInfo.Capture(failure).Throw();
        }
        return result;
    }

    public bool Post(uint message, nuint wParam, nint lParam) {
        return PInvoke.PostMessage(_window, message, wParam, lParam);
    }

    public void Dispose() {
        if (Interlocked.Exchange(ref _disposed, 1) != 0) {
            return;
        }
        // Joining is skipped on the window thread itself, which could never see its own exit;
        // other threads wait up to five seconds.
        if (PInvoke.PostMessage(_window, PInvoke.WM_CLOSE, default, 0) && !IsOnThread) {
            _thread.Join(TimeSpan.FromSeconds(5));
        }
    }

    /// <summary>
    /// The window thread: creates the window, reports start-up to the constructor, then pumps messages
    /// until WM_CLOSE destroys the window and WM_DESTROY posts the quit message.
    /// </summary>
    private unsafe void Run() {
        s_running = this;
        try {
            fixed (char* className = ClassName) {
                var windowClass = new WNDCLASSEXW {
                    cbSize = (uint)sizeof(WNDCLASSEXW),
                    lpfnWndProc = &WindowProc,
                    hInstance = (HINSTANCE)(nint)PInvoke.GetModuleHandle(default(PCWSTR)).Value,
                    lpszClassName = className,
                };
                // Every message window of the process shares the class, so ERROR_CLASS_ALREADY_EXISTS
                // (1410) is not a failure.
                if (PInvoke.RegisterClassEx(in windowClass) == 0 && Marshal.GetLastPInvokeError() != (int)WIN32_ERROR.ERROR_CLASS_ALREADY_EXISTS) {
                    throw new Win32Exception(Marshal.GetLastPInvokeError());
                }
                _window = PInvoke.CreateWindowEx(default, className, className, default, 0, 0, 0, 0,
                    MessageOnly, default, windowClass.hInstance, null);
                if (_window.IsNull) {
                    throw new Win32Exception(Marshal.GetLastPInvokeError());
                }
            }
        } catch (Exception failure) {
            _startFailure = failure;
        } finally {
            _started.Set();
        }
        if (_startFailure is not null) {
            return;
        }
        // GetMessage gives 0 for WM_QUIT and -1 on error; both end the loop.
        while (PInvoke.GetMessage(out var message, default, 0, 0).Value > 0) {
            PInvoke.DispatchMessage(in message);
        }
    }

    private void RunQueuedWork() {
        // Drains the whole queue, so one WorkMessage may run several callbacks and a later
        // WorkMessage may find the queue empty.
        while (_work.TryDequeue(out var work)) {
            work();
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
    private static LRESULT WindowProc(HWND window, uint message, WPARAM wParam, LPARAM lParam) {
        var running = s_running;
        if (running is not null) {
            if (message == WorkMessage) {
                running.RunQueuedWork();
                return default;
            }
            if (message == PInvoke.WM_DESTROY) {
                PInvoke.PostQuitMessage(0);
                return default;
            }
            // The handler sees every message except WorkMessage and WM_DESTROY, and DefWindowProc
            // still processes each one afterwards; for example, WM_CLOSE reaches the handler and
            // default processing then destroys the window.
            running._handler?.Invoke(message, (nuint)wParam, (nint)lParam);
        }
        return PInvoke.DefWindowProc(window, message, wParam, lParam);
    }
}
