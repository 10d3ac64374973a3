using Evlebex.Core.Pipeline;

namespace Evlebex.App.Hud;

/// <summary>
/// Decides what the HUD shows and for how long: a line per result, dismissed after its duration
/// on the clock, and the countdown before a field is committed, updated in place each second
/// until it ends or is cancelled.
/// </summary>
/// <remarks>Called on the UI thread.</remarks>
public sealed class HudCoordinator
{
    private static readonly TimeSpan Tick = TimeSpan.FromSeconds(1);

    private readonly IHudSurface _surface;
    private readonly IClock _clock;
    private readonly IUiDispatcher _dispatcher;
    /// <summary>Raised by every line shown; a dismiss timer only hides the line it was started for.</summary>
    private int _generation;
    private CancellationTokenSource? _countdown;

    public HudCoordinator(IHudSurface surface, IClock clock, IUiDispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(surface);
        ArgumentNullException.ThrowIfNull(clock);
        ArgumentNullException.ThrowIfNull(dispatcher);
        _surface = surface;
        _clock = clock;
        _dispatcher = dispatcher;
        _surface.CancelClicked += OnCancelClicked;
    }

    /// <summary>Raised when Cancel is pressed while no countdown runs, which asks to stop typing.</summary>
    public event EventHandler? CancelRequested;

    /// <summary>Shows <paramref name="content"/>, replacing what is shown, for its duration.</summary>
    public void Show(HudContent content)
    {
        ArgumentNullException.ThrowIfNull(content);
        var generation = ++_generation;
        _surface.Present(content);
        if (content.Duration is { } duration)
        {
            _ = DismissAfterAsync(duration, generation);
        }
    }

    /// <summary>
    /// Counts the notice's seconds down on the HUD; <see langword="true"/> when it ran out,
    /// <see langword="false"/> when Cancel, <see cref="CancelCountdown"/> or the token ended it.
    /// </summary>
    public async Task<bool> CountdownAsync(CountdownNotice notice, CancellationToken cancellationToken)
    {
        ArgumentNullException.ThrowIfNull(notice);
        // A newer countdown ends the one before it.
        CancelCountdown();
        using var countdown = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        _countdown = countdown;
        var generation = ++_generation;
        try
        {
            for (var remaining = notice.Seconds; remaining > 0; remaining--)
            {
                countdown.Token.ThrowIfCancellationRequested();
                var content = HudMessages.Countdown(notice, remaining);
                // The first second presents the line; every later one updates it in place.
                if (remaining == notice.Seconds)
                {
                    _surface.Present(content);
                }
                else
                {
                    _surface.Update(content);
                }

                await _clock.DelayAsync(Tick, countdown.Token);
            }

            return true;
        }
        catch (OperationCanceledException)
        {
            return false;
        }
        finally
        {
            if (_countdown == countdown)
            {
                _countdown = null;
            }

            // Nothing newer was shown meanwhile, so the countdown's line goes.
            if (generation == _generation)
            {
                _surface.Dismiss();
            }
        }
    }

    /// <summary>Ends the running countdown, if any, as cancelled.</summary>
    public void CancelCountdown() => _countdown?.Cancel();

    private async Task DismissAfterAsync(TimeSpan duration, int generation)
    {
        await _clock.DelayAsync(duration, CancellationToken.None).ConfigureAwait(false);
        // Only the line this timer was started for is dismissed; a newer one keeps its own time.
        _dispatcher.Post(() =>
        {
            if (generation == _generation)
            {
                _surface.Dismiss();
            }
        });
    }

    private void OnCancelClicked(object? sender, EventArgs e)
    {
        if (_countdown is not null)
        {
            CancelCountdown();
            return;
        }

        CancelRequested?.Invoke(this, EventArgs.Empty);
    }
}
