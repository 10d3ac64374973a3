using Evlebex.AppModel.Platform;

namespace Evlebex.Windows.Host;

/// The UI thread's dispatcher, over the thread's synchronization context: WPF's dispatcher, or an
/// STA thread's. Interop notifications arrive on ordinary threads, and the model and windows are
/// not safe to use from those.
///
/// Needs a context that runs actions one at a time and in order; the plain context runs them
/// on thread-pool threads.
public sealed class SynchronizationContextDispatcher : IUiDispatcher
{
    readonly SynchronizationContext _context;

    public SynchronizationContextDispatcher(SynchronizationContext context)
    {
        ArgumentNullException.ThrowIfNull(context);
        // Only the exact base type is refused; a derived context passes even if it too runs
        // actions on the pool.
        if (context.GetType() == typeof(SynchronizationContext))
            throw new ArgumentException(
                "The model needs a context that runs actions one at a time and in order, such as the" +
                " one of a WPF dispatcher; the plain SynchronizationContext posts to the thread pool.",
                nameof(context));

        _context = context;
    }

    /// The dispatcher over the calling thread's context: call this on the UI thread.
    public static SynchronizationContextDispatcher ForCurrentThread() =>
        new(SynchronizationContext.Current
            ?? throw new InvalidOperationException("The calling thread has no synchronization context: call this on the UI thread."));

    /// Runs the action on the UI thread.
    public void Post(Action action)
    {
        ArgumentNullException.ThrowIfNull(action);
        // The action itself is the state, so a static lambda can run it without capturing
        // anything.
        _context.Post(static state => ((Action)state!)(), action);
    }

    /// Runs the action on the thread pool. A failure is rethrown on the UI thread so it is not lost
    /// on a pool thread.
    public void RunInBackground(Action action)
    {
        ArgumentNullException.ThrowIfNull(action);
        _ = Task.Run(() =>
        {
            try { action(); }
            catch (Exception exception)
            {
                // Capturing keeps the original stack trace when the failure is thrown again on the
                // UI thread.
                var captured = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(exception);
                // Throwing inside a posted callback makes the failure surface through the UI
                // thread's own unhandled-exception handling.
                _context.Post(static state => ((System.Runtime.ExceptionServices.ExceptionDispatchInfo)state!).Throw(), captured);
            }
        });
    }
}
