using System;
using System.Collections.Generic;
using Telerik.WinControls.Data;

static class FilterBuilder
{
	/// <summary>
	/// 23:59:59, added to a date-only value to make an inclusive end of day; times in the final
	/// second are excluded.
	/// </summary>
	static TimeSpan endOfDay = new TimeSpan(0x17, 0x3b, 0x3b);

	public static string BuildExpression(List<FilterSource> context)
	{
		FilterDescriptorCollection descriptors = new FilterDescriptorCollection();

		for(int i = 0; i < context.Count; i++)
		{
			Telerik.WinControls.Data.FilterDescriptor descriptor = context[i].GetFilter();

			if(descriptor != null)
			{
				descriptors.Add(descriptor);
			}
		}

		// No active filters gives an empty expression rather than an empty descriptor text.
		if(descriptors.Count == 0)
		{
			return string.Empty;
		}
		else
		{
			return descriptors.Expression;
		}
	}

	/// <summary>
	/// Both outputs always come back as named filters, with no descriptor unless a case sets one.
	/// </summary>
	public static void SplitDateFilters(DateTime? fromDate, DateTime? toDate, DateTime? fromTime, DateTime? toTime, bool reverseTime, bool isReversed, bool reverseTime2, out FilterSource lac, out FilterSource phone)
	{
		lac = new NamedFilter("Time");
		phone = new NamedFilter("Number");
		DateFilterFlags flags = 0;
		if(fromDate.HasValue)
		{
			// Dates are cut to midnight so any time of day passed in is ignored.
			fromDate = fromDate.Value.Date;
			flags |= DateFilterFlags.FromDate;
		}

		if(toDate.HasValue)
		{
			toDate = toDate.Value.Date;
			flags |= DateFilterFlags.ToDate;
		}

		if(fromTime.HasValue)
		{
			flags |= DateFilterFlags.FromTime;
		}

		if(toTime.HasValue)
		{
			flags |= DateFilterFlags.ToTime;
		}

		switch(flags)
		{
			case DateFilterFlags.FromDate:
				lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value));
				break;
			case DateFilterFlags.ToDate:
				lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(endOfDay)));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToDate:
				lac = new NamedFilter("Time", CreateRange("Time", fromDate.Value, toDate.Value.Add(endOfDay), isReversed));
				break;
			case DateFilterFlags.FromTime:
				phone = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsGreaterThanOrEqualTo, fromTime.Value));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.FromTime:
				// reverseTime folds the start time into the date filter instead of filtering the
				// Number field separately.
				if(reverseTime)
				{
					lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value.Add(fromTime.Value.TimeOfDay)));
					break;
				}
				lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value));
				phone = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsGreaterThanOrEqualTo, fromTime.Value));
				break;
			case DateFilterFlags.ToDate | DateFilterFlags.FromTime:
				lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(endOfDay)));
				phone = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsGreaterThanOrEqualTo, fromTime.Value));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToDate | DateFilterFlags.FromTime:
				lac = new NamedFilter("Time", CreateRange("Time", fromDate.Value, toDate.Value.Add(endOfDay), isReversed));
				phone = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsGreaterThanOrEqualTo, fromTime.Value));
				break;
			case DateFilterFlags.ToTime:
				phone = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsLessThanOrEqualTo, toTime.Value));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToTime:
				lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value));
				phone = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsLessThanOrEqualTo, toTime.Value));
				break;
			case DateFilterFlags.ToDate | DateFilterFlags.ToTime:
				if(reverseTime)
				{
					lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(toTime.Value.TimeOfDay)));
					break;
				}
				lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(endOfDay)));
				phone = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsLessThanOrEqualTo, toTime.Value));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToDate | DateFilterFlags.ToTime:
				lac = new NamedFilter("Time", CreateRange("Time", fromDate.Value, toDate.Value.Add(endOfDay), isReversed));
				phone = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsLessThanOrEqualTo, toTime.Value));
				break;
			case DateFilterFlags.FromTime | DateFilterFlags.ToTime:
				// reverseTime2 negates the range, keeping rows outside fromTime to toTime.
				phone = new NamedFilter("Number", CreateRange("Number", fromTime.Value, toTime.Value, reverseTime2));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.FromTime | DateFilterFlags.ToTime:
				lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value));
				phone = new NamedFilter("Number", CreateRange("Number", fromTime.Value, toTime.Value, reverseTime2));
				break;
			case DateFilterFlags.ToDate | DateFilterFlags.FromTime | DateFilterFlags.ToTime:
				lac = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(endOfDay)));
				phone = new NamedFilter("Number", CreateRange("Number", fromTime.Value, toTime.Value, reverseTime2));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToDate | DateFilterFlags.FromTime | DateFilterFlags.ToTime:
				if(reverseTime)
				{
					// With reverseTime both times join their dates, giving one continuous span,
					// e.g. 1 May 22:00 to 3 May 06:00.
					lac = new NamedFilter("Time", CreateRange("Time", fromDate.Value.Add(fromTime.Value.TimeOfDay), toDate.Value.Add(toTime.Value.TimeOfDay), isReversed));
					break;
				}
				lac = new NamedFilter("Time", CreateRange("Time", fromDate.Value, toDate.Value.Add(endOfDay), isReversed));
				phone = new NamedFilter("Number", CreateRange("Number", fromTime.Value, toTime.Value, reverseTime2));
				break;
			// Only the empty-flags case remains here, leaving both filters without a descriptor.
			default:
				return;
		}
	}

	static CompositeFilterDescriptor CreateRange(string fieldName, DateTime from, DateTime to, bool negate)
	{
		// With negate set the range matches values outside from to to; both ends are inclusive.
		CompositeFilterDescriptor filters = new CompositeFilterDescriptor {NotOperator = negate};
		filters.FilterDescriptors.Add(fieldName, FilterOperator.IsGreaterThanOrEqualTo, from);
		filters.FilterDescriptors.Add(fieldName, FilterOperator.IsLessThanOrEqualTo, to);
		return filters;
	}
}
