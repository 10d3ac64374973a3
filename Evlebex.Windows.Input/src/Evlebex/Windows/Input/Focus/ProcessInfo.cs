namespace Evlebex.Windows.Input.Focus;

/// <summary>The immutable result of reading a process identity.</summary>
internal sealed record ProcessInfo(string? ImagePath, string? PackageFamilyName, int? IntegrityRid)
{
    /// <summary>
    /// All-null fields mark a process that exists but denied access, as opposed to a null result.
    /// </summary>
    public static ProcessInfo Inaccessible { get; } = new(null, null, null);
}
