using Evlebex.Windows.Platform.Instance;

namespace Evlebex.Windows.Host;

/// One attempt to start the app, made at program start. AppInstance.Acquire either makes this run
/// the primary one, or hands what the user asked for to the primary one and lets this one end.
///
/// The decision is all in this one place, so App.xaml.cs only asks what that instance was asked to
/// do.
public sealed class AppInstance : IDisposable
{
    /// How long a second copy waits for the first to take what it asked.
    static readonly TimeSpan HandOffTimeout = TimeSpan.FromSeconds(3);

    readonly SingleInstance _instance;
    readonly HandOffInbox _inbox;

    AppInstance(SingleInstance instance, bool handedOff, bool startsInBackground)
    {
        _instance = instance;
        HandedOff = handedOff;
        StartsInBackground = startsInBackground;
        _inbox = new HandOffInbox(this);

        // Only the primary copy listens, and its requests go through the inbox so one that arrives
        // before any handler is kept.
        if (instance.IsPrimary)
            instance.RequestReceived += (_, request) => _inbox.Post(request);
    }

    /// Whether this copy runs the app.
    public bool IsPrimary => _instance.IsPrimary;

    /// Whether this copy asked the running one to do something and is not to run the app itself.
    public bool HandedOff { get; }

    /// Whether this copy was asked to start hidden, for a start that comes from Windows rather than
    /// from the user.
    public bool StartsInBackground { get; }

    /// Acquires the app's instance among the given copies, handing the ask over when there is one
    /// already: the only call App.xaml.cs makes before deciding to start.
    public static AppInstance Acquire(IEnumerable<string> arguments)
    {
        ArgumentNullException.ThrowIfNull(arguments);
        // The arguments are read once into an array, since they are used twice: for the handoff
        // request and for the background flag.
        var asked = arguments.ToArray();

        var instance = SingleInstance.Acquire();
        try
        {
            // Only a copy that is not primary tries to hand off; if the handoff times out or
            // fails, HandedOff stays false and this copy is neither primary nor handed off.
            var handedOff = !instance.IsPrimary
                && instance.TryHandOff(HandOffRequest.FromArguments(asked), HandOffTimeout);
            return new AppInstance(instance, handedOff, asked.Contains("--background", StringComparer.OrdinalIgnoreCase));
        }
        catch
        {
            // The instance is released when anything after acquiring it throws, so a failed start
            // does not hold the single instance.
            instance.Dispose();
            throw;
        }
    }

    /// Fires when a copy of the app starts while this one runs. Add the handler once the running
    /// one is ready to take it, because a request that arrives first waits.
    public event EventHandler<HandOffRequest> RequestReceived
    {
        // Adding a handler also delivers the request that waited, at most one, to that handler.
        add => _inbox.Add(value);
        remove => _inbox.Remove(value);
    }

    /// Releases the instance so a copy of the app starting afterwards may run.
    public void Dispose() => _instance.Dispose();
}
