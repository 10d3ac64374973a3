// Stands in for Wpf.Ui.Controls.NavigationViewItem and NavigationCacheMode of the WPF-UI package.
using System.Windows;
using System.Windows.Controls;

namespace Wpf.Ui.Controls;

/// <summary>Whether a navigation view keeps the page of an item.</summary>
public enum NavigationCacheMode
{
    Disabled,
    Enabled,
    Required,
}

/// <summary>One entry of a <see cref="NavigationView"/>: icon, title and badge, and the page it opens.</summary>
public class NavigationViewItem : ContentControl
{
    /// <summary>Identifies <see cref="Icon"/>.</summary>
    public static readonly DependencyProperty IconProperty =
        DependencyProperty.Register(nameof(Icon), typeof(IconElement), typeof(NavigationViewItem), new PropertyMetadata(null));

    /// <summary>Identifies <see cref="InfoBadge"/>.</summary>
    public static readonly DependencyProperty InfoBadgeProperty =
        DependencyProperty.Register(nameof(InfoBadge), typeof(InfoBadge), typeof(NavigationViewItem), new PropertyMetadata(null));

    /// <summary>Identifies <see cref="TargetPageType"/>.</summary>
    public static readonly DependencyProperty TargetPageTypeProperty =
        DependencyProperty.Register(nameof(TargetPageType), typeof(Type), typeof(NavigationViewItem), new PropertyMetadata(null));

    /// <summary>Identifies <see cref="NavigationCacheMode"/>.</summary>
    public static readonly DependencyProperty NavigationCacheModeProperty =
        DependencyProperty.Register(nameof(NavigationCacheMode), typeof(NavigationCacheMode), typeof(NavigationViewItem), new PropertyMetadata(NavigationCacheMode.Disabled));

    static NavigationViewItem()
    {
        // Icon in a fixed column, then the title, with the badge at the right.
        var row = new FrameworkElementFactory(typeof(DockPanel));
        var icon = new FrameworkElementFactory(typeof(ContentPresenter));
        icon.SetValue(DockPanel.DockProperty, Dock.Left);
        icon.SetValue(WidthProperty, 32.0);
        icon.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(IconProperty));
        var badge = new FrameworkElementFactory(typeof(ContentPresenter));
        badge.SetValue(DockPanel.DockProperty, Dock.Right);
        badge.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(InfoBadgeProperty));
        var title = new FrameworkElementFactory(typeof(ContentPresenter));
        title.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
        row.AppendChild(icon);
        row.AppendChild(badge);
        row.AppendChild(title);
        TemplateProperty.OverrideMetadata(typeof(NavigationViewItem), new FrameworkPropertyMetadata(new ControlTemplate(typeof(NavigationViewItem)) { VisualTree = row }));
    }

    /// <summary>The icon before the title.</summary>
    public IconElement? Icon
    {
        get => (IconElement?)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    /// <summary>The badge after the title, or <see langword="null"/> for none.</summary>
    public InfoBadge? InfoBadge
    {
        get => (InfoBadge?)GetValue(InfoBadgeProperty);
        set => SetValue(InfoBadgeProperty, value);
    }

    /// <summary>The type of the page this item opens.</summary>
    public Type? TargetPageType
    {
        get => (Type?)GetValue(TargetPageTypeProperty);
        set => SetValue(TargetPageTypeProperty, value);
    }

    /// <summary>Whether the page is kept; the page provider decides here.</summary>
    public NavigationCacheMode NavigationCacheMode
    {
        get => (NavigationCacheMode)GetValue(NavigationCacheModeProperty);
        set => SetValue(NavigationCacheModeProperty, value);
    }
}
