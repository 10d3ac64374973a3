using Evlebex.Core.Output;
using Evlebex.Core.Settings;

namespace Evlebex.Tests.Core;

public class OutputTests
{
    [Fact]
    public void RendersAScanThroughTheTemplateAndPreviewsIt()
    {
        var template = new OutputTemplate([OutputComponent.Barcode, OutputComponent.Text("*"),
            OutputComponent.Quantity, OutputComponent.Key(OutputKey.Tab)]);
        // With Uppercase, "ß" becomes "SS" and the zero-width space is dropped, giving "STRASSE".
        var result = OutputRenderer.Render(template, new OutputContext { Code = "stra\u00DFe\u200B", Quantity = 3 },
            new OutputOptions { Uppercase = true });

        Assert.Equal("STRASSE*3⇥", OutputRenderer.Preview(result.Actions!));
        // Default settings preview the sample code followed by Enter.
        Assert.Equal(new OutputPreview(OutputPreview.PreviewKind.Output, OutputMode.Type, OutputPreview.SampleCode + "⏎"),
            OutputPreview.Make(new AppSettings()));
    }

    [Fact]
    public void EditsATemplate()
    {
        var editor = new TemplateEditorModel(OutputTemplate.BarcodeOnly);
        var barcode = editor.Items[0].Id;
        var tab = editor.Add(OutputComponent.Key(OutputKey.Tab));
        Assert.Equal("barcode-tab", editor.MatchingPresetId);

        // Asked for 9000 ms, the delay is held to 5000 ms, as the expected template shows.
        var delay = editor.Add(OutputComponent.Delay(9000), after: barcode);
        editor.Add(OutputComponent.Quantity);
        // Removing the only barcode still leaves the template starting with a barcode.
        editor.Remove(barcode);
        // Moves the tab ahead of the delay.
        editor.MoveTo(tab, delay);

        Assert.Equal(new OutputTemplate([OutputComponent.Barcode, OutputComponent.Key(OutputKey.Tab),
            OutputComponent.Delay(5000), OutputComponent.Quantity]), editor.Template);
        Assert.Null(editor.MatchingPresetId);
        Assert.Equal(editor.Template, OutputTemplate.FromJson(editor.Template.ToJson()));

        editor.ApplyPreset("barcode-enter");
        Assert.Equal(OutputTemplate.BarcodeEnter, editor.Template);
    }

    [Theory]
    [InlineData("\r\n", false, 0, OutputRenderError.EmptyBarcode)]
    [InlineData("é", true, 0, OutputRenderError.InvalidCharacters)]
    [InlineData("abc", false, 2, OutputRenderError.OutputTooLong)]
    public void RefusesWhatCannotBeRendered(string code, bool asciiOnly, int delays, OutputRenderError expected)
    {
        var template = new OutputTemplate([OutputComponent.Barcode, .. Enumerable.Repeat(OutputComponent.Delay(3000), delays)]);
        var options = new OutputOptions
        {
            CharacterSet = asciiOnly ? OutputCharacterSet.PrintableAscii : OutputCharacterSet.Unicode,
        };

        Assert.Equal(expected, OutputRenderer.Render(template, new OutputContext { Code = code }, options).Error);
    }

    [Fact]
    public void RefusesABarcodeOverTheLengthLimitWithItsLength()
    {
        var result = OutputRenderer.Render(OutputTemplate.BarcodeOnly, new OutputContext { Code = new string('7', 20) },
            new OutputOptions { MaxBarcodeLength = 16 });

        // The error carries the actual length, 20, not the limit of 16.
        Assert.Equal((OutputRenderError.BarcodeTooLong, 20), (result.Error, result.BarcodeLength));
    }
}
