using System.Threading.Tasks;
using Evlebex.App.Mvvm;
using Evlebex.App.Views;
using Evlebex.AppModel.Platform;

namespace Evlebex.App.Live;

// Presents alert windows one at a time, in request order; nothing hides behind an already-open
// dialog. The injected factory returns the dialog and exposes the answer it records, so construction
// of the WPF window stays behind ShellAlertWindow and the queue logic is testable without a Window.
internal sealed class AlertPresenter : IAlertPresenter
{
    private readonly Func<AlertRequest, IAlertWindow> _createWindow;
    private readonly IUiDispatcher _dispatcher;
    /// <summary>
    /// Only touched on the UI thread, which is why requests are marshalled before Enqueue runs.
    /// </summary>
    private bool _isShowing;
    private readonly Queue<(AlertRequest Request, TaskCompletionSource<AlertChoice> Completion)> _waiting = [];

    public AlertPresenter(Func<AlertRequest, IAlertWindow> createWindow, IUiDispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(createWindow);
        ArgumentNullException.ThrowIfNull(dispatcher);
        _createWindow = createWindow;
        _dispatcher = dispatcher;
    }

    // The same queue semantics apply whichever thread asks; marshal the request onto the UI thread
    // rather than requiring every producer to already be there.
    public Task<AlertChoice> ShowAsync(AlertRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);
        // Continuations run asynchronously so an awaiting caller cannot reenter ShowNext while the
        // answer is being set.
        var completion = new TaskCompletionSource<AlertChoice>(TaskCreationOptions.RunContinuationsAsynchronously);
        if (_dispatcher.CheckAccess())
        {
            Enqueue(request, completion);
        }
        else
        {
            // Posted rather than invoked, so a background caller never blocks on the UI thread.
            _dispatcher.Post(() => Enqueue(request, completion));
        }

        return completion.Task;
    }

    private void Enqueue(AlertRequest request, TaskCompletionSource<AlertChoice> completion)
    {
        _waiting.Enqueue((request, completion));
        // While a dialog is open the request simply waits; the Answered handler shows it next.
        if (!_isShowing)
        {
            ShowNext();
        }
    }

    private void ShowNext()
    {
        if (!_waiting.TryDequeue(out var next))
        {
            // The flag clears only once the queue is empty, so a request arriving later starts
            // showing immediately.
            _isShowing = false;
            return;
        }

        _isShowing = true;
        var window = _createWindow(next.Request);
        window.Answered += (_, choice) =>
        {
            // TrySetResult tolerates a second Answered from the same window without throwing.
            next.Completion.TrySetResult(choice);
            // Chained from the answer, so exactly one alert window is open at a time.
            ShowNext();
        };
        window.Show();
    }
}

// The live window: builds its content from an AlertRequest through AlertContent.For, and reports the
// answer the window recorded.
internal sealed class ShellAlertWindow : IAlertWindow
{
    public ShellAlertWindow(AlertRequest request)
    {
        ArgumentNullException.ThrowIfNull(request);
        var content = AlertContent.For(request);
        Window = new AlertWindow(content.Spec);
        // Any close reports an answer; closing without a button choice yields the request's
        // DismissChoice.
        Window.Closed += (_, _) => Answered?.Invoke(
            this,
            Window.HasChoice ? content.Answers[Window.Choice] : request.DismissChoice);
    }

    internal AlertWindow Window { get; }

    public event EventHandler<AlertChoice>? Answered;

    public void Show() => Window.Show();
}
