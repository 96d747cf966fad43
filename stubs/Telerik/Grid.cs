// Stand-in for Telerik UI for WinForms RadGridView (Telerik.WinControls.UI): a grid over a hosted DataGridView, its columns, rows and list filter popup.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum GridViewSelectionMode { CellSelect, FullRowSelect }

    public delegate void FilterPopupRequiredEventHandler(object sender, FilterPopupRequiredEventArgs e);
    public delegate void FilterPopupInitializedEventHandler(object sender, FilterPopupInitializedEventArgs e);

    public interface IGridFilterPopup { }

    /// <summary>Asks for the popup of a column's filter; a handler may set FilterPopup.</summary>
    public class FilterPopupRequiredEventArgs : EventArgs
    {
        public FilterPopupRequiredEventArgs(GridViewDataColumn column) { Column = column; }
        public GridViewDataColumn Column { get; }
        public IGridFilterPopup FilterPopup { get; set; }
    }

    /// <summary>Tells that a column's filter popup is made, before it shows.</summary>
    public class FilterPopupInitializedEventArgs : EventArgs
    {
        public FilterPopupInitializedEventArgs(GridViewDataColumn column, IGridFilterPopup popup) { Column = column; FilterPopup = popup; }
        public GridViewDataColumn Column { get; }
        public IGridFilterPopup FilterPopup { get; }
    }

    /// <summary>The grid level that holds the bound data.</summary>
    public class GridViewTemplate
    {
        public object DataSource { get; internal set; }
    }

    /// <summary>A bound column; its settings change the hosted column's display.</summary>
    public class GridViewDataColumn
    {
        internal readonly DataGridViewColumn Cell;
        internal GridViewDataColumn(GridViewTemplate owner, DataColumn column)
        {
            OwnerTemplate = owner; DataType = column.DataType;
            Cell = new DataGridViewTextBoxColumn { Name = column.ColumnName, HeaderText = column.ColumnName, DataPropertyName = column.ColumnName, ValueType = column.DataType };
        }
        public string Name => Cell.Name;
        public Type DataType { get; }
        public GridViewTemplate OwnerTemplate { get; }
        public bool IsVisible { get => Cell.Visible; set => Cell.Visible = value; }
        /// <summary>A composite format such as "{0:d}" applied to each shown value.</summary>
        public string FormatString { get; set; }
        public ContentAlignment TextAlignment
        {
            get => Cell.DefaultCellStyle.Alignment == DataGridViewContentAlignment.NotSet ? ContentAlignment.MiddleLeft : (ContentAlignment)Cell.DefaultCellStyle.Alignment;
            set => Cell.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)value;
        }
        /// <summary>A value as the grid shows it; empty for no value.</summary>
        internal string Format(object value) => value == null || value is DBNull ? string.Empty
            : string.IsNullOrEmpty(FormatString) ? Convert.ToString(value) : string.Format(FormatString, value);
    }

    public class GridViewColumnCollection : Collection<GridViewDataColumn> { }

    /// <summary>A grid row over one DataRowView.</summary>
    public class GridViewRowInfo
    {
        public GridViewRowInfo(DataRowView item) { DataBoundItem = item; }
        public object DataBoundItem { get; }
    }

    /// <summary>A grid bound to a DataTable, shown by a hosted DataGridView.</summary>
    public partial class RadGridView : RadControl
    {
        readonly DataGridView view = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToDeleteRows = false };
        readonly GridViewTemplate template = new GridViewTemplate();
        readonly ContextMenuStrip cellMenu = new ContextMenuStrip();
        DataView shown;
        bool sorting = true;

        public RadGridView()
        {
            Controls.Add(view);
            cellMenu.Items.Add("Copy", null, (s, e) => { if (view.GetCellCount(DataGridViewElementStates.Selected) > 0) Clipboard.SetDataObject(view.GetClipboardContent()); });
            view.CellContextMenuStripNeeded += (s, e) => { if (AllowCellContextMenu && e.RowIndex >= 0) e.ContextMenuStrip = cellMenu; };
            view.CellFormatting += (s, e) =>
            {
                GridViewDataColumn column = e.ColumnIndex >= 0 && e.RowIndex >= 0 ? Columns[e.ColumnIndex] : null;
                if (column == null || string.IsNullOrEmpty(column.FormatString) || e.Value == null || e.Value is DBNull) return;
                e.Value = column.Format(e.Value);
                e.FormattingApplied = true;
            };
            view.ColumnHeaderMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Right && EnableFiltering && ShowHeaderCellButtons)
                    ShowFilterPopup(Columns[e.ColumnIndex], view.PointToScreen(view.GetCellDisplayRectangle(e.ColumnIndex, -1, false).Location + new Size(e.X, e.Y)));
            };
        }

        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();

        /// <summary>The bound DataTable; its columns become the grid's columns.</summary>
        public object DataSource
        {
            get => template.DataSource;
            set
            {
                template.DataSource = value;
                view.DataSource = null; view.Columns.Clear(); Columns.Clear(); shown = null;
                if (!(value is DataTable table)) return;
                // Hidden-mapped columns are left out, as framework data binding leaves them out.
                foreach (DataColumn c in table.Columns.Cast<DataColumn>().Where(c => c.ColumnMapping != MappingType.Hidden))
                {
                    GridViewDataColumn column = new GridViewDataColumn(template, c);
                    column.Cell.SortMode = sorting ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
                    Columns.Add(column);
                    view.Columns.Add(column.Cell);
                }
                view.DataSource = shown = new DataView(table);
            }
        }

        /// <summary>All rows in data order.</summary>
        public IList<GridViewRowInfo> Rows => shown == null ? new List<GridViewRowInfo>()
            : new DataView(shown.Table).Cast<DataRowView>().Select(v => new GridViewRowInfo(v)).ToList();

        /// <summary>The rows shown, in the order shown (the bound view carries the grid's sort).</summary>
        public IList<GridViewRowInfo> ChildRows => shown == null ? new List<GridViewRowInfo>()
            : shown.Cast<DataRowView>().Select(v => new GridViewRowInfo(v)).ToList();

        public bool AllowAddNewRow { get => view.AllowUserToAddRows; set => view.AllowUserToAddRows = value; }
        public bool AllowColumnReorder { get => view.AllowUserToOrderColumns; set => view.AllowUserToOrderColumns = value; }
        public bool AllowRowResize { get => view.AllowUserToResizeRows; set => view.AllowUserToResizeRows = value; }
        public bool MultiSelect { get => view.MultiSelect; set => view.MultiSelect = value; }
        public bool ReadOnly { get => view.ReadOnly; set => view.ReadOnly = value; }
        public bool ShowRowHeaderColumn { get => view.RowHeadersVisible; set => view.RowHeadersVisible = value; }
        /// <summary>Copy menu on cells.</summary>
        public bool AllowCellContextMenu { get; set; } = true;
        /// <summary>With ShowHeaderCellButtons, a right-click on a column header opens its filter popup.</summary>
        public bool EnableFiltering { get; set; }
        public bool ShowHeaderCellButtons { get; set; }
        /// <summary>Kept for the caller; the hosted grid has no header menu, column chooser, grouping or filter row.</summary>
        public bool AllowColumnHeaderContextMenu { get; set; } = true;
        public bool AllowColumnChooser { get; set; } = true;
        public bool EnableGrouping { get; set; } = true;
        public bool ShowFilteringRow { get; set; } = true;

        public bool EnableAlternatingRowColor
        {
            get => !view.AlternatingRowsDefaultCellStyle.BackColor.IsEmpty;
            set => view.AlternatingRowsDefaultCellStyle.BackColor = value ? Color.AliceBlue : Color.Empty;
        }

        public bool EnableSorting
        {
            get => sorting;
            set
            {
                sorting = value;
                foreach (GridViewDataColumn c in Columns) c.Cell.SortMode = value ? DataGridViewColumnSortMode.Automatic : DataGridViewColumnSortMode.NotSortable;
            }
        }

        public GridViewSelectionMode SelectionMode
        {
            get => view.SelectionMode == DataGridViewSelectionMode.FullRowSelect ? GridViewSelectionMode.FullRowSelect : GridViewSelectionMode.CellSelect;
            set => view.SelectionMode = value == GridViewSelectionMode.FullRowSelect ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.CellSelect;
        }

        public event FilterPopupRequiredEventHandler FilterPopupRequired;
        public event FilterPopupInitializedEventHandler FilterPopupInitialized;

        /// <summary>Asks for the column's popup (a list popup when no handler gives one), tells it is made, and shows it.</summary>
        void ShowFilterPopup(GridViewDataColumn column, Point screen)
        {
            FilterPopupRequiredEventArgs required = new FilterPopupRequiredEventArgs(column);
            FilterPopupRequired?.Invoke(this, required);
            IGridFilterPopup popup = required.FilterPopup ?? new RadListFilterPopup(column);
            FilterPopupInitialized?.Invoke(this, new FilterPopupInitializedEventArgs(column, popup));
            ((ToolStripDropDown)popup).Show(screen);
        }
    }

    /// <summary>A menu item of a popup.</summary>
    public class RadMenuItem : ToolStripMenuItem
    {
        /// <summary>Kept for the caller: a drop-down item always keeps its own height.</summary>
        public bool StretchVertically { get; set; }
    }

    /// <summary>A filter popup listing the column's distinct shown values as checkable nodes under one root.</summary>
    public class RadListFilterPopup : ToolStripDropDown, IGridFilterPopup
    {
        public RadListFilterPopup(GridViewDataColumn column)
        {
            MenuTreeElement = new FilterMenuTreeElement(column);
            Items.Add(new ToolStripControlHost(MenuTreeElement.TreeView) { AutoSize = false, Size = new Size(220, 240) });
        }
        public FilterMenuTreeElement MenuTreeElement { get; }
    }

    /// <summary>The value tree of a list filter popup.</summary>
    public class FilterMenuTreeElement
    {
        public const string Blanks = "(Blanks)";
        readonly GridViewDataColumn column;
        bool blanks = true;

        internal FilterMenuTreeElement(GridViewDataColumn column)
        {
            this.column = column;
            // Checking the root checks or clears every value.
            TreeView.AfterCheck += (s, e) =>
            {
                if (e.Action != TreeViewAction.Unknown && e.Node.Parent == null)
                    foreach (TreeNode n in e.Node.Nodes) n.Checked = e.Node.Checked;
            };
            Fill();
        }

        public RadTreeView TreeView { get; } = new RadTreeView { CheckBoxes = true };

        /// <summary>Lists empty values as "(Blanks)"; off leaves them out.</summary>
        public bool EnableBlanks { get => blanks; set { blanks = value; Fill(); } }

        void Fill()
        {
            IEnumerable<string> texts = ((DataTable)column.OwnerTemplate.DataSource).Select()
                .Select(r => r[column.Name]).OrderBy(v => v is DBNull ? null : v, Comparer<object>.Default)
                .Select(column.Format).Select(t => t.Length > 0 ? t : blanks ? Blanks : null)
                .Where(t => t != null).Distinct();
            RadTreeNode root = new RadTreeNode("(Show all)") { Checked = true };
            foreach (string text in texts) root.Children.Add(new RadTreeNode(text) { Checked = true });
            TreeView.Nodes.Clear();
            TreeView.Nodes.Add(root);
            root.Expand();
        }
    }

    /// <summary>A tree whose nodes are RadTreeNodes.</summary>
    public class RadTreeView : TreeView
    {
        public RadTreeView() { TreeViewElement = new RadTreeViewElement(this); }
        public RadTreeViewElement TreeViewElement { get; }
    }

    public class RadTreeViewElement
    {
        readonly TreeView tree;
        internal RadTreeViewElement(TreeView tree) { this.tree = tree; }
        public IEnumerable<RadTreeNode> Nodes => tree.Nodes.Cast<RadTreeNode>();
    }

    public class RadTreeNode : TreeNode
    {
        public RadTreeNode(string text) : base(text) { }
        public new IEnumerable<RadTreeNode> Nodes => base.Nodes.Cast<RadTreeNode>();
        internal TreeNodeCollection Children => base.Nodes;
    }
}
