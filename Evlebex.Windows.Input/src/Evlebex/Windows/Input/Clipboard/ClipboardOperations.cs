using System.Diagnostics;
using System.Text;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Typing;

namespace Evlebex.Windows.Input.Clipboard;

/// <summary>
/// The clipboard work itself: capture, private text, clear and restore. Runs on the clipboard's message
/// thread; each operation opens the clipboard, retrying while another process holds it, and closes it.
/// </summary>
internal sealed class ClipboardOperations
{
    /// <summary>CF_UNICODETEXT.</summary>
    private const uint UnicodeText = 13;

    private const string ExcludeFromMonitoring = "ExcludeClipboardContentFromMonitorProcessing";
    private const string IncludeInHistory = "CanIncludeInClipboardHistory";
    private const string UploadToCloud = "CanUploadToCloudClipboard";

    /// <summary>A zero DWORD: "no" for the history and cloud formats, and data for the markers.</summary>
    private static readonly byte[] ZeroDword = new byte[4];

    private readonly IClipboardApi _api;
    private readonly ClipboardLimits _limits;

    public ClipboardOperations(IClipboardApi api, ClipboardLimits limits)
    {
        _api = api;
        _limits = limits;
    }

    /// <summary>
    /// Copies every format that can be brought back, within the time and size limits. Anything left
    /// out for being unsupported, unreadable or over a limit makes the snapshot incomplete.
    /// </summary>
    public ClipboardSnapshot Capture()
    {
        Open();
        try
        {
            var formats = _api.EnumerateFormats().Select(format => (format, _api.GetFormatName(format))).ToList();
            bool restoredByEvlebex = formats.Any(entry => entry.Item2 == ConcealmentDetector.RestoredMark);
            var items = new List<ClipboardItem>();
            bool incomplete = false;
            long held = 0;
            var elapsed = Stopwatch.StartNew();
            foreach (FormatPlan plan in SnapshotClassifier.Plan(formats))
            {
                // Our own marks are written again on restore, so they are never kept.
                if (plan.Action == FormatAction.SkipSynthesised
                    || plan.Name is { } name && ConcealmentDetector.IsEvlebexMark(name, restoredByEvlebex))
                {
                    continue;
                }

                byte[]? data = plan.Action == FormatAction.Unsupported || elapsed.Elapsed > _limits.CaptureBudget
                    ? null
                    : plan.Action == FormatAction.CopyMetafile
                        ? _api.ReadEnhancedMetafile(_limits.MaxSnapshotBytes - held)
                        : _api.ReadGlobal(plan.Format, _limits.MaxSnapshotBytes - held);
                if (data is null)
                {
                    incomplete = true;
                    continue;
                }

                held += data.Length;
                var kind = plan.Action == FormatAction.CopyMetafile ? ClipboardItemKind.EnhancedMetafile : ClipboardItemKind.Global;
                items.Add(new ClipboardItem(plan.Format, plan.Name, kind, data));
            }

            return new ClipboardSnapshot(new ClipboardContents(items), ConcealmentDetector.IsConcealed(items), incomplete);
        }
        finally
        {
            _api.Close();
        }
    }

    /// <summary>
    /// Puts text on the clipboard marked so that monitors, clipboard history and the cloud clipboard leave it alone.
    /// </summary>
    public void WritePrivateText(string text)
    {
        Open();
        try
        {
            _api.Empty();
            if (!_api.WriteGlobal(UnicodeText, Encoding.Unicode.GetBytes(text + "\0")))
            {
                throw new TypingFailureException(StopReason.InputFailed, "The clipboard did not take the text.");
            }

            WriteMark(ExcludeFromMonitoring);
            WriteMark(IncludeInHistory);
            WriteMark(UploadToCloud);
        }
        finally
        {
            _api.Close();
        }
    }

    public void Clear()
    {
        Open();
        try
        {
            _api.Empty();
        }
        finally
        {
            _api.Close();
        }
    }

    /// <summary>
    /// Writes captured formats back; registered formats are looked up by name, since their numbers differ per session.
    /// </summary>
    public void Restore(ClipboardContents contents, bool markNotForHistory)
    {
        Open();
        try
        {
            _api.Empty();
            foreach (ClipboardItem item in contents.Items)
            {
                if (item.Kind == ClipboardItemKind.EnhancedMetafile)
                {
                    _api.WriteEnhancedMetafile(item.Data);
                }
                else
                {
                    _api.WriteGlobal(item.Name is { } name ? _api.RegisterFormat(name) : item.Format, item.Data);
                }
            }

            if (markNotForHistory)
            {
                WriteMark(ConcealmentDetector.RestoredMark);
                WriteMark(IncludeInHistory);
                WriteMark(UploadToCloud);
            }
        }
        finally
        {
            _api.Close();
        }
    }

    private void WriteMark(string name) => _api.WriteGlobal(_api.RegisterFormat(name), ZeroDword);

    /// <summary>Opens the clipboard, waiting between attempts while another process holds it.</summary>
    private void Open()
    {
        ClipboardRetryPolicy retry = ClipboardRetryPolicy.Default;
        for (int attempt = 1; !_api.TryOpen(); attempt++)
        {
            if (attempt >= retry.MaxAttempts)
            {
                throw new TypingFailureException(StopReason.InputFailed, "Another program is holding the clipboard.");
            }

            Thread.Sleep(retry.DelayAfter(attempt));
        }
    }
}
