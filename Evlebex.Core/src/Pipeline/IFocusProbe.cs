using Evlebex.Core.Targets;
namespace Evlebex.Core.Pipeline;

/// <summary>What is focused and how input is protected, asked fresh while typing.</summary>
public interface IFocusProbe
{
    /// <summary>This process's id, so the evlebex's own windows can be recognised.</summary>
    int OwnProcessId { get; }

    /// <summary>True while typing may reach another process: nothing has secure input on.</summary>
    bool IsInputAllowed();

    /// <summary>Whether something is holding secure input on, and of which kind.</summary>
    SecureInputKind? GetSecureInput();

    /// <summary>The frontmost app, if it can be read.</summary>
    AppIdentity? GetForegroundApp();

    /// <summary>The process owning the focused control.</summary>
    int? GetFocusOwnerProcessId();

    /// <summary>The app's name for a process.</summary>
    string? GetApplicationName(int processId);

    /// <summary>Whether the focused control is a password box.</summary>
    bool IsPasswordFieldFocused();
}
