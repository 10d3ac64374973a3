using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;

namespace Evlebex.App.Appearance;

/// <summary>
/// Puts the light or dark brand resources into the application, following the Windows app theme
/// unless the launch asked for one.
/// </summary>
/// <remarks>
/// Keys: <c>Brand.AccentBrush</c>, <c>Brand.MintBrush</c>, <c>Brand.WarningBrush</c>,
/// <c>Brand.DangerBrush</c>, <c>Brand.NeutralBrush</c>, <c>Brand.SurfaceBrush</c>,
/// <c>Brand.TextBrush</c> and <c>Font.Text</c>, with implicit styles for the standard controls whose own
/// styles fix their text to the system colour or draw on a white panel of their own.
/// </remarks>
public sealed class ThemeService : IDisposable
{
    private const string PersonalizeKey = @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize";

    private readonly Application _application;
    private readonly IUiDispatcher _dispatcher;
    private AppearanceOverride? _override;
    private ResourceDictionary? _current;
    private bool _dark;
    private bool _started;

    public ThemeService(Application application, IUiDispatcher dispatcher)
    {
        ArgumentNullException.ThrowIfNull(application);
        ArgumentNullException.ThrowIfNull(dispatcher);
        _application = application;
        _dispatcher = dispatcher;
    }

    /// <summary>Applies the theme, then follows Windows' changes unless <paramref name="appearance"/> fixes one.</summary>
    public void Start(AppearanceOverride? appearance)
    {
        _override = appearance;
        Apply();
        if (!_started && appearance is null)
        {
            _started = true;
            SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        }
    }

    public void Dispose()
    {
        if (_started)
        {
            _started = false;
            SystemEvents.UserPreferenceChanged -= OnUserPreferenceChanged;
        }
    }

    /// <summary>Raised on the system events thread; the theme is switched on the UI thread.</summary>
    private void OnUserPreferenceChanged(object? sender, UserPreferenceChangedEventArgs e)
    {
        if (e.Category == UserPreferenceCategory.General)
        {
            _dispatcher.Post(Apply);
        }
    }

    private void Apply()
    {
        var dark = _override switch
        {
            AppearanceOverride.Dark => true,
            AppearanceOverride.Light => false,
            _ => !AppsUseLightTheme(),
        };
        if (_current is not null && dark == _dark)
        {
            return;
        }

        _dark = dark;
        var resources = dark ? Dark() : Light();
        var merged = _application.Resources.MergedDictionaries;
        if (_current is not null)
        {
            merged.Remove(_current);
        }

        merged.Add(resources);
        _current = resources;
    }

    /// <summary>Windows' app theme; light when it cannot be read.</summary>
    private static bool AppsUseLightTheme()
    {
        using var personalize = Registry.CurrentUser.OpenSubKey(PersonalizeKey);
        return personalize?.GetValue("AppsUseLightTheme") is not int light || light != 0;
    }

    private static ResourceDictionary Light() =>
        Resources("#005FB8", "#0F7B0F", "#9D5D00", "#C42B1C", "#616161", "#F3F3F3", "#1A1A1A");

    private static ResourceDictionary Dark() =>
        Resources("#60CDFF", "#6CCB5F", "#FCE100", "#FF99A4", "#9E9E9E", "#202020", "#FFFFFF");

    private static ResourceDictionary Resources(
        string accent, string mint, string warning, string danger, string neutral, string surface, string text)
    {
        var surfaceBrush = Brush(surface);
        var textBrush = Brush(text);
        return new()
        {
            ["Brand.AccentBrush"] = Brush(accent),
            ["Brand.MintBrush"] = Brush(mint),
            ["Brand.WarningBrush"] = Brush(warning),
            ["Brand.DangerBrush"] = Brush(danger),
            ["Brand.NeutralBrush"] = Brush(neutral),
            ["Brand.SurfaceBrush"] = surfaceBrush,
            ["Brand.TextBrush"] = textBrush,
            ["Font.Text"] = new FontFamily("Segoe UI Variable Text, Segoe UI"),
            [typeof(CheckBox)] = Implicit(typeof(CheckBox), Control.ForegroundProperty, textBrush),
            [typeof(RadioButton)] = Implicit(typeof(RadioButton), Control.ForegroundProperty, textBrush),
            [typeof(TabControl)] = Implicit(typeof(TabControl), Control.BackgroundProperty, surfaceBrush),
            [typeof(DataGrid)] = Implicit(typeof(DataGrid), Control.BackgroundProperty, surfaceBrush),
        };
    }

    private static Style Implicit(Type type, DependencyProperty property, Brush brush) =>
        new(type) { Setters = { new Setter(property, brush) } };

    private static SolidColorBrush Brush(string color)
    {
        var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
        brush.Freeze();
        return brush;
    }
}
