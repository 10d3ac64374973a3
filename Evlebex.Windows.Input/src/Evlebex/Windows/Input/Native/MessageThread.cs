using System.Collections.Concurrent;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Threading;
using Windows.Win32.UI.WindowsAndMessaging;
using HWND = Windows.Win32.Foundation.HWND;

namespace Evlebex.Windows.Input.Native;

// A dedicated thread that owns a message window and pumps its messages.
internal sealed partial class MessageThread : IDisposable
{
    private const string WindowClassName = "Evlebex.Windows.Input.MessageWindow";

    /// <summary>
    /// WindowProc is static and unmanaged-callable, so it finds the owning instance by window
    /// handle here.
    /// </summary>
    private static readonly ConcurrentDictionary<nint, MessageThread> Windows = new();
    private static readonly object ClassLock = new();
    private static bool _classRegistered;
    private readonly Thread _thread;
    private readonly Action<MessageThread>? _onStart;
    private readonly Action? _onStop;
    private readonly Action<uint, nuint, nint>? _onMessage;
    private readonly ConcurrentQueue<Action> _work = new();
    private readonly ManualResetEventSlim _ready = new();
    private uint _threadId;
    private nint _window;
    private Exception? _failure;
    private volatile bool _stopped;

    public MessageThread(
        string name,
        Action<MessageThread>? onStart = null,
        Action? onStop = null,
        Action<uint, nuint, nint>? onMessage = null)
    {
        _onStart = onStart;
        _onStop = onStop;
        _onMessage = onMessage;
        _thread = new Thread(Run) { Name = name, IsBackground = true };
        _thread.Start();
        // This blocks until the new thread reports ready or failed. On failure the thread is
        // joined before the error is raised.
        _ready.Wait();
        if (_failure != null)
        {
            _thread.Join();
            throw new InvalidOperationException($"The {name} thread could not start.", _failure);
        }
    }

    public nint Window => _window;
    public uint ThreadId => _threadId;
    public bool IsCurrentThread => Environment.CurrentManagedThreadId == _thread.ManagedThreadId;

    // Synchronous, with a bounded wait: a stalled thread surfaces as an error
    // instead of freezing the caller.
    public T Invoke<T>(Func<T> work, TimeSpan timeout)
    {
        // Run inline on the owning thread, since queuing and waiting there would wait on itself
        // until the timeout.
        if (IsCurrentThread)
            return work();
        ObjectDisposedException.ThrowIf(_stopped, this);

        // Continuations run off the message thread, so caller code never runs inside the pump.
        var complete = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        var request = new Request();
        _work.Enqueue(() =>
        {
            // The work is skipped if the caller already gave up. A request abandoned after it
            // started still runs to the end, unobserved.
            if (!request.TryStart()) return;
            try { complete.TrySetResult(work()); }
            catch (Exception exception) { complete.TrySetException(exception); }
        });
        // 0x8000 is WM_APP, the run-work wake-up.
        if (!PInvoke.PostThreadMessage(_threadId, 0x8000, default, 0))
        {
            // Abandoning here keeps the queued item from running if the queue is ever drained.
            request.Abandon();
            throw new ObjectDisposedException(nameof(MessageThread));
        }
        if (!((IAsyncResult)complete.Task).AsyncWaitHandle.WaitOne(timeout))
        {
            // Abandon only affects work not yet started; work already running is not interrupted.
            request.Abandon();
            throw new TimeoutException(
                $"The {_thread.Name} thread did not answer within {timeout.TotalMilliseconds:0} ms.");
        }
        return complete.Task.GetAwaiter().GetResult();
    }

    [System.Runtime.InteropServices.UnmanagedCallersOnly(
        CallConvs = [typeof(System.Runtime.CompilerServices.CallConvStdcall)])]
    private static unsafe LRESULT WindowProc(HWND window, uint message, WPARAM wParam, LPARAM lParam)
    {
        try
        {
            if (Windows.TryGetValue((nint)window.Value, out var owner))
                owner._onMessage?.Invoke(message, wParam.Value, lParam.Value);
        }
        catch (Exception)
        {
            // A window procedure must not unwind into unmanaged code.
        }
        // DefWindowProc runs for every message, so _onMessage can observe a message but never set
        // its result.
        return PInvoke.DefWindowProc(window, message, wParam, lParam);
    }

