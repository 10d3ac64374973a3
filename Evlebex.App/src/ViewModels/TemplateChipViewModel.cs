/*
 * Represents one token of the output template in the editor strip. Its commands call back into the
 * owning TemplateEditorViewModel by the chip's Guid, not by its position, so a command still
 * reaches the right token after the strip has been reordered. The editor pushes the current
 * component and the remove and move permissions through Update. Update then re-raises every
 * binding and the three commands' availability. The display properties derive from the component's
 * type and from TokenText.
 */
using Evlebex.App.Mvvm;
using Evlebex.Core.Output;
using Evlebex.Localization;
using Wpf.Ui.Controls;

namespace Evlebex.App.ViewModels;

/// <summary>One token in the editor's strip — a component of the output template. The id
/// stays with the token as it is reordered or replaced, so selection and removal name the
/// same token however the strip has changed.</summary>
public sealed class TemplateChipViewModel : ObservableObject
{
    /// <summary>
    /// Every command acts through this editor, which does the real removal, move and edit.
    /// </summary>
    private readonly TemplateEditorViewModel _owner;
    /// <summary>
    /// Update replaces this value when the token changes in place, and the Id stays the same.
    /// </summary>
    private OutputComponent _component;
    /// <summary>
    /// The three flags start false, so Remove and both moves stay unavailable until the editor
    /// first calls Update.
    /// </summary>
    private bool _canRemove;
    private bool _canMoveLeft;
    private bool _canMoveRight;

    internal TemplateChipViewModel(
        TemplateEditorViewModel owner,
        Guid id,
        OutputComponent component)
    {
        _owner = owner;
        Id = id;
        _component = component;
        // Each command passes Id rather than an index. A move passes -1 for left and +1 for right.
        Remove = new RelayCommand(() => _owner.Remove(Id), () => _canRemove);
        MoveLeft = new RelayCommand(() => _owner.Move(Id, -1), () => _canMoveLeft);
        MoveRight = new RelayCommand(() => _owner.Move(Id, 1), () => _canMoveRight);
        // Edit has no availability predicate, unlike the other three commands.
        Edit = new RelayCommand(() => _owner.BeginEdit(Id));
    }

    public Guid Id { get; }

    public OutputComponent Component => _component;

    public string Title => TokenText.Title(_component);

    public string AutomationName => TokenText.AutomationName(_component);

    public SymbolRegular Symbol => TokenText.Symbol(_component);

    /// <summary>
    /// Key tokens show no symbol, while every other component type does.
    /// </summary>
    public bool ShowsSymbol => _component is not KeyComponent;

    public bool IsBarcode => _component is BarcodeComponent;

    /// <summary>
    /// Only text and delay tokens are editable.
    /// </summary>
    public bool IsEditable => _component is TextComponent or DelayComponent;

    public bool CanRemove => _canRemove;

    public bool CanMoveLeft => _canMoveLeft;

    public bool CanMoveRight => _canMoveRight;

    public System.Windows.Input.ICommand Remove { get; }

    public System.Windows.Input.ICommand MoveLeft { get; }

    public System.Windows.Input.ICommand MoveRight { get; }

    public System.Windows.Input.ICommand Edit { get; }

    public string MoveLeftText => Strings.Get("output.move_left");

    public string MoveRightText => Strings.Get("output.move_right");

    public string RemoveText => Strings.Get("output.delete");

    public string ToolTip => Strings.Get("output.drag_to_reorder_or_use_and");

    public override string ToString() => AutomationName;

    internal void Update(
        OutputComponent component,
        bool canRemove,
        bool canMoveLeft,
        bool canMoveRight)
    {
        // All four fields are set before any notification, so handlers never see a half-updated
        // chip.
        _component = component;
        _canRemove = canRemove;
        _canMoveLeft = canMoveLeft;
        _canMoveRight = canMoveRight;
        // An empty property name tells bindings that every property may have changed. The commands
        // are then re-queried so their buttons pick up the new flags. The casts hold because the
        // constructor creates all three as RelayCommand.
        OnPropertyChanged(string.Empty);
        ((RelayCommand)Remove).NotifyCanExecuteChanged();
        ((RelayCommand)MoveLeft).NotifyCanExecuteChanged();
        ((RelayCommand)MoveRight).NotifyCanExecuteChanged();
    }
}
