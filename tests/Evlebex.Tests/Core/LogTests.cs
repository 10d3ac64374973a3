using System.Text;
using Evlebex.Core.App;
using Evlebex.Core.Csv;
using Evlebex.Core.IO;
using Evlebex.Core.Log;
using Evlebex.Core.Pipeline;
using Evlebex.Core.Settings;
using Evlebex.Core.Output;
using Evlebex.Core.Targets;

namespace Evlebex.Tests.Core;

public sealed class LogTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own folder, which Dispose deletes with everything in it.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("evlebex-core-").FullName;

    public void Dispose() => Directory.Delete(_folder, recursive: true);

    [Fact]
    public async Task RecordsScansInStateJsonTheMonthlyCsvAndTodaysTotals()
    {
        var files = new DiskFileSystem();
        var statePath = Path.Combine(_folder, "state.json");
        var store = new StateStore(files, statePath);
        var csv = new CsvLogger(files, _folder, TimeZoneInfo.Utc);
        var rig = new PipelineRig();
        // The recorder starts from the state already on disk, so its counts carry on from there.
        var recorder = new ScanRecorder(() => new AppSettings(), SystemClock.Instance, _folder, store, csv,
            new Silent(), new Silent(), store.Load());
        var handler = new ScanHandler(rig.Pipeline, recorder);

        await handler.HandleScanAsync(PipelineRig.Scan("abc"), PipelineRig.Device);
        // The default block list refuses cmd.exe, so this second scan is logged as BlockedApp
        // instead of typed.
        rig.Desk.Foreground = new AppIdentity(43, "cmd", [AppIdentifiers.Exe("cmd.exe")]);
        await handler.HandleScanAsync(PipelineRig.Scan("x,y"), PipelineRig.Device);
        // Both writers buffer, so they are flushed before the files are read back.
        csv.Flush();
        store.Flush();

        var state = new StateStore(files, statePath).Load();
        // The log lists the newest scan first.
        Assert.Equal(["x,y", "abc"], state.Log.Select(entry => entry.Code));
        Assert.Equal((AckResult.Logged, AckReason.BlockedApp, LogNote.BlockedList),
            (state.Log[0].Result, state.Log[0].Reason, state.Log[0].Note));
        var now = DateTimeOffset.UtcNow;
        // One typed and one logged scan, counted on the local day even though the CSV uses UTC.
        Assert.Equal(new DailyTotals(DailyTotals.DayKey(now, TimeZoneInfo.Local), 1, 1, 0),
            state.TodayTotals(now, TimeZoneInfo.Local));

        var rows = CsvFormat.Parse(File.ReadAllText(Path.Combine(_folder, CsvLogger.FileName(now, TimeZoneInfo.Utc))));
        Assert.Equal(CsvLogger.Header, rows[0]);
        // Columns 3, 7 and 8 are code, result and reason; "x,y" comes back whole, so its comma was
        // quoted.
        Assert.Equal([("abc", "typed", ""), ("x,y", "logged", "blockedApp")], rows.Skip(1).Select(row => (row[3], row[7], row[8])));
    }

    [Fact]
    public void AnUnreadableStateFileIsMovedAsideAndStartsEmpty()
    {
        var statePath = Path.Combine(_folder, "state.json");
        File.WriteAllText(statePath, "{ not json");

        Assert.Empty(new StateStore(new DiskFileSystem(), statePath).Load().Log);
        // The bad file is kept under a state-*.json name and its original path freed.
        Assert.Single(Directory.GetFiles(_folder, "state-*.json"));
        Assert.False(File.Exists(statePath));
    }

    [Fact]
    public void ExportsTheLogAsACsvDocument()
    {
        var entry = new LogEntry
        {
            ScanId = Guid.NewGuid(), Date = new DateTimeOffset(2026, 3, 5, 7, 4, 9, TimeSpan.Zero),
            DeviceId = "ABCDEF12", DeviceName = "Ann's \"phone\"", Code = "=1+2\u0007", Symbology = "qr",
            Result = AckResult.Logged, Reason = AckReason.Cancelled, Note = LogNote.Interrupted(2),
        };

        var bytes = CsvLogger.Document([entry], TimeZoneInfo.Utc);

        Assert.Equal(CsvFormat.Utf8Bom.ToArray(), bytes[..3]);
        // The device id is cut to four characters, the formula-like code gets a leading apostrophe
        // with its control character shown as ␇, "qr" becomes "QR Code", and rows end in CRLF.
        Assert.Equal(Encoding.UTF8.GetString(CsvLogger.HeaderData[3..]) +
            "2026-03-05T07:04:09+00:00,\"Ann's \"\"phone\"\"\",ABCD,'=1+2␇,QR Code,1,,logged,cancelled,,\r\n",
            Encoding.UTF8.GetString(bytes[3..]));
    }

    [Theory]
    [InlineData("plain", "plain")]
    [InlineData("a,b", "\"a,b\"")]
    [InlineData("a;b", "\"a;b\"")]
    [InlineData("say \"hi\"", "\"say \"\"hi\"\"\"")]
    [InlineData("two\nlines", "\"two\nlines\"")]
    [InlineData(" =SUM(A1)", "' =SUM(A1)")]
    [InlineData("-5,0", "\"'-5,0\"")]
    [InlineData("a-b", "a-b")]
    public void QuotesAndGuardsCsvFields(string field, string expected)
    {
        Assert.Equal(expected, CsvFormat.Escape(field));
        // With the guard off, writing then parsing must give the field back exactly, quotes and
        // line breaks included.
        Assert.Equal([[field, "x"]], CsvFormat.Parse(CsvFormat.Row([field, "x"], new CsvOptions { GuardFormulas = false })));
    }

    [Fact]
    public void SettingsSurviveASaveAndLoadAndRejectAnUnknownValue()
    {
        var store = new SettingsStore(BlockListDefaults.Windows);
        var settings = new AppSettings
        {
            HudMode = HudMode.ProblemsOnly, TypingSpeed = TypingSpeed.Careful, Notice = NoticeMode.EveryScan,
            Template = OutputTemplate.BarcodeTab, AllowedApps = ["exe:app.exe"], CsvFolderPath = @"D:\Logs",
            GroupSeparatorReplacement = null, MaxCodeLength = 100, LineBreaks = LineBreakHandling.Enter,
        };
        var document = new SettingsDocument();

        store.Save(settings, document);
        var saved = Encoding.UTF8.GetString(document.ToUtf8());
        var loaded = store.Load(SettingsDocument.Parse(saved));
        // An unknown value falls back to that setting's default instead of failing the load.
        var rejected = store.Load(SettingsDocument.Parse(saved.Replace("\"careful\"", "\"warp\"")));

        Assert.Equal(settings, loaded);
        // An empty document loads as the defaults.
        Assert.Equal(new AppSettings(), store.Load(new SettingsDocument()));
        Assert.Contains("\"typingSpeed\": \"careful\"", saved);
        Assert.Equal(new AppSettings().TypingSpeed, rejected.TypingSpeed);
    }
}
