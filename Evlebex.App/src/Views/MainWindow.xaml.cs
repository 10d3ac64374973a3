using System.ComponentModel;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using System.Windows.Media;
using Evlebex.App.Formatting;
using Evlebex.App.Model;
using Evlebex.Localization;
using Wpf.Ui.Abstractions;
using Wpf.Ui.Controls;

namespace Evlebex.App.Views;

/// <summary>The application shell: navigation, the welcome page, and the window commands.</summary>
public partial class MainWindow : FluentWindow
{
    /// The window width at which navigation opens as a pane rather than as a narrow bar of icons.
    public const double WidePaneWidth = 900;

    /// <summary>
    /// The toggle button is matched by this name or by its automation ID, whichever the navigation
    /// view's template sets.
    /// </summary>
    const string ToggleButtonName = "NavigationToggleButton";

    readonly IReadOnlyList<ShellPage> _pages;
    readonly ShellPageProvider _provider;
    /// <summary>
    /// Stays null when no page has the Devices ID, and SetConnectedCount then does nothing.
    /// </summary>
    NavigationViewItem? _devicesItem;
    /// <summary>
    /// Kept apart from the item so the spoken name can be rebuilt from the plain title on each
    /// count change.
    /// </summary>
    string _devicesTitle = "";
    /// <summary>
    /// Once set, OnClosing lets the close go through and the Loaded handler no longer shows a page.
    /// </summary>
    bool _exiting;

    /// Creates the shell with its pages and the command run when one of them is pressed.
    public MainWindow(IReadOnlyList<ShellPage> pages, ICommand pair, ICommand? help = null)
    {
        ArgumentNullException.ThrowIfNull(pages);
        ArgumentNullException.ThrowIfNull(pair);

        InitializeComponent();
        _pages = pages;
        // The navigation view asks this provider for page instances, and ViewOf and FindOnPage
        // read back the same instances from it.
        _provider = new ShellPageProvider(pages);
        // A click in the navigation pane shows a page without ShowPage, so the page the navigation
        // view asks for is what Current follows.
        _provider.PageRequested += (_, id) => Current = id;

        // The title-bar icon is drawn for the DPI of the monitor the window starts on;
        // OnDpiChanged draws it again as the window moves between monitors.
        Icon = AppIcon.WindowIcon;
        // The scale passed here is the horizontal DPI scale only; a scale of 1.5 asks for the icon
        // drawn at 150 percent.
        TitleBar.Icon = AppIcon.TitleBarIcon(VisualTreeHelper.GetDpi(this).DpiScaleX);

        foreach (ShellPage page in pages)
        {
            var item = new NavigationViewItem
            {
                Content = page.Title,
                Icon = new SymbolIcon(page.Icon, 14),
                TargetPageType = page.ViewType,
                Tag = page.Id,
                NavigationCacheMode = NavigationCacheMode.Required,
            };
            AutomationProperties.SetName(item, page.Title);
            if (page.Id == ShellPageId.Devices)
            {
                _devicesItem = item;
                _devicesTitle = page.Title;
            }
            (page.InFooter ? Navigation.FooterMenuItems : Navigation.MenuItems).Add(item);
            if (page.Shortcut is { } key)
            {
                // Each page with a shortcut gets Ctrl plus its key; a page without one gets no
                // binding.
                InputBindings.Add(new KeyBinding(new ShowPageCommand(this, page.Id), key, ModifierKeys.Control));
            }
        }

        // Ctrl+N pairs a phone.
        InputBindings.Add(new KeyBinding(pair, Key.N, ModifierKeys.Control));
        // F1 opens help.
        if (help is not null)
        {
            InputBindings.Add(new KeyBinding(help, Key.F1, ModifierKeys.None));
        }
        // Ctrl+F routes to the current page's search box when that page offers one; otherwise the
        // command is left unhandled.
        CommandBindings.Add(new CommandBinding(ApplicationCommands.Find, (_, e) => FindOnPage(e)));
        PreviewKeyDown += OnPreviewKeyDown;

        Navigation.SetPageProviderService(_provider);

        // Open the navigation pane when the window is wide and close it again when it is narrow.
        SizeChanged += (_, _) => Navigation.IsPaneOpen = ActualWidth >= WidePaneWidth;
        // The toggle button exists only after the navigation view applies its template, so the
        // search waits for Loaded.
        Navigation.Loaded += (_, _) => NameTheToggleButton();

        Loaded += (_, _) =>
        {
            // A window marked for exit before loading shows no page.
            if (!_exiting)
            {
                // The first page in the list is shown unless one was already picked, for instance
                // through ShowPage before loading.
                ShowPage(Current ?? pages[0].Id);
            }
        };
    }

    /// Raised when the window is closed without exiting, so the host can tuck the window away.
    public event EventHandler? HideRequested;

    /// The page the navigation view is showing; <see langword="null"/> until the first is shown.
    public ShellPageId? Current { get; private set; }

    /// Shows the page with the given <paramref name="id"/>, selecting it in the navigation view.
    public void ShowPage(ShellPageId id)
    {
        var page = _pages.FirstOrDefault(candidate => candidate.Id == id);
        // An ID with no matching page is ignored and Current stays as it was.
        if (page is null)
        {
            return;
        }
        Current = id;
        Navigation.Navigate(page.ViewType);
    }

