/*
 * Base for filters that add an operator and a negation flag to FilterSource.
 */
using Telerik.WinControls.Data;

internal abstract class FilterBase : FilterSource
{
    public FilterOperator Operator;

    public bool IsNegated;

    protected FilterBase()
    {
    }
}
