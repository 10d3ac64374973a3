using Evlebex.Core.Output;
namespace Evlebex.Core.Typing;

/// <summary>Types into the focused control.</summary>
public interface IKeyInjector
{
    /// <summary>One grapheme cluster as a Unicode event.</summary>
    void PostCharacter(string grapheme);

    /// <summary>One named key.</summary>
    void PostKey(OutputKey key);

    /// <summary>The paste chord.</summary>
    void PostPasteChord();
}
