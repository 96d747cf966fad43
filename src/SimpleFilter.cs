/*
 * Builds a range filter on one column from optional lower and upper bounds. The filter is fixed at
 * construction, and GetFilter returns it as is.
 */
using Telerik.WinControls.Data;

internal sealed class SimpleFilter : FilterSource
{
    private readonly FilterDescriptor filter;

    public SimpleFilter(string columnName, string fromValue, string toValue, bool negate = false)
    {
        SetFilterName(columnName);
        FilterKind kind = 0;
        // A bound equal to this decoded string counts as unset. Each bound that is set adds its
        // bit to kind.
        if (fromValue != StringDecoder.Decode(-1747115590))
        {
            kind |= FilterKind.From;
        }
        if (toValue != StringDecoder.Decode(-1747115590))
        {
            kind |= FilterKind.To;
        }
        // If neither bound is set, no case matches and filter stays null.
        switch (kind)
        {
            case FilterKind.From:
                // Negating a single bound flips the comparison, so a from bound of 5 becomes "less
                // than 5".
                filter = new FilterDescriptor(columnName, negate ? FilterOperator.IsLessThan : FilterOperator.IsGreaterThanOrEqualTo, fromValue);
                break;
            case FilterKind.To:
                filter = new FilterDescriptor(columnName, negate ? FilterOperator.IsGreaterThan : FilterOperator.IsLessThanOrEqualTo, toValue);
                break;
            // With both bounds the range is inclusive. Negation uses NotOperator on the composite
            // instead of flipping the operators.
            case FilterKind.From | FilterKind.To:
                var compositeFilterDescriptor = new CompositeFilterDescriptor
                {
                    NotOperator = negate
                };
                compositeFilterDescriptor.FilterDescriptors.Add(columnName, FilterOperator.IsGreaterThanOrEqualTo, fromValue);
                compositeFilterDescriptor.FilterDescriptors.Add(columnName, FilterOperator.IsLessThanOrEqualTo, toValue);
                filter = compositeFilterDescriptor;
                break;
        }
    }

    public override FilterDescriptor GetFilter()
    {
        return filter;
    }
}
