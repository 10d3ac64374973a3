using System;
using System.Buffers;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Evlebex.App.ViewModels;

namespace Evlebex.App.Views;

public partial class LogPage : UserControl, IFindTarget
{
    /// Narrowest width the Time column gets.
    internal const double TimeColumnMinimum = 76;

    /// Horizontal padding the DataGrid cell template adds around the text.
    internal const double TimeCellExtra = 36;

    /// <summary>
    /// Ids of the selected rows, not row objects, so a selection can be found again among rows
    /// rebuilt by the model.
    /// </summary>
    private HashSet<Guid> _selected = [];
    /// <summary>
    /// True between RowsChanging and RowsChanged, while the grid drops and re-adds rows.
    /// </summary>
    private bool _rebinding;

    /// The table, exposed for behavior tests.
    internal DataGrid Grid => Table;

    public LogPage()
    {
        InitializeComponent();
        // The handlers move with the view model, so a replaced model stops driving this page and
        // the new one does.
        DataContextChanged += (_, e) =>
        {
            if (e.OldValue is LogViewModel previous)
            {
                previous.RowsChanging -= OnRowsChanging;
                previous.RowsChanged -= OnRowsChanged;
            }

            if (e.NewValue is LogViewModel current)
            {
                current.RowsChanging += OnRowsChanging;
                current.RowsChanged += OnRowsChanged;
            }

            // Headers, sort arrow and column width all read the model, so they are refreshed
            // whenever the model changes.
            ShowHeaders();
            ShowSortDirection();
            FitTimeColumn();
        };
    }

    // Focus may move off a row that is about to go: keep its identity before
    // the source goes away.
    private void OnRowsChanging(object? sender, EventArgs e)
    {
        _rebinding = true;
        // The grid has not yet lost these rows here; by the time of RowsChanged they may be gone.
        _selected = Table.SelectedItems.OfType<LogRow>().Select(row => row.Id).ToHashSet();
    }

    private void OnRowsChanged(object? sender, EventArgs e)
    {
        // The finally clears the flag even if re-adding throws, so later user selections are still
        // recorded.
        try
        {
            // Rows are matched by Id. A selected Id missing from the new rows is simply not
            // reselected.
            if (_selected.Count > 0 && ViewModel is { } model)
            {
                foreach (var row in model.Rows.Where(row => _selected.Contains(row.Id)))
                {
                    // These Adds raise SelectionChanged, and _rebinding keeps that from
                    // overwriting _selected mid-loop.
                    Table.SelectedItems.Add(row);
                }
            }
        }
        finally
        {
            _rebinding = false;
        }

        FitTimeColumn();
    }

    /// The column ruler: the widest Time shape in the loaded rows, plus room
    /// in the cell template, measured in the font the cell uses.
    private void FitTimeColumn()
    {
        // Nothing is measured without a model. The column keeps its previous MinWidth.
        if (ViewModel is not { } model)
        {
            return;
        }

        // Size 13 and the Font.Text resource must match the cell template, or the measured width
        // does not fit the text shown.
        var measure = new TextBlock { FontSize = 13 };
        measure.FontFamily = TryFindResource("Font.Text") as FontFamily ?? measure.FontFamily;
        // Tabular numerals give every digit the same advance, which is what lets Shape collapse
        // digits to '0'.
        Typography.SetNumeralAlignment(measure, FontNumeralAlignment.Tabular);

        double widest = 0;
        // Distinct measures each shape once. Thousands of rows with one format need a single
        // Measure.
        foreach (var time in model.Rows.Select(row => Shape(row.Time)).Distinct())
        {
            measure.Text = time;
            measure.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            widest = Math.Max(widest, measure.DesiredSize.Width);
        }

        // The result is never below 76. A widest shape of 52.3 gives ceil 53 + 36 = 89, and one of
        // 30 gives 66, raised to 76.
        TimeColumn.MinWidth = Math.Max(TimeColumnMinimum, Math.Ceiling(widest) + TimeCellExtra);
    }

