namespace Evlebex.Core.Pipeline;

/// <summary>
/// Serializes the injection phase across scans so that two concurrent scans cannot interleave
/// their output; each caller waits until the active one's whole sequence finishes.
/// </summary>
/// <remarks>
/// On release with waiters queued, the busy flag stays set and the next waiter in line is
/// handed the turn directly, so a late caller can never slip in ahead of a queued one.
/// </remarks>
public sealed class AsyncSerialGate
{
    private readonly object _lock = new();
    private readonly Queue<TaskCompletionSource> _waiters = new();
    private bool _busy;

    public async Task<T> RunAsync<T>(Func<Task<T>> body)
    {
        // The acquire is awaited outside the try, so only a caller that holds the gate ever
        // releases it.
        await AcquireAsync().ConfigureAwait(false);
        try
        {
            return await body().ConfigureAwait(false);
        }
        finally
        {
            // Release runs even when the body throws, or every queued scan would wait forever.
            Release();
        }
    }

    private Task AcquireAsync()
    {
        lock (_lock)
        {
            if (!_busy)
            {
                _busy = true;
                return Task.CompletedTask;
            }

            // RunContinuationsAsynchronously: the woken scan must not run inline on the
            // releasing caller's stack.
            var waiter = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            // Waiters queue in arrival order, so turns are handed out first in, first out.
            _waiters.Enqueue(waiter);
            return waiter.Task;
        }
    }

    private void Release()
    {
        TaskCompletionSource? next = null;
        lock (_lock)
        {
            if (_waiters.Count == 0)
            {
                _busy = false;
            }
            else
            {
                // Handover: the flag stays set, so the gate never reads free in between.
                next = _waiters.Dequeue();
            }
        }

        // The waiter is completed outside the lock; with asynchronous continuations it resumes
        // elsewhere and never runs while the lock is held.
        next?.SetResult();
    }
}
