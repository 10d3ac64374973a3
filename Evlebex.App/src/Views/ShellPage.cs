using System.Windows;
using System.Windows.Input;
using Wpf.Ui.Controls;
using Evlebex.App.Model;

namespace Evlebex.App.Views;

/// <summary>A page shown in the shell's navigation view.</summary>
public sealed record ShellPage(ShellPageId Id, string Title, SymbolRegular Icon, bool InFooter, Key? Shortcut, Type ViewType, Func<FrameworkElement> Create);
