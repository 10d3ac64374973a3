namespace Evlebex.AppModel.Platform;

/// <summary>System-wide hot keys live on another thread (lib-desktop-model.md §7.5, §8.4).</summary>
public interface IGlobalHotKey
{
    /// <summary>Registers the chord, replacing any earlier registration. Returns false when another application has taken the key (the caller says so).</summary>
    bool Register(string chord, Action pressed);

    /// <summary>Removes the registration. Quiet if there is none.</summary>
    void Unregister();
}
