using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace Evlebex.Windows.Input.Native;

// Runs work on a dedicated MTA thread. Callers bound their wait; a call still
// running past the limit keeps the worker busy, and no second call is queued
// until it finishes.
internal sealed class MtaWatchdog : IDisposable
{
    private readonly Thread _thread;
    private readonly Action? _onThreadStart;
    private readonly Action? _onThreadEnd;
    /// <summary>
    /// Capacity 1 is enough. _busy admits one request at a time, and the worker takes it before
    /// clearing _busy, so Add never waits.
    /// </summary>
    private readonly BlockingCollection<Action> _requests = new(1);
    private int _busy;

    public MtaWatchdog(Action? onThreadStart = null, Action? onThreadEnd = null)
    {
        _onThreadStart = onThreadStart;
        _onThreadEnd = onThreadEnd;
        _thread = new Thread(Run) { Name = "Evlebex COM client", IsBackground = true };
        _thread.SetApartmentState(ApartmentState.MTA);
        _thread.Start();
    }

    public bool TryRun<T>(Func<T> work, TimeSpan limit, [MaybeNullWhen(false)] out T result)
    {
        result = default;
        // 0 is idle and 1 is a call in flight. A call past its limit leaves 1 until it returns.
        if (Interlocked.CompareExchange(ref _busy, 1, 0) != 0)
            return false; // a wedged call is still unresolved; do not queue another

        var completion = new TaskCompletionSource<(bool Ok, T? Value)>(
            TaskCreationOptions.RunContinuationsAsynchronously);
        try
        {
            _requests.Add(() =>
            {
                (bool Ok, T? Value) outcome;
                // Exceptions from the work come back as false and are not rethrown.
                try { outcome = (true, work()); }
                catch (Exception) { outcome = (false, default); }
                // This is cleared before completing, so a caller woken by the result can submit
                // again at once.
                Volatile.Write(ref _busy, 0);
                completion.TrySetResult(outcome);
            });
        }
        catch (InvalidOperationException)
        {
            // Adding after CompleteAdding rejects; only teardown does this.
            Volatile.Write(ref _busy, 0);
            return false;
        }
        // On timeout the work keeps running, and later calls fail fast until it returns.
        if (!completion.Task.Wait(limit)) return false;
        (bool ok, result) = completion.Task.Result;
        return ok;
    }

    public void Dispose()
    {
        _requests.CompleteAdding();
        // The join is bounded so a wedged call cannot hold up disposal.
        _thread.Join(TimeSpan.FromSeconds(1));
    }

    private void Run()
    {
        try
        {
            try { _onThreadStart?.Invoke(); }
            catch (Exception) { } // queued calls must still be answered

            foreach (var request in _requests.GetConsumingEnumerable())
                request();
        }
        finally
        {
            // This runs once the queue is completed and drained, even if the start hook threw.
            _onThreadEnd?.Invoke();
        }
    }
}
