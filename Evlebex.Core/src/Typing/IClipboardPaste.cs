namespace Evlebex.Core.Typing;

public interface IClipboardPaste
{
    /// <summary>True when the text was placed.</summary>
    bool Place(string text);
    /// <summary>
    /// Sets up a later return of the clipboard's earlier content once the paste has been used.
    /// </summary>
    void ScheduleRestore();
}
