using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Evlebex.Core.Output;

/// <summary>
/// Akce produkované rendererem.
/// </summary>
public abstract record OutputAction
{
    public static OutputAction Text(string text) => new TextAction(text);
    public static OutputAction Key(OutputKey key) => new KeyAction(key);
    public static OutputAction Delay(int milliseconds) => new DelayAction(milliseconds);
}

/// <summary>Vložit zadaný text.</summary>
public sealed record TextAction(string Value) : OutputAction;

/// <summary>Stisknout klávesu.</summary>
public sealed record KeyAction(OutputKey Value) : OutputAction;

/// <summary>Počkat mezi akcemi, v ms.</summary>
public sealed record DelayAction(int Milliseconds) : OutputAction;

/// <summary>
/// Výsledek renderu: buď sekvence akcí k provedení, nebo typovaná chyba.
/// </summary>
public sealed class OutputRenderResult
{
    private OutputRenderResult(
        IReadOnlyList<OutputAction>? actions,
        OutputRenderError? error,
        int barcodeLength)
    {
        Actions = actions;
        Error = error;
        BarcodeLength = barcodeLength;
    }

    /// <summary>
    /// Success is judged by Actions alone. Only Success sets it, and it always has Error null, so
    /// Actions and Error are never both set.
    /// </summary>
    public bool Succeeded => Actions is not null;

    /// <summary>Sekvence akcí (pouze při úspěchu).</summary>
    public IReadOnlyList<OutputAction>? Actions { get; }

    /// <summary>Důvod chyby (pouze při selhání).</summary>
    public OutputRenderError? Error { get; }

    /// <summary>Délka dat čárového kódu předaná při selhání; jinak 0.</summary>
    public int BarcodeLength { get; }

    /// <summary>
    /// Sekvence akcí, nebo vyhození <see cref="OutputRenderException"/> s daným důvodem.
    /// </summary>
    public IReadOnlyList<OutputAction> ActionsOrThrow()
    {
        // An empty action list still counts as success and is returned, not thrown.
        if (Actions is { } actions)
        {
            return actions;
        }
        // Error is non-null here because only Failure leaves Actions null, and it always passes an
        // error.
        throw new OutputRenderException(Error!.Value, BarcodeLength);
    }

    /// <summary>
    /// Success always reports BarcodeLength 0, so a length is only meaningful alongside an error.
    /// </summary>
    internal static OutputRenderResult Success(IReadOnlyList<OutputAction> actions)
        => new(actions, error: null, barcodeLength: 0);

    /// <summary>
    /// barcodeLength defaults to 0 for failures that have no barcode data to report.
    /// </summary>
    internal static OutputRenderResult Failure(OutputRenderError error, int barcodeLength = 0)
        => new(actions: null, error, barcodeLength);
}

/// <summary>
/// Výjimka pro selhání renderu výstupní šablony.
/// </summary>
public sealed class OutputRenderException(OutputRenderError error, int barcodeLength)
    : Exception($"Rendering of output template failed: {error}")
{
    public OutputRenderError Error { get; } = error;

    /// <summary>
    /// This carries the same length as the failed result, so a catch block can report it without
    /// the result.
    /// </summary>
    public int BarcodeLength { get; } = barcodeLength;
}
