/*
 * Lets XAML look up a localized string by id, resolving the text through Strings.Get once, when
 * the markup is loaded.
 */
using System.Windows.Markup;

namespace Evlebex.App.Localization;

[MarkupExtensionReturnType(typeof(string))]
public sealed class TextExtension : MarkupExtension
{
    public TextExtension()
    {
    }

    public TextExtension(string id)
    {
        Id = id;
    }

    [ConstructorArgument("id")]
    public string Id { get; set; } = "";

    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return Evlebex.Localization.Strings.Get(Id);
    }
}
