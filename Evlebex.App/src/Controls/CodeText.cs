using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Evlebex.App.Controls;

/// <summary>A sentence with a code set apart in it, such as the HUD's line or the output preview.</summary>
public class CodeText : TextBlock
{
    public static readonly DependencyProperty PrefixProperty = Register(nameof(Prefix));

    public static readonly DependencyProperty CodeProperty = Register(nameof(Code));

    public static readonly DependencyProperty SuffixProperty = Register(nameof(Suffix));

    /// <summary>The text before the code.</summary>
    public string Prefix
    {
        get => (string)GetValue(PrefixProperty);
        set => SetValue(PrefixProperty, value);
    }

    /// <summary>The code, set apart.</summary>
    public string Code
    {
        get => (string)GetValue(CodeProperty);
        set => SetValue(CodeProperty, value);
    }

    /// <summary>The text after the code.</summary>
    public string Suffix
    {
        get => (string)GetValue(SuffixProperty);
        set => SetValue(SuffixProperty, value);
    }

    private static DependencyProperty Register(string name) =>
        DependencyProperty.Register(name, typeof(string), typeof(CodeText),
            new PropertyMetadata("", (d, _) => ((CodeText)d).Compose()));

    /// <summary>The code goes in bold between the text before and after it.</summary>
    private void Compose()
    {
        Inlines.Clear();
        Inlines.Add(new Run(Prefix));
        Inlines.Add(new Bold(new Run(Code)));
        Inlines.Add(new Run(Suffix));
    }
}
