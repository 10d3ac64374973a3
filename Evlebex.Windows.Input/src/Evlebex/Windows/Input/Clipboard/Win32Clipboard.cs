/*
 * Exposes the clipboard by running each ClipboardOperations call on one MessageThread, whose
 * window is handed to the Win32 API. A capture that times out becomes an empty, incomplete
 * snapshot, while a write that times out raises TypingFailureException. Dispose stops the thread.
 */
using Evlebex.Core.Pipeline;
using Evlebex.Core.Typing;
using Evlebex.Windows.Input.Native;
using Windows.Win32;

namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// A clipboard accessed through Win32, with every message sent from one thread.
/// </summary>
public sealed class Win32Clipboard : IClipboard, IDisposable
{
    private static readonly TimeSpan WriteLimit = TimeSpan.FromSeconds(5);

    private static readonly TimeSpan CaptureGrace = TimeSpan.FromSeconds(1);

    private readonly ClipboardOptions _options;

    private readonly MessageThread _thread;

    private readonly ClipboardOperations _operations;

    public Win32Clipboard(ClipboardOptions? options = null)
    {
        _options = options ?? new ClipboardOptions();
        ClipboardOperations? operations = null;
        // The operations are built inside the thread's setup callback so the API is bound to that
        // thread's window. The null-forgiving read below relies on the callback having run by
        // then.
        _thread = new MessageThread(
            "Evlebex clipboard",
            thread =>
            {
                operations = new ClipboardOperations(
                    new Win32ClipboardApi(thread.Window),
                    new ClipboardLimits(_options.CaptureBudget, _options.MaxSnapshotBytes)
                );
            }
        );
        _operations = operations!;
    }

    public long SequenceNumber => (long)PInvoke.GetClipboardSequenceNumber();

    public ClipboardSnapshot Capture()
    {
        try
        {
            // The caller waits CaptureBudget plus two one-second margins, so a 500 ms budget waits
            // 2.5 seconds.
            return _thread.Invoke(
                _operations.Capture,
                _options.CaptureBudget + CaptureGrace + TimeSpan.FromSeconds(1)
            );
        }
        catch (TimeoutException)
        {
            // A capture that times out gives an empty snapshot marked as incomplete instead of
            // throwing.
            return new ClipboardSnapshot(ClipboardContents.Empty, IsIncomplete: true);
        }
    }

    public void WritePrivateText(string text)
    {
        Run(() => _operations.WritePrivateText(text));
    }

    public void Clear()
    {
        Run(_operations.Clear);
    }

    /// <summary>
    /// The public overload always passes markNotForHistory as true.
    /// </summary>
    public void Restore(ClipboardSnapshot snapshot) => Restore(snapshot, markNotForHistory: true);

    internal void Restore(ClipboardSnapshot snapshot, bool markNotForHistory)
    {
        // Only a snapshot whose Data is a ClipboardContents, as Capture makes, can be restored.
        // Anything else is rejected before the thread is used.
        if (snapshot.Data is not ClipboardContents contents)
        {
            throw new ArgumentException("The snapshot was not taken by this clipboard adapter.", nameof(snapshot));
        }

        Run(() => _operations.Restore(contents, markNotForHistory));
    }

    public void Dispose()
    {
        _thread.Dispose();
    }

    /// <summary>
    /// Runs one clipboard write, reporting a stranger who will not let go.
    /// </summary>
    private void Run(Action operation)
    {
        try
        {
            // The action is wrapped to return true so the same result-returning Invoke that
            // Capture uses can run it. Every write gets the five-second WriteLimit.
            _thread.Invoke(
                () =>
                {
                    operation();
                    return true;
                },
                WriteLimit
            );
        }
        catch (TimeoutException error)
        {
            throw new TypingFailureException(
                StopReason.InputFailed,
                "The clipboard did not answer in time.",
                error
            );
        }
    }
}
