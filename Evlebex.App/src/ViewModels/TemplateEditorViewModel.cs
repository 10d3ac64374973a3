namespace Evlebex.App.ViewModels;

using System.Collections.ObjectModel;
using System.Windows.Input;
using Evlebex.App.Mvvm;
using Evlebex.Core.Output;
using Evlebex.Core.Settings;
using Evlebex.Localization;

using Wpf.Ui.Controls;

/// <summary>
/// A key the editor offers, already titled and already bound, so the view has
/// nothing left to decide about it.
/// </summary>
/// <param name="Key">The key a tap types.</param>
/// <param name="Title">Its name.</param>
/// <param name="Command">The command adding it.</param>
public sealed record TemplateKeyItem(OutputKey Key, string Title, ICommand Command)
{
    /// <summary>The key's name.</summary>
    public override string ToString() => Title;
}

/// <summary>
/// One component being entered, shown where its token would be.
/// </summary>
/// <remarks>
/// One model for both kinds, so the field is typed once and the heading above
/// it changes.
/// </remarks>
public sealed class TemplatePopover : ObservableObject
{
    /// <summary>The shortest pause a delay offers.</summary>
    public const int MinDelay = 50;

    /// <summary>The longest pause a delay offers.</summary>
    public const int MaxDelay = 5000;

    /// <summary>The step the pause slides by, so most positions are round numbers.</summary>
    public const int DelayStep = 50;

    private readonly TemplateEditorViewModel _owner;
    private string _text;
    private double? _delay;

    internal TemplatePopover(TemplateEditorViewModel owner, TemplatePopoverKind kind, Guid? editing, OutputComponent? current)
    {
        _owner = owner;
        Kind = kind;
        Editing = editing;
        // Non-text components start with empty text, which keeps CanDone false for text until
        // something is typed.
        _text = current is TextComponent text ? text.Value : "";
        // A stored pause is snapped on opening, so one saved off a step or outside 50 to 5000
        // shows as the value Done would commit. A new pause starts at 100.
        _delay = current is DelayComponent delay ? Snap(delay.Milliseconds) : 100;
        // The command reads CanDone each time it is asked, so the Text setter must raise
        // NotifyCanExecuteChanged for the button to follow typing.
        Done = new RelayCommand(() => _owner.Commit(), () => CanDone);
    }

    /// <summary>Whether this is for text or for a pause.</summary>
    public TemplatePopoverKind Kind { get; }

    /// <summary>Text rather than a pause.</summary>
    public bool IsText => Kind == TemplatePopoverKind.Text;

    /// <summary>A pause rather than text.</summary>
    public bool IsDelay => Kind == TemplatePopoverKind.Delay;

    /// <summary>
    /// What is being replaced, or none when something new is being added.
    /// </summary>
    public Guid? Editing { get; }

    /// <summary>The text being typed for.</summary>
    public string Text
    {
        get => _text;
        set
        {
            if (Set(ref _text, value))
            {
                // CanDone depends only on the text for a text popover, so it is re-announced
                // whenever the text changes.
                OnPropertyChanged(nameof(CanDone));
                ((RelayCommand)Done).NotifyCanExecuteChanged();
            }
        }
    }

    /// <summary>
    /// The pause, in milliseconds, kept to a round number of steps.
    /// </summary>
    public double? DelayValue
    {
        get => _delay;
        set
        {
            // The snapped value is stored, so 1234 becomes 1250 and 20 becomes 50. Comparing after
            // snapping means small thumb moves within one step raise no change. Null is kept as
            // null.
            if (Set(ref _delay, value.HasValue ? Snap(value.Value) : null))
            {
                // DelayText reads the same field, so it is announced whenever the stored value
                // changes.
                OnPropertyChanged(nameof(DelayText));
            }
        }
    }

    /// <summary>Whether there is anything real to commit.</summary>
    /// <remarks>
    /// Empty text committed would have been a line that types nothing.
    /// </remarks>
    public bool CanDone => Kind == TemplatePopoverKind.Delay || _text.Length > 0;

    /// <summary>Commits the editor's current state.</summary>
    public ICommand Done { get; }

