using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Telerik.WinControls.Data;

internal sealed class MultiValueFilter : FilterBase
{
    private string[] values;

    public MultiValueFilter(params string[] searchValues)
    {
        SetFilterName(StringDecoder.Decode(-1747115626));
        Operator = FilterOperator.Contains;
        values = Enumerable.ToArray(Enumerable.Where(Enumerable.Distinct(searchValues, StringComparer.Ordinal), (Func<string, bool>)((string value) => !string.IsNullOrWhiteSpace(value))));
    }

    [SpecialName]
    public override FilterDescriptor GetFilter()
    {
        if (values.Length == 0)
        {
            return null;
        }
        var compositeFilterDescriptor = new CompositeFilterDescriptor
        {
            LogicalOperator = FilterLogicalOperator.Or,
            NotOperator = IsNegated
        };
        if (values.Length == 1)
        {
            compositeFilterDescriptor.FilterDescriptors.Add(StringDecoder.Decode(-1747115626), Operator, values[0]);
            compositeFilterDescriptor.FilterDescriptors.Add(StringDecoder.Decode(-1747115644), Operator, values[0]);
        }
        else
        {
            for (var i = 0; i < values.Length; i++)
            {
                var compositeFilterDescriptor2 = new CompositeFilterDescriptor
                {
                    LogicalOperator = FilterLogicalOperator.Or
                };
                compositeFilterDescriptor2.FilterDescriptors.Add(StringDecoder.Decode(-1747115626), Operator, values[i]);
                compositeFilterDescriptor2.FilterDescriptors.Add(StringDecoder.Decode(-1747115644), Operator, values[i]);
                compositeFilterDescriptor.FilterDescriptors.Add(compositeFilterDescriptor2);
            }
        }
        return compositeFilterDescriptor;
    }
}
