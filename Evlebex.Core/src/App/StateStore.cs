using System.Text.Json;
using Evlebex.Core.IO;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;

namespace Evlebex.Core.App;

/// <summary>
/// Reads and writes state.json. Load and Save never throw: an unreadable file is moved aside and
/// the state starts empty; saves run in the background, newest state wins, and
/// <see cref="Flush"/> waits for them.
/// </summary>
public sealed class StateStore(IPrivateFileStore files, string path, IClock? clock = null)
{
    private readonly IClock _clock = clock ?? SystemClock.Instance;
    private readonly object _lock = new();
    private PersistedState? _unsaved;
    private Task _tail = Task.CompletedTask;

    /// <summary>The stored state; empty when the file is missing or unreadable.</summary>
    public PersistedState Load()
    {
        try
        {
            var data = files.ReadAll(path);
            return data is null ? new PersistedState() : FromStored(JsonSerializer.Deserialize<Stored>(data));
        }
        catch (JsonException)
        {
            // Set aside so the next launch does not fail on it again, and the copy survives for support.
            try { files.MoveAside(path, _clock.UtcNow); }
            catch (Exception ex) when (ex is not OutOfMemoryException) { }
            return new PersistedState();
        }
        catch (Exception ex) when (ex is not OutOfMemoryException)
        {
            return new PersistedState();
        }
    }

    /// <summary>Queues <paramref name="state"/> to be written; callable from any thread.</summary>
    public void Save(PersistedState state)
    {
        lock (_lock)
        {
            _unsaved = state;
            _tail = _tail.ContinueWith(_ => WriteUnsaved(), CancellationToken.None,
                TaskContinuationOptions.None, TaskScheduler.Default);
        }
    }

    /// <summary>Waits for every queued save.</summary>
    public void Flush()
    {
        Task tail;
        lock (_lock) tail = _tail;
        tail.GetAwaiter().GetResult();
    }

    private void WriteUnsaved()
    {
        PersistedState? state;
        lock (_lock)
        {
            // A later Save replaced the state, so only the newest one is written.
            state = _unsaved;
            _unsaved = null;
        }

        if (state is null)
        {
            return;
        }

        try
        {
            var stored = new Stored([.. state.Log], state.Totals, [.. state.RemovalDelivered]);
            files.WriteAtomically(path, JsonSerializer.SerializeToUtf8Bytes(stored));
        }
        catch (Exception ex) when (ex is not OutOfMemoryException) { }
    }

    private static PersistedState FromStored(Stored? stored) => stored is null
        ? new PersistedState()
        : new PersistedState
        {
            Log = [.. stored.Log ?? []],
            Totals = stored.Totals,
            RemovalDelivered = [.. stored.RemovalDelivered ?? []],
        };

    /// <summary>The file's shape.</summary>
    private sealed record Stored(LogEntry[]? Log, DailyTotals? Totals, string[]? RemovalDelivered);
}
