/*
 * Extension methods that set up a data-bound grid and export what it shows. ApplyGridOptions
 * copies view settings and hooks filter popups, so each list filter popup gains a menu item that
 * copies its checked values to the clipboard. The static _treeElement carries the popup's tree
 * from the initialization handler to that item's click handler. ConfigureColumns formats and
 * centers the columns of a DataTable source and, when clock-in or clock-out columns exist, forces
 * list filter popups for them. TryExportVisibleRows copies the visible columns and chosen rows
 * into a new DataTable along with the source's extended properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Telerik.WinControls;
using Telerik.WinControls.UI;

internal static class GridViewExtensions
{
   /// <summary>
   /// Shared by all grids and overwritten each time a list popup initializes, so a copy acts on the
   /// tree of the popup that opened last.
   /// </summary>
   private static RadTreeViewElement _treeElement;
    /// <summary>
    /// Copies each ViewOptions flag to the grid property of the same name.
    /// </summary>
    public static void ApplyGridOptions(this RadGridView grid, ViewOptions gridViewProperties)
    {
        grid.AllowAddNewRow = gridViewProperties.AllowAddNewRow;
        grid.AllowCellContextMenu = gridViewProperties.AllowCellContextMenu;
        grid.AllowColumnHeaderContextMenu = gridViewProperties.AllowColumnHeaderContextMenu;
        grid.AllowColumnChooser = gridViewProperties.AllowColumnChooser;
        grid.AllowColumnReorder = gridViewProperties.AllowColumnReorder;
        grid.AllowRowResize = gridViewProperties.AllowRowResize;
        grid.EnableAlternatingRowColor = gridViewProperties.EnableAlternatingRowColor;
        grid.EnableFiltering = gridViewProperties.EnableFiltering;
        grid.EnableGrouping = gridViewProperties.EnableGrouping;
        grid.EnableSorting = gridViewProperties.EnableSorting;
        grid.MultiSelect = gridViewProperties.MultiSelect;
        grid.ReadOnly = gridViewProperties.ReadOnly;
        grid.SelectionMode = gridViewProperties.SelectionMode;
        grid.ShowFilteringRow = gridViewProperties.ShowFilteringRow;
        grid.ShowHeaderCellButtons = gridViewProperties.ShowHeaderCellButtons;
        grid.ShowRowHeaderColumn = gridViewProperties.ShowRowHeaderColumn;
        grid.FilterPopupInitialized += new FilterPopupInitializedEventHandler(onSetRadListFilterPopup);
    }

    private static void onSetRadListFilterPopup(object sender, FilterPopupInitializedEventArgs e)
    {
        if (e.FilterPopup is RadListFilterPopup filterPopup)
        {
            filterPopup.MenuTreeElement.EnableBlanks = false;
            _treeElement = filterPopup.MenuTreeElement.TreeView.TreeViewElement;
            RadMenuItem copyMenuItem = new RadMenuItem
            {
                StretchVertically = false,
                Text = "Copy Checked Filter Items",
                ToolTipText = "Only those items that have actual values (excluding the '(Show all)' item)",
            };
            copyMenuItem.Click += onGridFilerPopupCopyRequested;
            // Index 1 places the copy item second in the popup's menu.
            filterPopup.Items.Insert(1, copyMenuItem);
        }
    }

    private static void onGridFilerPopupCopyRequested(object sender, EventArgs e)
    {
        var stringBuilder = new System.Text.StringBuilder();
        // Needs _treeElement to have been set by an earlier popup initialization; reads the
        // children of the tree's last top-level node.
        foreach (RadTreeNode child in _treeElement.Nodes.Last().Nodes)
        {
            // Each checked value except "(Blanks)" goes on its own line; checked "A" and "B" give
            // "A", newline, "B", newline.
            if (child.Checked && child.Text != "(Blanks)") stringBuilder.Append(child.Text + Environment.NewLine);
        }

        string str = stringBuilder.ToString();   
        // Leaves the clipboard untouched when nothing was checked.
        if (!string.IsNullOrWhiteSpace(str)) System.Windows.Clipboard.SetText(str);
    }

    public static void ConfigureColumns(this RadGridView grid)
    {
        if (!(grid.DataSource is DataTable dataTable)) return;
        
        bool hasDates = false, hasTimes = false;
        DataColumnCollection columns = dataTable.Columns;
        GridViewColumnCollection gridColumns = grid.Columns;
        // Clock-in and clock-out columns are marked through ColumnHelpers, and only when typed
        // DateTime, before the loop below tests IsClockIn and IsClockOut.
        if (columns.Contains(ProcessHoursColumns.clockin))
        {
            DataColumn column = columns[ProcessHoursColumns.clockin];
            if (column.DataType == typeof(DateTime)) ColumnHelpers.setClockInProperties(column);
        }

        if (columns.Contains(ProcessHoursColumns.clockout))
        {
            DataColumn column = columns[ProcessHoursColumns.clockout];
            if (column.DataType == typeof(DateTime)) ColumnHelpers.setClockOutProperties(column);
        }

        for (int i = 0; i < columns.Count; ++i)
        {
            DataColumn column = columns[i];
            // Pairs data column i with grid column i, so both collections must list the same
            // columns in the same order.
            GridViewDataColumn gridColumn = gridColumns[i];
            if (ColumnHelpers.IsClockIn(column))
            {
                hasDates = true;
                gridColumn.FormatString = "{0:ddd, MMM d, yyyy}";
            }
            else if (ColumnHelpers.IsClockOut(column))
            {
                hasTimes = true;
                gridColumn.FormatString = "{0:h:mm tt}";
            }
            else if (!gridColumn.IsVisible || (column.DataType == typeof(string) && !ColumnHelpers.IsNumberWithUnitsOfTime(column))) continue;
            gridColumn.TextAlignment = ContentAlignment.MiddleCenter;
        }

        // The popup handler is attached only when a clock-in or clock-out column was found.
        if (hasDates || hasTimes) grid.FilterPopupRequired += new FilterPopupRequiredEventHandler(gridFilterPopupRequired);
    }

    private static void gridFilterPopupRequired(object sender, FilterPopupRequiredEventArgs e)
    {
        if (!(e.Column.OwnerTemplate.DataSource is DataTable dataTable)) return;
        DataColumn column = dataTable.Columns[e.Column.Name];
        // Replaces the popup for these columns with a list popup, the kind onSetRadListFilterPopup
        // extends with the copy item.
        if (ColumnHelpers.IsClockIn(column) || ColumnHelpers.IsClockOut(column)) e.FilterPopup = new RadListFilterPopup(e.Column);
    }

    /// <summary>
    /// Returns false with table null when the grid is not bound to a DataTable. Output columns
    /// follow the grid's column order and skip hidden ones.
    /// </summary>
    public static bool TryExportVisibleRows(this RadGridView grid, out DataTable table, bool childRows)
    {
        if (!(grid.DataSource is DataTable source))
        {
            table = null;
            return false;
        }
        
        table = new DataTable();
        List<int> ordinals = new List<int>(grid.Columns.Count);
        for (int c = 0; c < grid.Columns.Count; c++)
        {
            GridViewDataColumn sourceColumn = grid.Columns[c];
            if (!sourceColumn.IsVisible) continue;
            // ordinals maps each output column to its source column by name; visible A and C with
            // hidden B between them (source ordinals 0, 1, 2) give ordinals 0 and 2.
            ordinals.Add(source.Columns[sourceColumn.Name].Ordinal);
            DataColumn destColumn = table.Columns.Add(sourceColumn.Name, sourceColumn.DataType);
            // Keeps the centered alignment as a column marking in the export.
            if (sourceColumn.TextAlignment == ContentAlignment.MiddleCenter) ColumnHelpers.setTextAlignmentMiddleCenter(destColumn);
        }

        IEnumerable<GridViewRowInfo> rows;
        if (childRows) rows = grid.ChildRows;
        else rows = grid.Rows;

        object[] destValues = new object[ordinals.Count];
        foreach (GridViewRowInfo gridRow in rows)
        {
            // Values are taken from the row's ItemArray by source ordinal, not from the grid's
            // formatted cell text.
            object[] itemArray = RowConverter.getRow(gridRow).ItemArray;
            for (int destOrdinal = 0; destOrdinal < ordinals.Count; destOrdinal++)
                destValues[destOrdinal] = itemArray[ordinals[destOrdinal]];
            // Rows.Add copies the array into a new row, so one buffer serves every row.
            table.Rows.Add(destValues);
        }

        // Extended properties are copied entry by entry; the values themselves are shared, not
        // cloned.
        foreach (System.Collections.DictionaryEntry item in source.ExtendedProperties)
            table.ExtendedProperties[item.Key] = item.Value;

        for (int destOrdinal = 0; destOrdinal < ordinals.Count; destOrdinal++)
        {
            DataColumn destColumn = table.Columns[destOrdinal];
            foreach (System.Collections.DictionaryEntry item in source.Columns[ordinals[destOrdinal]].ExtendedProperties)
                destColumn.ExtendedProperties[item.Key] = item.Value;
        }

        return true;
    }
}
