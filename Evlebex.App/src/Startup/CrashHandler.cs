using System;
using System.Runtime;
using System.Security;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Evlebex.App.Mvvm;
using Evlebex.Core.Settings;
using Evlebex.Localization;
using Evlebex.Windows.Platform.Security;

namespace Evlebex.App.Startup;

/// <summary>
/// Catches the faults nobody else handled, notes them, tells the user and ends the process.
/// </summary>
/// <remarks>
/// Only the first fault that ends the process is claimed: after it, the rest are noted and done with.
/// A fault in a task nobody observed is only noted.
/// </remarks>
internal sealed class CrashHandler : IDisposable
{
    // How long a background thread waits for the UI thread to quit.
    internal static readonly TimeSpan QuitWait = TimeSpan.FromSeconds(15);

    /// <summary>
    /// The most notes a run writes for faults other than unobserved tasks.
    /// </summary>
    /// <remarks>
    /// Counts attempts rather than files written: a run that can not write a file still stops at the limit.
    /// </remarks>
    internal const int MaxNotes = 5;

    /// <summary>
    /// The most notes a run writes for faults in unobserved tasks.
    /// </summary>
    /// <remarks>
    /// Its own count, so a task that throws again and again can not use up the notes for the fault
    /// that comes later.
    /// </remarks>
    internal const int MaxTaskNotes = 5;

    private readonly Func<AppPaths> _paths;
    private readonly string _version;
    private readonly Func<DateTimeOffset> _now;
    private readonly IUiDispatcher _dispatcher;
    private readonly Action<int> _tell;
    private readonly Action _quit;
    private readonly object _gate = new();
    /// <summary>
    /// Completed by Ended; a background thread that reports a fault waits on it for at most
    /// QuitWait rather than forever.
    /// </summary>
    private readonly TaskCompletionSource _ended = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private Application? _application;
    private int _notes;
    // What an unobserved fault saw counts towards its own limit and nothing else's.
    // Both counts are shared inside a `lock`.
    private int _taskNotes;
    private bool _claimed;

    internal CrashHandler(
        Func<AppPaths> paths, string version, Func<DateTimeOffset> now, IUiDispatcher dispatcher,
        Action<int> tell, Action quit)
    {
        ArgumentNullException.ThrowIfNull(paths);
        ArgumentNullException.ThrowIfNull(version);
        ArgumentNullException.ThrowIfNull(now);
        ArgumentNullException.ThrowIfNull(dispatcher);
        ArgumentNullException.ThrowIfNull(tell);
        ArgumentNullException.ThrowIfNull(quit);
        _paths = paths;
        _version = version;
        _now = now;
        _dispatcher = dispatcher;
        _tell = tell;
        _quit = quit;
    }

    internal void Install(Application application)
    {
        ArgumentNullException.ThrowIfNull(application);
        _application = application;
        application.DispatcherUnhandledException += OnDispatcherException;
        AppDomain.CurrentDomain.UnhandledException += OnDomainException;
        TaskScheduler.UnobservedTaskException += OnUnobservedTask;
    }

    internal void Ended() => _ended.TrySetResult();

    public void Dispose()
    {
        if (_application is { } application)
        {
            application.DispatcherUnhandledException -= OnDispatcherException;
            _application = null;
        }

        AppDomain.CurrentDomain.UnhandledException -= OnDomainException;
        TaskScheduler.UnobservedTaskException -= OnUnobservedTask;
    }

