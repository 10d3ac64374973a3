using System.Windows;
using Evlebex.App.Model;
using Wpf.Ui.Abstractions;

namespace Evlebex.App.Views;

/// <summary>
/// Gives the navigation view the shell's pages. Each page is built once, on first request, and the
/// same instance is returned by type and by id from then on.
/// </summary>
public sealed class ShellPageProvider : INavigationViewPageProvider
{
    private readonly IReadOnlyList<ShellPage> _pages;
    private readonly Dictionary<ShellPageId, FrameworkElement> _built = [];

    /// <summary>Creates the provider over the shell's pages.</summary>
    public ShellPageProvider(IReadOnlyList<ShellPage> pages)
    {
        ArgumentNullException.ThrowIfNull(pages);
        _pages = pages;
    }

    /// <summary>The page with <paramref name="id"/>, built on first use.</summary>
    public FrameworkElement ViewOf(ShellPageId id)
    {
        if (!_built.TryGetValue(id, out var view))
        {
            view = _pages.First(page => page.Id == id).Create();
            _built[id] = view;
        }

        return view;
    }

    /// <summary>
    /// Raised when the navigation view asks for a page to show, whether by <c>Navigate</c> or by a
    /// click in its pane.
    /// </summary>
    public event EventHandler<ShellPageId>? PageRequested;

    /// <summary>The page whose view has <paramref name="pageType"/>; <see langword="null"/> when none has.</summary>
    public object? GetPage(Type pageType)
    {
        if (_pages.FirstOrDefault(page => page.ViewType == pageType) is not { } page)
        {
            return null;
        }

        PageRequested?.Invoke(this, page.Id);
        return ViewOf(page.Id);
    }
}
