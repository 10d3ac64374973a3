using System.Windows.Threading;

namespace Evlebex.App.Mvvm;

/// <summary><see cref="IUiDispatcher"/> over the WPF dispatcher of the application.</summary>
public sealed class WpfUiDispatcher(Dispatcher dispatcher) : IUiDispatcher
{
    public void Post(Action action) => dispatcher.BeginInvoke(action);

    public bool CheckAccess() => dispatcher.CheckAccess();
}
