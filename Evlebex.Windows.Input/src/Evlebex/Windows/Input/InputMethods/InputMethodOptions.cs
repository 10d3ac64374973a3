/*
 * Timing settings with defaults of 500, 10, 100, 10 and 1500 milliseconds; any value can be
 * replaced through init or a with-expression.
 */
namespace Evlebex.Windows.Input.InputMethods
{
    public sealed record InputMethodOptions
    {
        public TimeSpan SwitchTimeout { get; init; } = TimeSpan.FromMilliseconds(500);
        public TimeSpan PollInterval { get; init; } = TimeSpan.FromMilliseconds(10);

        public TimeSpan RestoreDelay { get; init; } = TimeSpan.FromMilliseconds(100);

        public TimeSpan RestoreDelayPerUnit { get; init; } = TimeSpan.FromMilliseconds(10);

        public TimeSpan MaxRestoreDelay { get; init; } = TimeSpan.FromMilliseconds(1500);
    }
}
