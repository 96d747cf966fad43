/*
 * Telerik grid filter pieces and a page view tweak. FormattedDateFilter turns each descriptor's
 * DateTime value into text with a fixed format when the composite expression is built. PairFilter
 * matches rows in which either of two fields equals any of the given integers.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Data;
using Telerik.WinControls.UI;

internal sealed class FormattedDateFilter : CompositeFilterDescriptor
{
	public override string Expression
	{
		get
		{
			// Every descriptor's Value is cast to DateTime, so a value of any other type throws
			// InvalidCastException.
			return CompositeFilterDescriptor.GetCompositeExpression(this, new Function<FilterDescriptor, object>((FilterDescriptor descriptor) => ((DateTime)descriptor.Value).ToString(StringDecoder.Decode(-1747115924))));
		}
	}
}

internal sealed class PairFilter : FilterBase
{
	private int[] values;

	public PairFilter(params int[] values)
	{
		this.SetFilterName(StringDecoder.Decode(-1747115319));
		this.values = values;
	}

	/// <summary>
	/// An empty list yields no filter at all. One value v gives (first = v OR second = v). Several
	/// values give one such OR pair per value, all joined by OR; for {3,5} a row matches if either
	/// field is 3 or 5. IsNegated inverts the whole result.
	/// </summary>
	public override FilterDescriptor GetFilter()
	{
		if (this.values.Length == 0)
		{
			return null;
		}
		CompositeFilterDescriptor composite = new CompositeFilterDescriptor
		{
			LogicalOperator = FilterLogicalOperator.Or,
			NotOperator = this.IsNegated
		};
		if (this.values.Length == 1)
		{
			composite.FilterDescriptors.Add(StringDecoder.Decode(-1747115319), FilterOperator.IsEqualTo, this.values[0]);
			composite.FilterDescriptors.Add(StringDecoder.Decode(-1747115291), FilterOperator.IsEqualTo, this.values[0]);
		}
		else
		{
			for (int i = 0; i < this.values.Length; i++)
			{
				CompositeFilterDescriptor pair = new CompositeFilterDescriptor
				{
					LogicalOperator = FilterLogicalOperator.Or
				};
				pair.FilterDescriptors.Add(StringDecoder.Decode(-1747115319), FilterOperator.IsEqualTo, this.values[i]);
				pair.FilterDescriptors.Add(StringDecoder.Decode(-1747115291), FilterOperator.IsEqualTo, this.values[i]);
				composite.FilterDescriptors.Add(pair);
			}
		}
		return composite;
	}
}

internal static class PageViewExtensions
{
	public static void ApplyPadding(this RadPageView pageView)
	{
		// Sets one pixel of padding on every side of the view element.
		pageView.ViewElement.Padding = new Padding(1);
	}
}
