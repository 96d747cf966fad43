/// <summary>
/// Base for any source that supplies an optional Telerik filter descriptor plus a stored filter
/// name.
/// </summary>
abstract class FilterSource
{
	private string fieldSubName;

	public abstract Telerik.WinControls.Data.FilterDescriptor GetFilter();

	public string GetFilterName()
	{
		return fieldSubName;
	}

	protected void SetFilterName(string value)
	{
		fieldSubName = value;
	}
}
