/*
 * Bundles everything the overview view shows into one immutable record built with an object
 * initializer: the state, the action button, the visibility flags for each section, the row lists
 * and the preview text. State, Action and Preview are required, so leaving any of them out will
 * not compile.
 */
using Evlebex.App.Controls;

namespace Evlebex.App.ViewModels
{
    public sealed record OverviewSnapshot
    {
        public required StatePresentation State { get; init; }
        public required ActionButton Action { get; init; }
        public bool ShowHowItWorks { get; init; }
        public bool ShowToday { get; init; }
        public bool ShowConnected { get; init; }
        public bool ShowRecent { get; init; }
        /// <summary>
        /// Record equality compares these lists by reference, so two snapshots holding equal rows
        /// in different list instances are not equal. The empty-array default keeps an unset list
        /// non-null.
        /// </summary>
        public IReadOnlyList<TileInfo> Today { get; init; } = Array.Empty<TileInfo>();
        public IReadOnlyList<ConnectedRow> Connected { get; init; } = Array.Empty<ConnectedRow>();
        public string NoIphoneConnected { get; init; } = "";
        public required OutputPreviewText Preview { get; init; }
        public string InputMethodNotice { get; init; } = "";
        public bool HasInputMethodNotice { get; init; }
        public bool CanChangeOutput { get; init; }
        public IReadOnlyList<RecentScanRow> Recent { get; init; } = Array.Empty<RecentScanRow>();
        public bool CanShowAll { get; init; }
        public bool ShowAllVisible { get; init; }
    }
}
