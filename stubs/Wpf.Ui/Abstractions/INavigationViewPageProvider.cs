// Stands in for Wpf.Ui.Abstractions.INavigationViewPageProvider of the WPF-UI package.
namespace Wpf.Ui.Abstractions;

/// <summary>Gives a <see cref="Controls.NavigationView"/> the page for a page type.</summary>
public interface INavigationViewPageProvider
{
    /// <summary>The page instance for <paramref name="pageType"/>, or <see langword="null"/> when there is none.</summary>
    object? GetPage(Type pageType);
}
