/*
 * Builds an OR filter that matches rows where either of two fixed columns contains any of the
 * given search values.
 */
using System;
using System.Linq;
using Telerik.WinControls.Data;

internal sealed class MultiValueFilter : FilterBase
{
    private string[] values;

    public MultiValueFilter(params string[] searchValues)
    {
        SetFilterName(StringDecoder.Decode(-1747115626));
        Operator = FilterOperator.Contains;
        // Removes duplicates by ordinal comparison and drops blank or whitespace-only values, so
        // ("a", "a", " ") leaves just "a".
        values = searchValues.Distinct(StringComparer.Ordinal).Where(value => !string.IsNullOrWhiteSpace(value)).ToArray();
    }

    public override FilterDescriptor GetFilter()
    {
        if (values.Length == 0)
        {
            // With no usable values it returns null instead of a filter, so callers must handle
            // null.
            return null;
        }
        var compositeFilterDescriptor = new CompositeFilterDescriptor
        {
            LogicalOperator = FilterLogicalOperator.Or,
            NotOperator = IsNegated
        };
        // A single value goes straight into the outer OR. With several values, each one gets its
        // own OR pair over both columns, and the outer OR joins the pairs. IsNegated is set only
        // on the outer composite, so it negates the whole group.
        if (values.Length == 1)
        {
            compositeFilterDescriptor.FilterDescriptors.Add(StringDecoder.Decode(-1747115626), Operator, values[0]);
            compositeFilterDescriptor.FilterDescriptors.Add(StringDecoder.Decode(-1747115644), Operator, values[0]);
        }
        else
        {
            for (var i = 0; i < values.Length; i++)
            {
                var pair = new CompositeFilterDescriptor
                {
                    LogicalOperator = FilterLogicalOperator.Or
                };
                pair.FilterDescriptors.Add(StringDecoder.Decode(-1747115626), Operator, values[i]);
                pair.FilterDescriptors.Add(StringDecoder.Decode(-1747115644), Operator, values[i]);
                compositeFilterDescriptor.FilterDescriptors.Add(pair);
            }
        }
        return compositeFilterDescriptor;
    }
}
