/*
 * Represents what the pairing area shows as records: a message with an icon and tint, a pairing
 * code with a link and steps, or a busy state. Each of them supplies an automation name.
 */
using Evlebex.App.Controls;
using Evlebex.Localization;
using Wpf.Ui.Controls;

namespace Evlebex.App.ViewModels
{
    public abstract record PairingPanel
    {
        public abstract string AutomationName { get; }

        /// <summary>
        /// Sealing this stops derived records from generating their own ToString, so they return
        /// the automation name instead of their property listing.
        /// </summary>
        public sealed override string ToString() => AutomationName;
    }

    public sealed record PairingMessagePanel(SymbolRegular Symbol, bool Filled, BadgeTint Tint,
        string Title, string Message) : PairingPanel
    {
        public override string AutomationName => Title;
    }

    public sealed record PairingCodePanel(string Link, IReadOnlyList<string> Steps,
        string Hint, string? Address) : PairingPanel
    {
        public override string AutomationName => Strings.Get("pairing.pair_iphone");
    }

    public sealed record PairingBusyPanel(string Title, string Message = "") : PairingPanel
    {
        public override string AutomationName => Title;
    }
}
