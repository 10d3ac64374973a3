namespace Evlebex.Protocol.Limits;

/// <summary>
/// Async mutual exclusion keyed by an identifier, waiters served in arrival order. Independent
/// keys never contend.
/// </summary>
public sealed class KeyedAsyncLock
{
    /// <summary>
    /// Guards _holders and every queue in it.
    /// </summary>
    private readonly object _gate = new();
    /// <summary>
    /// A key is present exactly while someone holds its lock; the list holds only the waiters
    /// behind the holder.
    /// </summary>
    private readonly Dictionary<string, LinkedList<TaskCompletionSource>> _holders = new();

    /// <summary>
    /// Runs `body` while holding the lock for `key`.
    /// </summary>
    public async Task<T> WithExclusiveAccessAsync<T>(string key, Func<Task<T>> body, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(key);
        ArgumentNullException.ThrowIfNull(body);
        await AcquireAsync(key, cancellationToken).ConfigureAwait(false);
        try
        {
            return await body().ConfigureAwait(false);
        }
        finally
        {
            // Runs even when body throws, so the next waiter is always admitted.
            Release(key);
        }
    }

    public Task WithExclusiveAccessAsync(string key, Func<Task> body, CancellationToken cancellationToken = default)
    {
        ArgumentNullException.ThrowIfNull(body);
        return WithExclusiveAccessAsync(key, async () => { await body().ConfigureAwait(false); return true; }, cancellationToken);
    }

    /// <summary>Number of callers currently waiting for the lock on `key`.</summary>
    public int WaitingCount(string key)
    {
        lock (_gate)
        {
            // Counts waiters only; the current holder is not in the queue.
            return _holders.TryGetValue(key, out var queue) ? queue.Count : 0;
        }
    }

    private Task AcquireAsync(string key, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        TaskCompletionSource waiter;
        LinkedListNode<TaskCompletionSource> node;
        LinkedList<TaskCompletionSource> queue;
        lock (_gate)
        {
            if (!_holders.TryGetValue(key, out queue))
            {
                _holders[key] = new LinkedList<TaskCompletionSource>();
                // Creating the empty queue is what marks the key as held.
                return Task.CompletedTask; // lock was free
            }
            // Continuations run asynchronously so that Release does not run the next holder's code
            // inline while the lock is being released.
            waiter = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            node = queue.AddLast(waiter);
        }

        if (cancellationToken.CanBeCanceled)
        {
            var registration = cancellationToken.Register(() =>
            {
                bool cancelled;
                lock (_gate)
                {
                    // LinkedListNode.List is null once the holder handed over (or Release removed
                    // it), so a late cancellation cannot pull an already-admitted waiter out.
                    cancelled = node.List is not null;
                    if (cancelled) queue.Remove(node);
                }
                if (cancelled) waiter.TrySetCanceled(cancellationToken);
            });
            // Disposes the registration once the wait ends, whether by admission or by
            // cancellation.
            waiter.Task.ContinueWith((_, state) => ((CancellationTokenRegistration)state!).Dispose(), registration, TaskScheduler.Default);
        }

        return waiter.Task;
    }

    private void Release(string key)
    {
        TaskCompletionSource next = null;
        lock (_gate)
        {
            // Release without a holder does nothing.
            if (!_holders.TryGetValue(key, out var queue)) return; // defensive: double release
            var first = queue.First;
            if (first is not null)
            {
                next = first.Value;
                // Ownership passes directly to the dequeued waiter; the key stays held and is
                // never momentarily free.
                queue.RemoveFirst();
            }
            else
            {
                // The key is removed only when nobody waits, which frees the lock.
                _holders.Remove(key);
            }
        }
        next?.TrySetResult();
    }
}
