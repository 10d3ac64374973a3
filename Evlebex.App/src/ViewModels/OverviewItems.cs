using System.Windows.Input;
using Evlebex.Core;
using Evlebex.Core.Output;
using Evlebex.Core.Settings;
using Evlebex.Localization;
using Wpf.Ui.Controls;

namespace Evlebex.App.ViewModels;

/// <summary>
/// One action the overview offers, with an optional tooltip. A button whose symbol is
/// <see cref="SymbolRegular.Empty"/> shows its text alone.
/// </summary>
public sealed record ActionButton(
    string Text,
    SymbolRegular Icon,
    bool IsPrimary,
    ICommand Command,
    string? ToolTip = null)
{
    /// <summary>
    /// Lets an accessibility name or a plain text binding fall back to the label.
    /// </summary>
    public override string ToString() => Text;

    /// <summary>
    /// Empty means no icon, not a real symbol; the button then shows its text alone.
    /// </summary>
    public bool HasIcon => Icon != SymbolRegular.Empty;
}

public sealed record TileInfo(
    string Title,
    string Value,
    SymbolRegular Symbol,
    Controls.BadgeTint Tint);
