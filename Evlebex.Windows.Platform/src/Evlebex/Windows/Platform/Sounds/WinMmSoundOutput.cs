/*
 * Plays sounds through the Win32 PlaySound call. In-memory WAV images and system sound aliases
 * both start asynchronously and never fall back to the default sound when missing. Stop passes a
 * null sound, which halts whatever is playing.
 */
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.Media.Audio;

namespace Evlebex.Windows.Platform.Sounds;

internal sealed class WinMmSoundOutput : ISoundOutput
{
    /// <summary>Plays a non-looping WAV from process memory without a background worker.</summary>
    public unsafe bool PlayImage(PinnedSound sound)
    {
        fixed (byte* pSound = sound.Bytes)
        {
            return PInvoke.PlaySound(new PCWSTR((char*)pSound), default,
                SND_FLAGS.SND_ASYNC | SND_FLAGS.SND_MEMORY | SND_FLAGS.SND_NODEFAULT);
        }
    }

    /// <inheritdoc />
    public unsafe bool PlayAlias(string alias)
    {
        fixed (char* pAlias = alias)
        {
            return PInvoke.PlaySound((PCWSTR)pAlias, default, SND_FLAGS.SND_ALIAS |
                SND_FLAGS.SND_ASYNC | SND_FLAGS.SND_NODEFAULT | SND_FLAGS.SND_SYSTEM);
        }
    }

    /// <inheritdoc />
    public void Stop() =>
        _ = PInvoke.PlaySound((string?)null, null, SND_FLAGS.SND_SYNC);
}