    /// <summary>
    /// Notes a fault and, for the first one claimed, tells its number and ends the process.
    /// </summary>
    internal void Report(Exception exception, CrashSource source)
    {
        ArgumentNullException.ThrowIfNull(exception);

        // The number told is the inner exception's where there is one.
        var hresult = (exception.InnerException ?? exception).HResult;
        Note(exception, source);

        // An unobserved fault ends nothing, so it claims nothing either.
        if (source is CrashSource.UnobservedTask)
        {
            return;
        }

        // Claiming happens after the note is written, so a second fault that arrives while the
        // first is being told is still noted, within MaxNotes, but shows no second dialog and
        // posts no second quit.
        lock (_gate)
        {
            if (_claimed)
            {
                return;
            }
            _claimed = true;
        }

        // On the UI thread the quit is posted, so this handler returns first.
        if (source is CrashSource.UiThread)
        {
            Tell(hresult);
            _dispatcher.Post(Quit);
        }
        else
        {
            Tell(hresult);
            // Already on the UI thread but not from the dispatcher event: quitting in place, since
            // posting would wait behind this very call.
            if (_dispatcher.CheckAccess())
            {
                Quit();
            }
            else
            {
                // Quit on the UI thread and wait for the end, for at most QuitWait.
                _dispatcher.Post(Quit);
                // The wait's result is ignored: after QuitWait the handler returns whether or not
                // the UI thread has ended, so a stuck dispatcher can not hold this thread for
                // good.
                _ended.Task.Wait(QuitWait);
            }
        }
    }

    internal void OnDispatcherException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // Marked handled, so the fault is reported here rather than by the host.
        e.Handled = true;
        Report(e.Exception, CrashSource.UiThread);
    }

    /// <summary>
    /// A fault on a thread that nobody caught.
    /// </summary>
    internal void OnDomainException(object? sender, UnhandledExceptionEventArgs e)
    {
        // ExceptionObject need not be an Exception; anything else is dropped without a note or a
        // dialog.
        if (e.ExceptionObject is Exception exception)
        {
            Report(exception, CrashSource.OtherThread);
        }
    }

    /// <summary>
    /// A task whose fault nobody awaited and nobody observed: marked observed and only noted.
    /// </summary>
    internal void OnUnobservedTask(object? sender, UnobservedTaskExceptionEventArgs e)
    {
        // Marked observed before noting, so the runtime never escalates this fault whatever the
        // note does.
        e.SetObserved();
        Note(e.Exception, CrashSource.UnobservedTask);
    }

    internal void Note(Exception exception, CrashSource source)
    {
        ArgumentNullException.ThrowIfNull(exception);

        // Writing the note never throws, bar fatal faults.
        try
        {
            // The limit is what keeps a run of a thousand tasks throwing into the void from
            // turning into a thousand files, just as it keeps a failure to write the note from
            // being tried a thousand times.
            lock (_gate)
            {
                if (source == CrashSource.UnobservedTask)
                {
                    if (_taskNotes >= MaxTaskNotes)
                    {
                        return;
                    }
                    _taskNotes++;
                }
                else
                {
                    if (_notes >= MaxNotes)
                    {
                        return;
                    }
                    _notes++;
                }
            }

            // One time value names the file and dates the text, so both agree.
            var time = _now();
            CrashNote.TryWrite(_paths(), time, CrashNote.Format(time, _version, source, exception));
        }
        catch (Exception outer) when (!IsFatal(outer))
        {
        }
    }

    /// <summary>
    /// Tell and Quit swallow all but fatal faults, so a failing dialog or shutdown can not raise a
    /// new fault inside the handler.
    /// </summary>
    private void Tell(int code)
    {
        try
        {
            _tell(code);
        }
        catch (Exception exception) when (!IsFatal(exception))
        {
        }
    }

    private void Quit()
    {
        try
        {
            _quit();
        }
        catch (Exception exception) when (!IsFatal(exception))
        {
        }
    }

    /// <summary>
    /// Faults that are not swallowed, because carrying on from one would only make the thing that
    /// follows worse.
    /// </summary>
    private static bool IsFatal(Exception exception) =>
        exception is OutOfMemoryException or AccessViolationException;

    /// <summary>
    /// Shows the crash message with the fault's number.
    /// </summary>
    internal static void ShowMessage(int number)
    {
        MessageBox.Show(MessageFor(number), Strings.Get("main.evlebex"), MessageBoxButton.OK, MessageBoxImage.Error);
    }

    /// <summary>
    /// Pure so the text can be tested without showing a dialog; a negative HRESULT such as
    /// -2147024894 comes out as 0x80070002.
    /// </summary>
    internal static string MessageFor(int number) =>
        Strings.Format("crash.message", $"0x{number:X8}");
}
