/*
 * Models one output-template item as a set of sealed records under an abstract base, whose JSON
 * form is handled by the converter named in the attribute. Items that carry a value (text, key,
 * delay in ms) are built through the factory methods, while the kinds with no data are exposed as
 * shared static instances.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Evlebex.Core.Output;

/// <summary>
/// Jedna komponenta výstupní šablony. Polymorfní v JSONu (viz
/// <c>OutputComponentJsonConverter</c>).
/// </summary>
[JsonConverter(typeof(OutputComponentJsonConverter))]
public abstract record OutputComponent
{
    /// <summary>
    /// The factories return the base type, so callers can build template lists without naming the
    /// concrete records; no argument is checked here.
    /// </summary>
    public static OutputComponent Text(string text) => new TextComponent(text);
    public static OutputComponent Key(OutputKey key) => new KeyComponent(key);
    public static OutputComponent Delay(int milliseconds) => new DelayComponent(milliseconds);

    /// <summary>
    /// Each property is initialised once and always returns the same instance. These records have
    /// no fields, so a freshly created instance of the same type still compares equal and sharing
    /// is not needed for equality.
    /// </summary>
    public static OutputComponent Barcode { get; } = new BarcodeComponent();
    public static OutputComponent Quantity { get; } = new QuantityComponent();
    public static OutputComponent SymbologyName { get; } = new SymbologyComponent();
    public static OutputComponent DeviceName { get; } = new DeviceNameComponent();
    public static OutputComponent ListName { get; } = new ListNameComponent();
    public static OutputComponent Date { get; } = new DateComponent();
    public static OutputComponent Time { get; } = new TimeComponent();
}

/// <summary>
/// Text beze změny.
/// </summary>
public sealed record TextComponent(string Value) : OutputComponent;

/// <summary>
/// Stisk klávesy.
/// </summary>
public sealed record KeyComponent(OutputKey Value) : OutputComponent;

/// <summary>Pauza mezi akcemi, v ms.</summary>
public sealed record DelayComponent(int Milliseconds) : OutputComponent;

/// <summary>
/// Carries no data, so two instances are equal whenever their types match.
/// </summary>
public sealed record BarcodeComponent : OutputComponent;

public sealed record QuantityComponent : OutputComponent;

public sealed record SymbologyComponent : OutputComponent;

public sealed record DeviceNameComponent : OutputComponent;

public sealed record ListNameComponent : OutputComponent;

/// <summary>Aktuální datum.</summary>
public sealed record DateComponent : OutputComponent;

/// <summary>Aktuální čas.</summary>
public sealed record TimeComponent : OutputComponent;
