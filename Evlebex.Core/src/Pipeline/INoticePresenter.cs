namespace Evlebex.Core.Pipeline;

/// <summary>Shows a notice with a countdown.</summary>
public interface INoticePresenter
{
    /// <summary>True when the countdown ran out, false when it was cancelled.</summary>
    Task<bool> CountdownAsync(CountdownNotice notice, CancellationToken cancellationToken);
    /// <summary>
    /// Ends a running countdown early, which makes its task report false.
    /// </summary>
    void CancelCountdown();
}
