/*
 * Holds the editable, ordered list of output components behind a template editor. Each component
 * is wrapped in a TemplateItem with a fresh Guid, so edits address items by id rather than
 * position. Template rebuilds an OutputTemplate from the current order on every read. Edits keep
 * at least one item and at least one barcode component, and delays are clamped to 0–5000 ms.
 * Rebuilding through the constructor, Sync with a different template, or ApplyPreset replaces
 * every id.
 */
using Evlebex.Core.Collections;

namespace Evlebex.Core.Output;

public sealed class TemplateEditorModel
{
    public const int DefaultDelayMilliseconds = 100;
    public const int MaxDelayMilliseconds = 5000;

    private List<TemplateItem> _items;
    public TemplateEditorModel(OutputTemplate template) => _items = CreateItems(template);

    public IReadOnlyList<TemplateItem> Items => _items;
    public OutputTemplate Template =>
        new(new EquatableArray<OutputComponent>(_items.Select(item => item.Component)));
    /// <summary>
    /// Each preset is compared by equality against a freshly built Template. The result is null
    /// when no preset matches.
    /// </summary>
    public string? MatchingPresetId =>
        OutputTemplate.Presets.FirstOrDefault(p => p.Template == Template)?.Id;

    public void Sync(OutputTemplate template)
    {
        // Rebuilds only when the content differs, so item ids survive when the same template is
        // synced back.
        if (template != Template) _items = CreateItems(template);
    }

    private int BarcodeCount => _items.Count(item => item.Component is BarcodeComponent);

    public static OutputComponent Normalized(OutputComponent component) =>
        component is DelayComponent delay
            ? OutputComponent.Delay(Math.Min(Math.Max(delay.Milliseconds, 0), MaxDelayMilliseconds))
            : component;

    public Guid Add(OutputComponent component, Guid? after = null)
    {
        var item = new TemplateItem(Guid.NewGuid(), Normalized(component));
        // A missing or unknown `after` id falls back to appending at the end.
        if (after is { } target && IndexOf(target) is { } index)
            _items.Insert(index + 1, item);
        else _items.Add(item);
        return item.Id;
    }

    public bool CanRemove(Guid id)
    {
        if (IndexOf(id) is not { } index) return false;
        // Refuses to remove the last remaining item or the only barcode component.
        return _items.Count > 1
            && (_items[index].Component is not BarcodeComponent || BarcodeCount > 1);
    }

    public void Remove(Guid id)
    {
        if (!CanRemove(id)) return;
        if (IndexOf(id) is { } index) _items.RemoveAt(index);
    }

    public bool CanMove(Guid id, int offset)
    {
        if (IndexOf(id) is not { } index) return false;
        var target = index + offset;
        // An offset of -1 moves an item up and +1 moves it down. No barcode check is needed,
        // because reordering never changes the count.
        return target >= 0 && target < _items.Count;
    }

    public void Move(Guid id, int offset)
    {
        if (!CanMove(id, offset)) return;
        // This swaps two items. An offset beyond ±1 exchanges the pair and leaves the items
        // between them where they are.
        if (IndexOf(id) is not { } index) return;
        (_items[index], _items[index + offset]) = (_items[index + offset], _items[index]);
    }

    public void MoveTo(Guid id, Guid target)
    {
        if (id == target) return;
        if (IndexOf(id) is not { } from || IndexOf(target) is not { } to) return;
        var item = _items[from];
        // Removing first and then inserting at the target's old index leaves the item in that
        // slot. Moving from 1 to 3 places it just after the old target, and moving from 3 to 1
        // places it just before it.
        _items.RemoveAt(from);
        _items.Insert(to, item);
    }

    public void Update(Guid id, OutputComponent component)
    {
        if (IndexOf(id) is not { } index) return;
        // Replacing the only barcode with a non-barcode component is ignored without any signal.
        if (_items[index].Component is BarcodeComponent && component is not BarcodeComponent
            && BarcodeCount == 1) return;
        _items[index] = _items[index] with { Component = Normalized(component) };
    }

    public void ApplyPreset(string presetId)
    {
        // An unknown preset id leaves the items unchanged.
        if (OutputTemplate.Presets.FirstOrDefault(p => p.Id == presetId) is { } preset)
            _items = CreateItems(preset.Template);
    }

    public int? IndexOf(Guid id)
    {
        var index = _items.FindIndex(item => item.Id == id);
        return index >= 0 ? index : null;
    }

    private static List<TemplateItem> CreateItems(OutputTemplate template) =>
        template.Components.Select(component => new TemplateItem(Guid.NewGuid(), component)).ToList();
}
