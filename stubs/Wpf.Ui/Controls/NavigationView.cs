// Stands in for Wpf.Ui.Controls.NavigationView of the WPF-UI package: a pane of items (menu items
// at the top, footer items at the bottom) and a host showing the page the provider gives for the
// selected item.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Wpf.Ui.Abstractions;

namespace Wpf.Ui.Controls;

/// <summary>Navigation between pages: a pane of <see cref="NavigationViewItem"/>s and the page of the selected one.</summary>
public class NavigationView : Control
{
    /// <summary>The pane's width when open; closed, it shows only the icons.</summary>
    private const double OpenPaneWidth = 220;
    private const double ClosedPaneWidth = 48;

    /// <summary>Identifies <see cref="IsPaneOpen"/>.</summary>
    public static readonly DependencyProperty IsPaneOpenProperty =
        DependencyProperty.Register(nameof(IsPaneOpen), typeof(bool), typeof(NavigationView),
            new PropertyMetadata(true, (d, _) => ((NavigationView)d).UpdatePane()));

    private readonly ListBox _menu = new() { BorderThickness = new Thickness(0) };
    private readonly ListBox _footer = new() { BorderThickness = new Thickness(0) };
    private readonly DockPanel _pane = new() { Width = OpenPaneWidth };
    private readonly ContentPresenter _page = new();
    private readonly Grid _root = new();
    private INavigationViewPageProvider? _provider;
    private bool _selecting;

    /// <summary>Builds the pane and the page host.</summary>
    public NavigationView()
    {
        DockPanel.SetDock(_footer, Dock.Bottom);
        _pane.Children.Add(_footer);
        _pane.Children.Add(_menu);
        _root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        _root.ColumnDefinitions.Add(new ColumnDefinition());
        Grid.SetColumn(_page, 1);
        _root.Children.Add(_pane);
        _root.Children.Add(_page);
        AddVisualChild(_root);
        AddLogicalChild(_root);
        _menu.SelectionChanged += (_, _) => OnSelected(_menu);
        _footer.SelectionChanged += (_, _) => OnSelected(_footer);
    }

    /// <summary>The items at the top of the pane.</summary>
    public IList MenuItems => _menu.Items;

    /// <summary>The items at the bottom of the pane.</summary>
    public IList FooterMenuItems => _footer.Items;

    /// <summary>Whether the pane shows titles, or only icons.</summary>
    public bool IsPaneOpen
    {
        get => (bool)GetValue(IsPaneOpenProperty);
        set => SetValue(IsPaneOpenProperty, value);
    }

    /// <summary>Sets the provider that gives the page for each page type.</summary>
    public void SetPageProviderService(INavigationViewPageProvider provider) => _provider = provider;

    /// <summary>
    /// Selects the item for <paramref name="pageType"/> and shows the provider's page for it;
    /// <see langword="false"/> when the provider has none.
    /// </summary>
    public bool Navigate(Type pageType)
    {
        if (_provider?.GetPage(pageType) is not { } page)
        {
            return false;
        }

        _selecting = true;
        try
        {
            Select(_menu, pageType);
            Select(_footer, pageType);
        }
        finally
        {
            _selecting = false;
        }

        _page.Content = page;
        return true;
    }

    /// <inheritdoc />
    protected override int VisualChildrenCount => 1;

    /// <inheritdoc />
    protected override System.Windows.Media.Visual GetVisualChild(int index) =>
        index == 0 ? _root : throw new ArgumentOutOfRangeException(nameof(index));

    /// <inheritdoc />
    protected override Size MeasureOverride(Size constraint)
    {
        _root.Measure(constraint);
        return _root.DesiredSize;
    }

    /// <inheritdoc />
    protected override Size ArrangeOverride(Size arrangeBounds)
    {
        _root.Arrange(new Rect(arrangeBounds));
        return arrangeBounds;
    }

    private static void Select(Selector list, Type pageType) =>
        list.SelectedItem = list.Items.OfType<NavigationViewItem>().FirstOrDefault(item => item.TargetPageType == pageType);

    private void OnSelected(Selector list)
    {
        // A click on an item opens its page; selecting it from Navigate does not come back here.
        if (_selecting || list.SelectedItem is not NavigationViewItem { TargetPageType: { } type })
        {
            return;
        }

        Navigate(type);
    }

    private void UpdatePane() => _pane.Width = IsPaneOpen ? OpenPaneWidth : ClosedPaneWidth;
}
