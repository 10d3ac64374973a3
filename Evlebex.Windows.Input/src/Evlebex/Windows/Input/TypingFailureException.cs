namespace Evlebex.Windows.Input;

using System;
using Evlebex.Core.Pipeline;

/// <summary>
/// Exception thrown when text delivery fails. Carries the <see cref="StopReason"/> to publish.
/// </summary>
public sealed class TypingFailureException : Exception
{
    /// <summary>Initializes a new instance of the <see cref="TypingFailureException"/> class.</summary>
    /// <param name="reason">The stop reason to publish.</param>
    /// <param name="message">The exception message.</param>
    /// <param name="innerException">The exception that caused the failure, if any.</param>
    public TypingFailureException(StopReason reason, string message, Exception? innerException = null)
        : base(message, innerException)
    {
        // The reason is fixed at construction, so whoever catches this publishes exactly the
        // StopReason chosen where typing failed, not one inferred from the message or inner
        // exception.
        this.Reason = reason;
    }

    /// <summary>Gets the stop reason to publish when this exception is raised.</summary>
    public StopReason Reason { get; }
}
