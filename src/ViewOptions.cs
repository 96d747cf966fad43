/*
 * Holds grid view settings. A new instance is read-only with multi-select cell selection,
 * filtering, sorting, alternating colours, header buttons and context menus turned on. New rows,
 * column chooser, reordering, row resize, grouping, filter row and row header are off.
 */
using Telerik.WinControls.UI;

sealed class ViewOptions
{
	public bool AllowAddNewRow;
	public bool AllowColumnChooser;
	public bool AllowColumnReorder;
	public bool AllowRowResize;
	public bool EnableGrouping;
	public bool ShowFilteringRow;
	public bool ShowRowHeaderColumn;
	public bool AllowCellContextMenu = true;
	public bool AllowColumnHeaderContextMenu = true;
	public bool EnableAlternatingRowColor = true;
	public bool EnableFiltering = true;
	public bool EnableSorting = true;
	public bool MultiSelect = true;
	public bool ReadOnly = true;
	public GridViewSelectionMode SelectionMode = GridViewSelectionMode.CellSelect;
	public bool ShowHeaderCellButtons = true;

	public ViewOptions()
	{
	}

	/// <summary>
	/// Default is one shared instance, so changing its fields changes them for every user of
	/// Default.
	/// </summary>
	public static ViewOptions Default = new ViewOptions();
}
