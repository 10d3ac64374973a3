namespace Evlebex.Windows.Input.Focus;

/// <summary>
/// How a process describes itself.
/// </summary>
internal interface IProcessApi
{
    /// <summary>
    /// The relative ID from this process's integrity level, for comparing with targets.
    /// </summary>
    int OwnIntegrityRid { get; }

    ProcessInfo? Query(int processId);

    /// <summary>
    /// Null when the parent cannot be found.
    /// </summary>
    int? GetParentProcessId(int processId);
}
