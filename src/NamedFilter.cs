using Telerik.WinControls.Data;

/// <summary>
/// A filter source with a name and an optional fixed descriptor; without one it filters nothing.
/// </summary>
internal sealed class NamedFilter : FilterSource
{
    private readonly FilterDescriptor filter;

    public NamedFilter(string name) : this(name, null)
    {
    }

    public NamedFilter(string name, FilterDescriptor descriptor)
    {
        SetFilterName(name);
        filter = descriptor;
    }

    public override FilterDescriptor GetFilter()
    {
        return filter;
    }
}