    /// <summary>The word over the popover.</summary>
    public string Heading => Strings.Get(Kind == TemplatePopoverKind.Text ? "output.text_heading" : "output.delay_heading");

    /// <summary>The text field's label.</summary>
    public string TextLabel => Strings.Get("output.text_to_type");

    /// <summary>What the field takes, word for word.</summary>
    public string Hint => Strings.Get(Kind == TemplatePopoverKind.Text ? "output.typed_exactly_as_written_spaces_included" : "output.a_pause_before_the_next_token_for_apps_that_need");

    /// <summary>The word on the commit button.</summary>
    public string DoneText => Strings.Get("pairing.done");

    /// <summary>
    /// The pause, spelled out.
    /// </summary>
    public string DelayText => Strings.Plural("output.ms", (long)(_delay ?? 100));

    /// <summary>What committing produces.</summary>
    internal OutputComponent Component => Kind == TemplatePopoverKind.Text
        ? OutputComponent.Text(_text)
        : OutputComponent.Delay((int)(_delay ?? 100));

    /// <summary>
    /// Keeps a pause on a whole step within the offered range.
    /// </summary>
    /// <remarks>
    /// Snapping the value rather than the ticks leaves the thumb free to move
    /// smoothly while the number stays round.
    /// </remarks>
    private static double Snap(double value) =>
        Math.Clamp(Math.Round(value / DelayStep, MidpointRounding.AwayFromZero) * DelayStep, MinDelay, MaxDelay);
}

/// <summary>
/// Lets a profile's phrase be composed by choosing components rather than by
/// writing placeholders.
/// </summary>
public sealed class TemplateEditorViewModel : ObservableObject, IDisposable
{
    private readonly AppModel _model;
    private readonly TemplateEditorModel _editor;
    private TemplatePopover? _popover;

    /// <summary>
    /// The chips, in phrase order, stable across edits so the one being changed
    /// does not rebuild under the cursor.
    /// </summary>
    public ObservableCollection<TemplateChipViewModel> Chips { get; } = [];

    /// <summary>Creates a view of the model's current template.</summary>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> is null.</exception>
    public TemplateEditorViewModel(AppModel model)
    {
        ArgumentNullException.ThrowIfNull(model);
        _model = model;
        _editor = new TemplateEditorModel(model.Settings.Template);
        // Each key's command captures its own key from the lambda parameter, so every item adds
        // the key it shows.
        KeyItems = [.. OutputKeys.All.Select(key => new TemplateKeyItem(key, TokenText.Title(OutputComponent.Key(key)), new RelayCommand(() => Add(OutputComponent.Key(key)))))];
        AddBarcode = Adds(OutputComponent.Barcode);
        AddQuantity = Adds(OutputComponent.Quantity);
        AddType = Adds(OutputComponent.SymbologyName);
        AddDevice = Adds(OutputComponent.DeviceName);
        AddList = Adds(OutputComponent.ListName);
        AddDate = Adds(OutputComponent.Date);
        AddTime = Adds(OutputComponent.Time);
        // Text and a pause have a value to enter first, so they open a popover; nothing is added
        // until it is committed.
        AddText = new RelayCommand(() => Open(new TemplatePopover(this, TemplatePopoverKind.Text, null, null)));
        AddDelay = new RelayCommand(() => Open(new TemplatePopover(this, TemplatePopoverKind.Delay, null, null)));
        Synchronize();
        _model.Changed += OnModelChanged;
    }

    /// <summary>The keys a player can type between tokens.</summary>
    public IReadOnlyList<TemplateKeyItem> KeyItems { get; }

    /// <summary>The built-in arrangements, with the current one marked.</summary>
    /// <remarks>
    /// Computed rather than bound once because applying one changes which is
    /// marked; announced again after every synchronization, so a template
    /// changed elsewhere cannot leave the wrong one looking selected.
    /// </remarks>
    public IReadOnlyList<TemplatePresetItem> Presets => [.. OutputTemplate.Presets.Select(preset => new TemplatePresetItem(preset.Id, TokenText.PresetTitle(preset.Id), preset.Id == _editor.MatchingPresetId, new RelayCommand(() => ApplyPreset(preset.Id))))];

