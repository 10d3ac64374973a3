using Evlebex.Windows.Platform.Instance;

namespace Evlebex.Windows.Host;

/// The handoffs that came before anyone was there to take them, given to the next one to be added.
///
/// A request can arrive before the running copy is ready to take it; it waits here rather than
/// being lost.
internal sealed class HandOffInbox(object sender)
{
    readonly object _gate = new();
    EventHandler<HandOffRequest>? _handlers;
    HandOffRequest? _waiting;

    public void Post(HandOffRequest request)
    {
        EventHandler<HandOffRequest>? handlers;
        lock (_gate)
        {
            // The handlers are copied under the lock and called outside it, so a handler that adds
            // or removes handlers does not deadlock.
            handlers = _handlers;
            if (handlers is null)
            {
                // With no handler, only one request is kept: a later one replaces it unless the
                // waiting one asks for pairing and the later one does not.
                _waiting = Stronger(_waiting, request);
                return;
            }
        }
        handlers(sender, request);
    }

    public void Add(EventHandler<HandOffRequest> handler)
    {
        HandOffRequest? waiting;
        lock (_gate)
        {
            _handlers += handler;
            waiting = _waiting;
            // The waiting request is cleared under the lock so it is given to one handler only,
            // even when two are added at once.
            _waiting = null;
        }
        if (waiting is not null)
            handler(sender, waiting);
    }

    public void Remove(EventHandler<HandOffRequest> handler)
    {
        lock (_gate) _handlers -= handler;
    }

    /// A waiting pairing request is kept over a later one that does not ask for pairing.
    static HandOffRequest Stronger(HandOffRequest? waiting, HandOffRequest request) =>
        waiting?.Kind == HandOffKind.OpenPairing && request.Kind != HandOffKind.OpenPairing
            ? waiting
            : request;
}