    /// <summary>
    /// The thread body: registers the window class once, creates the message-only window, runs the
    /// start callback, reports ready (or the failure), then pumps until WM_QUIT and tears down.
    /// </summary>
    private unsafe void Run()
    {
        _threadId = PInvoke.GetCurrentThreadId();
        try
        {
            HINSTANCE instance = PInvoke.GetModuleHandle(default(PCWSTR));
            fixed (char* className = WindowClassName)
            {
                lock (ClassLock)
                {
                    if (!_classRegistered)
                    {
                        var windowClass = new WNDCLASSEXW
                        {
                            cbSize = (uint)sizeof(WNDCLASSEXW),
                            lpfnWndProc = &WindowProc,
                            hInstance = instance,
                            lpszClassName = className,
                        };
                        if (PInvoke.RegisterClassEx(in windowClass) == 0)
                            throw new Win32Exception(Marshal.GetLastPInvokeError());
                        _classRegistered = true;
                    }
                }

                HWND window = PInvoke.CreateWindowEx(
                    0, className, default, 0, 0, 0, 0, 0, PInvoke.HWND_MESSAGE, default, instance, null);
                if (window.IsNull)
                    throw new Win32Exception(Marshal.GetLastPInvokeError());
                _window = (nint)window.Value;
                Windows[_window] = this;
            }

            _onStart?.Invoke(this);
        }
        catch (Exception exception)
        {
            _failure = exception;
            DestroyWindow();
            _ready.Set();
            return;
        }

        _ready.Set();
        try
        {
            Loop();
        }
        finally
        {
            try
            {
                _onStop?.Invoke();
            }
            finally
            {
                DestroyWindow();
            }
        }
    }

    private void DestroyWindow()
    {
        if (_window == 0) return;
        Windows.TryRemove(_window, out _);
        PInvoke.DestroyWindow(new HWND(_window));
    }

    public void Dispose()
    {
        // Repeat calls do nothing.
        if (_stopped) return;
        _stopped = true;
        // 0x0012 is WM_QUIT.
        PInvoke.PostThreadMessage(_threadId, 0x0012, default, 0);
        // Joining from the message thread itself would deadlock. From elsewhere the wait is capped
        // at two seconds.
        if (!IsCurrentThread)
            _thread.Join(TimeSpan.FromSeconds(2));
    }

    private void Loop()
    {
        while (true)
        {
            // GetMessage gives 0 for WM_QUIT and -1 on error, and both end the loop.
            if (PInvoke.GetMessage(out var message, default, 0, 0).Value <= 0)
                break;
            // Thread messages carry no window, so the wake-up is handled here rather than
            // dispatched.
            if (message.hwnd.IsNull && message.message == 0x8000)
            {
                // Drain everything queued since the last wake: one posted token
                // may cover several requests that raced its arrival.
                while (_work.TryDequeue(out Action? item))
                    item();
                continue;
            }
            PInvoke.TranslateMessage(in message);
            PInvoke.DispatchMessage(in message);
        }

        // Work still queued after WM_QUIT is answered so no waiter is left behind.
        while (_work.TryDequeue(out Action? item))
            item();
    }

    private sealed class Request
    {
        private const int Queued = 0;
        private const int Started = 1;
        private const int Abandoned = 2;
        private int _state;

        /// <summary>
        /// Only a queued request can start or be abandoned, and whichever transition comes first
        /// wins.
        /// </summary>
        public bool TryStart() => Interlocked.CompareExchange(ref _state, Started, Queued) == Queued;
        public void Abandon() => Interlocked.CompareExchange(ref _state, Abandoned, Queued);
    }
}
