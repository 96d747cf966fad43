using Telerik.WinControls.UI;

sealed class ViewOptions
{
	public bool ShowHeader;
	public bool ShowGroups;
	public bool AllowSort;
	public bool AllowFilter;
	public bool IsReadOnly;
	public bool IsModified;
	public bool IsVisible;
	/// <summary>
	/// Fields not set here default to false.
	/// </summary>
	public bool AllowEdit = true;
	public bool AllowResize = true;
	public bool AllowMove = true;
	public bool AllowDelete = true;
	public bool ShowRowNumbers = true;
	public bool AllowCopy = true;
	public bool AllowPaste = true;
	public GridViewSelectionMode SelectionMode = GridViewSelectionMode.CellSelect;
	public bool AutoSize = true;

	public ViewOptions()
	{
	}

	/// <summary>
	/// A single shared instance, so changes to Default affect every user of it.
	/// </summary>
	public static ViewOptions Default = new ViewOptions();
}