    /// Digits become one designed glyph, so 09:41:27 and 10:08:55 share a
    /// shape: -, ., / and : keep their designed advances and break the rows.
    private static string Shape(string time) =>
        string.Create(time.Length, time, static (Span<char> shape, string source) =>
        {
            for (var index = 0; index < source.Length; index++)
            {
                // A row of "09:41:27" measures as "00:00:00". Any other character is copied
                // unchanged.
                shape[index] = source[index] is >= '0' and <= '9' ? '0' : source[index];
            }
        });

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // While rows are being rebound, the selection saved before the change is kept instead of
        // the grid's partial one.
        if (!_rebinding)
        {
            _selected = Table.SelectedItems.OfType<LogRow>().Select(row => row.Id).ToHashSet();
        }
    }

    private void OnSorting(object sender, DataGridSortingEventArgs e)
    {
        // The click order is remembered here; the rows the model delivers
        // decide what is shown.
        e.Handled = true;

        // Result and App map to no LogColumn, so clicks on them are swallowed and change no order.
        if (ViewModel is not { } model ||
            ColumnOf(e.Column) is not { } column)
        {
            return;
        }

        // The model decides the new column and direction, and ShowSortDirection then reads it
        // back.
        model.Sort(column);
        ShowSortDirection();
    }

    /// Only the four logged columns are sortable.
    private LogColumn? ColumnOf(DataGridColumn column) =>
        ReferenceEquals(column, TimeColumn) ? LogColumn.Time :
        ReferenceEquals(column, DeviceColumn) ? LogColumn.Device :
        ReferenceEquals(column, CodeColumn) ? LogColumn.Code :
        ReferenceEquals(column, TypeColumn) ? LogColumn.Type :
        null;

    /// Titles arrive from the model.
    private void ShowHeaders()
    {
        if (ViewModel is not { } model)
        {
            return;
        }

        var titles = model.ColumnTitles;
        // This order must match the order of model.ColumnTitles, and at least six titles are
        // indexed.
        DataGridColumn[] columns = [TimeColumn, DeviceColumn, CodeColumn, TypeColumn, ResultColumn, AppColumn];

        for (var index = 0; index < columns.Length; index++)
        {
            columns[index].Header = titles[index];
        }
    }

    /// The arrow shows on whichever column the model sorts by.
    private void ShowSortDirection()
    {
        if (ViewModel is not { } model)
        {
            return;
        }

        foreach (var (column, which) in new[]
        {
            (TimeColumn, LogColumn.Time),
            (DeviceColumn, LogColumn.Device),
            (CodeColumn, LogColumn.Code),
            (TypeColumn, LogColumn.Type)
        })
        {
            // Every other sortable column is cleared to null, so only one arrow shows.
            column.SortDirection = model.SortColumn == which
                ? model.SortDescending ? ListSortDirection.Descending : ListSortDirection.Ascending
                : null;
        }
    }

    private void OnCanCopy(object sender, CanExecuteRoutedEventArgs e) =>
        e.CanExecute = Table.SelectedItems.Count > 0;

    /// <summary>
    /// Ids are passed, not rows, and copying the text is left to the model.
    /// </summary>
    private void OnCopy(object sender, ExecutedRoutedEventArgs e) =>
        ViewModel?.CopyCodes(Table.SelectedItems.OfType<LogRow>().Select(row => row.Id));

    private void OnFind(object sender, ExecutedRoutedEventArgs e)
    {
        // Marked handled so the command does not route on past the page.
        e.Handled = true;
        FocusSearch();
    }

    /// Ctrl+F belongs to the log too.
    public void FocusSearch()
    {
        SearchBox.Focus();
        SearchBox.SelectAll();
    }

    private LogViewModel? ViewModel => DataContext as LogViewModel;
}
