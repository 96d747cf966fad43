/*
 * Turns user-chosen filters into a single Telerik filter expression string. BuildExpression
 * collects the descriptor from each FilterSource, skips those that give null, and returns the
 * collection's Expression text. SplitDateFilters turns optional date and time bounds into two
 * NamedFilter sources: one on the Time field for dates and one on the Number field for times. Both
 * are FilterSource values, so they can go into the list that BuildExpression reads. CreateRange
 * builds the inclusive two-sided ranges several of those cases need.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.Data;

static class FilterBuilder
{
	/// <summary>
	/// Added to a to-date so the upper bound covers the whole last day; for example, 3 May becomes
	/// 3 May 23:59:59.
	/// </summary>
	static TimeSpan endOfDay = new TimeSpan(23, 59, 59);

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

		// With no descriptors, "no filter" is returned as an empty string instead of reading the
		// collection's Expression.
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
	/// Both outputs start as NamedFilters with no descriptor and keep that state unless the matched
	/// case replaces them. The four HasValue checks build a bit mask, and the switch has one case
	/// for each non-empty combination.
	/// </summary>
	public static void SplitDateFilters(DateTime? fromDate, DateTime? toDate, DateTime? fromTime, DateTime? toTime, bool combineDateAndTime, bool negateDateRange, bool negateTimeRange, out FilterSource dateFilter, out FilterSource timeFilter)
	{
		dateFilter = new NamedFilter("Time");
		timeFilter = new NamedFilter("Number");
		DateFilterFlags flags = 0;
		if(fromDate.HasValue)
		{
			// Dates are cut to midnight, so a lower bound starts at the beginning of its day and
			// an upper bound can simply add endOfDay.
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

		// combineDateAndTime is read only in the FromDate|FromTime, ToDate|ToTime and all-four
		// cases. When no bound is set, flags stays 0 and reaches the default, which leaves both
		// filters empty.
		switch(flags)
		{
			case DateFilterFlags.FromDate:
				// One-sided bounds ignore negateDateRange; it only takes effect where CreateRange
				// builds a two-sided range.
				dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value));
				break;
			case DateFilterFlags.ToDate:
				dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(endOfDay)));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToDate:
				dateFilter = new NamedFilter("Time", CreateRange("Time", fromDate.Value, toDate.Value.Add(endOfDay), negateDateRange));
				break;
			case DateFilterFlags.FromTime:
				timeFilter = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsGreaterThanOrEqualTo, fromTime.Value));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.FromTime:
				// combineDateAndTime folds the start time into the date filter instead of filtering the
				// Number field separately.
				if(combineDateAndTime)
				{
					dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value.Add(fromTime.Value.TimeOfDay)));
					break;
				}
				dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value));
				timeFilter = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsGreaterThanOrEqualTo, fromTime.Value));
				break;
			// Mixed sides, such as a to-date with a from-time, always give two separate filters
			// whatever combineDateAndTime says.
			case DateFilterFlags.ToDate | DateFilterFlags.FromTime:
				dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(endOfDay)));
				timeFilter = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsGreaterThanOrEqualTo, fromTime.Value));
				break;
			// With both dates and only one time, combineDateAndTime is ignored; the dates form a
			// range that negateDateRange can invert, and the time becomes its own one-sided Number
			// filter.
			case DateFilterFlags.FromDate | DateFilterFlags.ToDate | DateFilterFlags.FromTime:
				dateFilter = new NamedFilter("Time", CreateRange("Time", fromDate.Value, toDate.Value.Add(endOfDay), negateDateRange));
				timeFilter = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsGreaterThanOrEqualTo, fromTime.Value));
				break;
			case DateFilterFlags.ToTime:
				timeFilter = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsLessThanOrEqualTo, toTime.Value));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToTime:
				dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value));
				timeFilter = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsLessThanOrEqualTo, toTime.Value));
				break;
			case DateFilterFlags.ToDate | DateFilterFlags.ToTime:
				// For example, toDate 3 May with toTime 06:00 gives Time <= 3 May 06:00 when
				// combined. Otherwise it gives Time <= 3 May 23:59:59 plus a separate Number <=
				// toTime.
				if(combineDateAndTime)
				{
					dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(toTime.Value.TimeOfDay)));
					break;
				}
				dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(endOfDay)));
				timeFilter = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsLessThanOrEqualTo, toTime.Value));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToDate | DateFilterFlags.ToTime:
				dateFilter = new NamedFilter("Time", CreateRange("Time", fromDate.Value, toDate.Value.Add(endOfDay), negateDateRange));
				timeFilter = new NamedFilter("Number", new FilterDescriptor("Number", FilterOperator.IsLessThanOrEqualTo, toTime.Value));
				break;
			case DateFilterFlags.FromTime | DateFilterFlags.ToTime:
				// negateTimeRange negates the range, keeping rows outside fromTime to toTime.
				timeFilter = new NamedFilter("Number", CreateRange("Number", fromTime.Value, toTime.Value, negateTimeRange));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.FromTime | DateFilterFlags.ToTime:
				dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsGreaterThanOrEqualTo, fromDate.Value));
				timeFilter = new NamedFilter("Number", CreateRange("Number", fromTime.Value, toTime.Value, negateTimeRange));
				break;
			case DateFilterFlags.ToDate | DateFilterFlags.FromTime | DateFilterFlags.ToTime:
				dateFilter = new NamedFilter("Time", new FilterDescriptor("Time", FilterOperator.IsLessThanOrEqualTo, toDate.Value.Add(endOfDay)));
				timeFilter = new NamedFilter("Number", CreateRange("Number", fromTime.Value, toTime.Value, negateTimeRange));
				break;
			case DateFilterFlags.FromDate | DateFilterFlags.ToDate | DateFilterFlags.FromTime | DateFilterFlags.ToTime:
				if(combineDateAndTime)
				{
					// With combineDateAndTime both times join their dates, giving one continuous span,
					// e.g. 1 May 22:00 to 3 May 06:00.
					dateFilter = new NamedFilter("Time", CreateRange("Time", fromDate.Value.Add(fromTime.Value.TimeOfDay), toDate.Value.Add(toTime.Value.TimeOfDay), negateDateRange));
					break;
				}
				dateFilter = new NamedFilter("Time", CreateRange("Time", fromDate.Value, toDate.Value.Add(endOfDay), negateDateRange));
				timeFilter = new NamedFilter("Number", CreateRange("Number", fromTime.Value, toTime.Value, negateTimeRange));
				break;
			default:
				return;
		}
	}

	/// <summary>
	/// Both bounds are inclusive; NotOperator inverts the pair as a whole, so negate keeps rows
	/// before from or after to.
	/// </summary>
	static CompositeFilterDescriptor CreateRange(string fieldName, DateTime from, DateTime to, bool negate)
	{
		CompositeFilterDescriptor filters = new CompositeFilterDescriptor {NotOperator = negate};
		filters.FilterDescriptors.Add(fieldName, FilterOperator.IsGreaterThanOrEqualTo, from);
		filters.FilterDescriptors.Add(fieldName, FilterOperator.IsLessThanOrEqualTo, to);
		return filters;
	}
}