    /// <summary>What is being entered, or none.</summary>
    public TemplatePopover? Popover
    {
        get => _popover;
        private set
        {
            if (Set(ref _popover, value))
            {
                // The view moves focus on this event, so it fires only when the popover actually
                // changes, not when the same one is set again.
                PopoverChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Adds the barcode.</summary>
    public ICommand AddBarcode { get; }

    /// <summary>Adds the running quantity.</summary>
    public ICommand AddQuantity { get; }

    /// <summary>Adds the symbology name.</summary>
    public ICommand AddType { get; }

    /// <summary>Adds the device name.</summary>
    public ICommand AddDevice { get; }

    /// <summary>Adds the list name.</summary>
    public ICommand AddList { get; }

    /// <summary>Adds the date.</summary>
    public ICommand AddDate { get; }

    /// <summary>Adds the time.</summary>
    public ICommand AddTime { get; }

    /// <summary>Adds text, opening for it first.</summary>
    public ICommand AddText { get; }

    /// <summary>Adds a pause, opening for it first.</summary>
    public ICommand AddDelay { get; }

    /// <summary>
    /// The component the last one was added after, so a run of additions reads
    /// in the order they were added rather than each arriving at the front.
    /// </summary>
    /// <remarks>
    /// Forgotten once its chip is no longer in the phrase.
    /// </remarks>
    public Guid? Anchor { get; set; }

    /// <summary>The heading over the chips: "Add".</summary>
    public string AddLabel => Strings.Get("output.add");

    /// <summary>The heading over the presets: "Preset".</summary>
    public string PresetsLabel => Strings.Get("output.presets");

    /// <summary>Adding a barcode component.</summary>
    public string BarcodeLabel => Strings.Get("output.barcode");

    /// <summary>Adding text.</summary>
    public string TextLabel => Strings.Get("output.text");

    /// <summary>Adding a key.</summary>
    public string KeyLabel => Strings.Get("output.key");

    /// <summary>Adding a pause.</summary>
    public string DelayLabel => Strings.Get("output.delay");

    /// <summary>Adding the quantity line.</summary>
    public string QuantityLabel => TokenText.Title(OutputComponent.Quantity);

    /// <summary>Adding the symbology name.</summary>
    public string TypeLabel => TokenText.Title(OutputComponent.SymbologyName);

    /// <summary>Adding the device name.</summary>
    public string DeviceLabel => TokenText.Title(OutputComponent.DeviceName);

    /// <summary>Adding the list name.</summary>
    public string ListLabel => TokenText.Title(OutputComponent.ListName);

    /// <summary>Adding the date.</summary>
    public string DateLabel => TokenText.Title(OutputComponent.Date);

    /// <summary>Adding the time.</summary>
    public string TimeLabel => TokenText.Title(OutputComponent.Time);

    /// <summary>The field's name.</summary>
    public string Name => Strings.Get("output.template");

    /// <summary>Raised when a chip should be given the keyboard.</summary>
    public event EventHandler<Guid>? FocusRequested;

    /// <summary>
    /// Raised when <see cref="Popover"/> is opened or closed, so the view can
    /// move keyboard focus.
    /// </summary>
    public event EventHandler? PopoverChanged;

    /// <summary>Adds a component after the last one added.</summary>
    public Guid Add(OutputComponent component)
    {
        var id = _editor.Add(component, Anchor);
        Publish();
        // The anchor is set after publishing, since synchronizing can clear an anchor whose chip
        // is missing; set earlier, the new id could be dropped.
        Anchor = id;
        // Focus is requested after the chips are synchronized, so the chip for the new id already
        // exists when the view looks for it.
        FocusRequested?.Invoke(this, id);
        return id;
    }

    /// <summary>Removes a component by id.</summary>
    public void Remove(Guid id)
    {
        _editor.Remove(id);
        Publish();
    }

    /// <summary>Moves one chip within the phrase without opening its editor.</summary>
    public void Move(Guid id, int offset)
    {
        _editor.Move(id, offset);
        Publish();
        FocusRequested?.Invoke(this, id);
    }

    /// <summary>Moves one chip next to another.</summary>
    public void MoveTo(Guid id, Guid target)
    {
        _editor.MoveTo(id, target);
        Publish();
    }

    /// <summary>Replaces the phrase with a built-in arrangement.</summary>
    public void ApplyPreset(string presetId)
    {
        _editor.ApplyPreset(presetId);
        Publish();
    }

    /// <summary>
    /// Opens a chip for editing.
    /// </summary>
    /// <remarks>
    /// Only text and a pause open one: the rest have nothing to edit.
    /// </remarks>
    public void BeginEdit(Guid id)
    {
        var item = _editor.Items.FirstOrDefault(candidate => candidate.Id == id);
        // Other kinds have no value to edit, and an unknown id finds no item, so both are ignored.
        if (item?.Component is TextComponent or DelayComponent)
        {
            Open(new TemplatePopover(this, item.Component is TextComponent ? TemplatePopoverKind.Text : TemplatePopoverKind.Delay, id, item.Component));
        }
    }

    /// <summary>Commits the editor's current state.</summary>
    public void Commit()
    {
        var popover = Popover;
        // A closed popover or empty text does nothing, so invoking this from a key press cannot
        // commit a line that types nothing.
        if (popover is not { CanDone: true })
        {
            return;
        }
        // An id means the chip is replaced in place; without one the component is added after the
        // anchor like any other addition.
        if (popover.Editing is { } id)
        {
            _editor.Update(id, popover.Component);
            Publish();
            FocusRequested?.Invoke(this, id);
        }
        else
        {
            Add(popover.Component);
        }
        // Closed only after the commit, so the view moving focus on PopoverChanged finds the
        // updated or added chip.
        Popover = null;
    }

    /// <summary>Dismisses the editor without changing anything.</summary>
    public void CancelPopover() => Popover = null;

    /// <summary>Unsubscribes from the model.</summary>
    public void Dispose() => _model.Changed -= OnModelChanged;

    private void Open(TemplatePopover popover) => Popover = popover;

    private RelayCommand Adds(OutputComponent component) => new(() => Add(component));

    /// <summary>
    /// Publishes the edited phrase.
    /// </summary>
    /// <remarks>
    /// The settings are only updated when the phrase differs from theirs.
    /// </remarks>
    private void Publish()
    {
        var template = _editor.Template;
        // Writing only on a real difference keeps a no-op edit from raising the model's change
        // event, which would run OnModelChanged and synchronize a second time.
        if (template != _model.Settings.Template)
        {
            // Updating the settings may raise Changed and synchronize before this method does; the
            // extra pass finds the chips already in place.
            _model.UpdateSettings(settings => settings with { Template = template });
        }
        Synchronize();
    }

    private void OnModelChanged(object? sender, EventArgs e)
    {
        // A template changed outside this editor is merged into the editor's items, so chips that
        // survive keep their ids and their focus.
        _editor.Sync(_model.Settings.Template);
        Synchronize();
    }

    /// <summary>Brings the chips in line with what the editor holds.</summary>
    private void Synchronize()
    {
        // Existing chips are updated rather than rebuilt, so one being changed
        // does not lose the keyboard halfway through its update.
        for (var index = 0; index < _editor.Items.Count; index++)
        {
            var item = _editor.Items[index];
            var chip = Chips.FirstOrDefault(candidate => candidate.Id == item.Id);
            if (chip is null)
            {
                // A chip not yet shown is inserted at its phrase position; items before it are
                // already in place, so the index is valid.
                Chips.Insert(index, chip = new TemplateChipViewModel(this, item.Id, item.Component));
            }
            else if (Chips.IndexOf(chip) != index)
            {
                // The chip found by id is moved to its position, never re-created, so a chip that
                // changed place keeps its view and focus.
                Chips.Move(Chips.IndexOf(chip), index);
            }
            chip.Update(item.Component, _editor.CanRemove(item.Id), _editor.CanMove(item.Id, -1), _editor.CanMove(item.Id, 1));
        }

        // Stale chips are removed only after the loop above; every surviving chip already sits in
        // the first Items.Count slots, so everything left behind them is stale. Walking backwards
        // keeps the indices still to visit unchanged by each removal.
        for (var index = Chips.Count - 1; index >= 0; index--)
        {
            if (_editor.Items.All(item => item.Id != Chips[index].Id))
            {
                Chips.RemoveAt(index);
            }
        }

        // Once its chip is gone the anchor is dropped, so the next addition goes wherever the
        // editor places a null anchor instead of after a component that no longer exists.
        if (Anchor is { } anchor && Chips.All(chip => chip.Id != anchor))
        {
            Anchor = null;
        }
        // Raised on every pass, including ones caused by other windows, so the preset marked as
        // current follows the template wherever it was changed.
        OnPropertyChanged(nameof(Presets));
    }
}

/// <summary>Names used when the phrase is spoken back.</summary>
public static class TokenText
{
    /// <summary>The word for <paramref name="component"/>.</summary>
    public static string Title(OutputComponent component) => component switch
    {
        BarcodeComponent => Strings.Get("output.barcode"),
        TextComponent text => Strings.Format("output.quoted_text", text.Value),
        KeyComponent key => OutputKeys.Glyph(key.Value) + " " + KeyName(key.Value),
        DelayComponent delay => Strings.Plural("output.delay_ms", delay.Milliseconds),
        QuantityComponent => Strings.Get("output.quantity"),
        SymbologyComponent => Strings.Get("log.type"),
        DeviceNameComponent => Strings.Get("log.device"),
        ListNameComponent => Strings.Get("output.list"),
        DateComponent => Strings.Get("output.date"),
        TimeComponent => Strings.Get("log.time"),
        _ => throw new ArgumentOutOfRangeException(nameof(component))
    };

    /// <summary>What a screen reader speaks for a chip.</summary>
    public static string AutomationName(OutputComponent component) => component switch
    {
        KeyComponent key => Strings.Format("output.key_token", KeyName(key.Value)),
        TextComponent text => Strings.Format("output.text_token", text.Value),
        _ => Title(component)
    };

    /// <summary>
    /// The symbol a chip shows.
    /// </summary>
    public static SymbolRegular Symbol(OutputComponent component) => component switch
    {
        BarcodeComponent => SymbolRegular.Barcode24,
        TextComponent => SymbolRegular.TextT24,
        KeyComponent => SymbolRegular.Keyboard24,
        DelayComponent => SymbolRegular.Timer24,
        QuantityComponent => SymbolRegular.Tag24,
        SymbologyComponent => SymbolRegular.Wand24,
        DeviceNameComponent => SymbolRegular.Laptop24,
        ListNameComponent => SymbolRegular.List24,
        DateComponent => SymbolRegular.CalendarDate24,
        TimeComponent => SymbolRegular.Clock24,
        _ => throw new ArgumentOutOfRangeException(nameof(component))
    };

    /// <summary>A key's spoken name.</summary>
    public static string KeyName(OutputKey key) => Strings.Get(key switch
    {
        OutputKey.Enter => "key.enter",
        OutputKey.Tab => "key.tab",
        OutputKey.Space => "key.space",
        OutputKey.Escape => "key.escape",
        OutputKey.Backspace => "key.backspace",
        OutputKey.ForwardDelete => "key.forwardDelete",
        OutputKey.Up => "key.up",
        OutputKey.Down => "key.down",
        OutputKey.Left => "key.left",
        OutputKey.Right => "key.right",
        OutputKey.Home => "key.home",
        OutputKey.End => "key.end",
        OutputKey.PageUp => "key.pageUp",
        OutputKey.PageDown => "key.pageDown",
        _ => throw new ArgumentOutOfRangeException(nameof(key))
    });

    /// <summary>A built-in arrangement's name.</summary>
    public static string PresetTitle(string presetId) => Strings.Get(presetId switch
    {
        "barcode-enter" => "output.barcode_then_enter",
        "barcode-tab" => "output.barcode_then_tab",
        "barcode-only" => "output.barcode_only",
        "barcode-tab-quantity-enter" => "output.barcode_tab_quantity_enter",
        _ => throw new ArgumentOutOfRangeException(nameof(presetId))
    });
}
