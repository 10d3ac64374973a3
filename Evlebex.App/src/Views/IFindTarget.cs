namespace Evlebex.App.Views;

/// <summary>A page with a search field that the window's Ctrl+F moves the keyboard to.</summary>
public interface IFindTarget
{
    /// <summary>Moves the keyboard to the page's search field.</summary>
    void FocusSearch();
}
