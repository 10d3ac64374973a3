namespace Evlebex.Windows.Input.Keyboard;

/// <summary>
/// Counts units the run's own injector accepted, for the idle watchdog. Owned by one run, never shared
/// between runs.
/// </summary>
internal sealed class TypingActivity
{
    private long _units;

    /// <summary>
    /// Interlocked.Read keeps the 64-bit value whole when read from another thread, even on 32-bit
    /// processes.
    /// </summary>
    public long Units => Interlocked.Read(in _units);

    public void Record() => Interlocked.Increment(ref _units);
}