    /// <summary>Whether the welcome page is showing in place of the navigation view.</summary>
    public bool IsWelcomeShowing => WelcomeHost.Visibility == Visibility.Visible;

    /// <summary>The page for this shell, for the host.</summary>
    internal FrameworkElement ViewOf(ShellPageId id) => _provider.ViewOf(id);

    /// <summary>Shows the welcome page in place of the navigation view.</summary>
    public void ShowWelcome(FrameworkElement welcome)
    {
        ArgumentNullException.ThrowIfNull(welcome);
        WelcomeHost.Content = welcome;
        WelcomeHost.Visibility = Visibility.Visible;
        // Hidden rather than Collapsed keeps the navigation view's layout and page state while the
        // welcome covers it.
        Navigation.Visibility = Visibility.Hidden;
    }

    /// <summary>Puts the welcome away and shows the pages once more.</summary>
    public void HideWelcome()
    {
        WelcomeHost.Content = null;
        WelcomeHost.Visibility = Visibility.Collapsed;
        Navigation.Visibility = Visibility.Visible;
    }

    /// <summary>Shows how many phones are paired on the Devices page's entry, as a badge and in its name.</summary>
    public void SetConnectedCount(int count)
    {
        if (_devicesItem is null)
        {
            return;
        }
        // A count of zero or less removes the badge and leaves only the plain title as the spoken
        // name.
        _devicesItem.InfoBadge = count > 0 ? new InfoBadge { Value = AppFormats.Number(count), Severity = InfoBadgeSeverity.Informational } : null;
        // The count is part of the entry's spoken name as well.
        AutomationProperties.SetName(_devicesItem, count > 0
            ? Strings.Format("device.title", _devicesTitle, Strings.Plural("main.connected", count))
            : _devicesTitle);
    }

    /// <summary>Lets the window reach its real close on the next host request.</summary>
    public void PrepareForExit() => _exiting = true;

    /// <summary>Closes the window for exit from a path that did not mark itself first.</summary>
    public void CloseForExit()
    {
        PrepareForExit();
        Close();
    }

    /// <summary>Re-sharpens the marks if the window is moved to a monitor with a different scale.</summary>
    protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
    {
        base.OnDpiChanged(oldDpi, newDpi);
        TitleBar.Icon = AppIcon.TitleBarIcon(newDpi.DpiScaleX);
    }

    /// <summary>
    /// Closing the window tucks it away rather than ending the program; only Exit ends the
    /// program, and it marks <see cref="_exiting"/> before closing the window.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
        // A close that is not an exit is cancelled and turned into a hide request, so the window
        // and its pages survive.
        if (!_exiting)
        {
            e.Cancel = true;
            HideRequested?.Invoke(this, EventArgs.Empty);
        }
        base.OnClosing(e);
    }

    /// <summary>Gives the navigation view's own toggle button a spoken name.</summary>
    void NameTheToggleButton()
    {
        if (FindToggleButton(Navigation) is { } button)
        {
            AutomationProperties.SetName(button, Strings.Get("main.toggle_navigation"));
        }
    }

    /// <summary>Looks through the visual tree for the navigation view's toggle button.</summary>
    static FrameworkElement? FindToggleButton(DependencyObject parent)
    {
        for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            DependencyObject child = VisualTreeHelper.GetChild(parent, i);
            // The search is depth first and returns the first element that matches by name or by
            // automation ID.
            if (child is FrameworkElement element
                && (element.Name == ToggleButtonName || AutomationProperties.GetAutomationId(element) == ToggleButtonName))
            {
                return element;
            }
            if (FindToggleButton(child) is { } found)
            {
                return found;
            }
        }
        return null;
    }

    /// With an input method active, Ctrl+Comma arrives as an IME-processed key and misses the
    /// Settings key binding; it opens Settings here instead.
    void OnPreviewKeyDown(object sender, KeyEventArgs? e)
    {
        // Settings opens only when it is among the pages and the welcome is not covering the
        // navigation view.
        if (e is not null && e.Key == Key.ImeProcessed && e.ImeProcessedKey == Key.OemComma && Keyboard.Modifiers == ModifierKeys.Control && _pages.Any(page => page.Id == ShellPageId.Settings) && !IsWelcomeShowing)
        {
            e.Handled = true;
            ShowPage(ShellPageId.Settings);
        }
    }

    void FindOnPage(ExecutedRoutedEventArgs e)
    {
        // Nothing happens while the welcome is showing, before any page is shown, or when the page
        // has no search.
        if (Current is not { } page || _provider.ViewOf(page) is not IFindTarget target || IsWelcomeShowing)
        {
            return;
        }
        e.Handled = true;
        target.FocusSearch();
    }

    /// <summary>Shows one page of the shell; bound to the page's keyboard shortcut.</summary>
    sealed class ShowPageCommand : ICommand
    {
        readonly MainWindow _window;
        readonly ShellPageId _id;

        public ShowPageCommand(MainWindow window, ShellPageId id)
        {
            _window = window;
            _id = id;
        }

        public event EventHandler? CanExecuteChanged
        {
            // CanExecute is always true, so there is never a change to report and handlers are not
            // kept.
            add { }
            remove { }
        }

        public bool CanExecute(object? parameter) => true;

        public void Execute(object? parameter) => _window.ShowPage(_id);
    }
}
