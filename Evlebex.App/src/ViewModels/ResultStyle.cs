using Evlebex.App.Controls;
using Evlebex.Core.Log;
using Wpf.Ui.Controls;

namespace Evlebex.App.ViewModels;

/// <summary>
/// How a result in the menu and the history views looks, so a code reads the same whichever part
/// of the window it is in.
/// </summary>
public static class ResultStyle
{
    /// <summary>
    /// Anything that is neither Success nor Info, including categories added later, is drawn as a
    /// failure.
    /// </summary>
    public static SymbolRegular Symbol(OutcomeCategory category) => category switch
    {
        OutcomeCategory.Typed => SymbolRegular.CheckmarkCircle24,
        OutcomeCategory.NotTyped => SymbolRegular.ErrorCircle24,
        _ => SymbolRegular.DismissCircle24,
    };

    /// <summary>
    /// Kept in step with Symbol so the icon and its tint always describe the same outcome.
    /// </summary>
    public static BadgeTint Tint(OutcomeCategory category) => category switch
    {
        OutcomeCategory.Typed => BadgeTint.Accent,
        OutcomeCategory.NotTyped => BadgeTint.Warning,
        _ => BadgeTint.Danger,
    };
}
