namespace Evlebex.Windows.Input.Focus;

/// <summary>Descent through the ancestors the propagation decision may walk.</summary>
internal sealed class ProcessTree
{
    /// <summary>Depth the walk stops at.</summary>
    public const int MaxDepth = 4;

    private readonly IProcessApi _processes;

    /// <summary>Creates a walk over the given process queries.</summary>
    /// <param name="processes">Parent lookups.</param>
    public ProcessTree(IProcessApi processes) => _processes = processes;

    /// <summary>Whether <paramref name="processId"/> descends from <paramref name="ancestorId"/>, walking at most <see cref="MaxDepth"/> steps.</summary>
    /// <param name="processId">The process to test.</param>
    /// <param name="ancestorId">The process it may descend from.</param>
    /// <returns>True when the chain of parents reaches the ancestor; false at the root, the depth cap, or an unreadable link.</returns>
    public bool IsHelperOf(int processId, int ancestorId)
    {
        var current = processId;
        // The depth cap bounds the walk when parent ids are reused by unrelated processes and
        // could form a long or cyclic chain.
        for (var step = 0; step < MaxDepth; step++)
        {
            // Zero is the root; a self-parent would loop forever without this check.
            if (_processes.GetParentProcessId(current) is not ({ } parent and not 0) || parent == current)
            {
                return false; // No readable parent, or a process that names itself as parent.
            }

            if (parent == ancestorId)
            {
                return true;
            }

            current = parent;
        }

        return false;
    }
}
