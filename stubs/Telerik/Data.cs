// Stand-in for Telerik UI for WinForms data filtering (Telerik.WinControls.Data): filter descriptors whose Expression is DataView.RowFilter text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Telerik.WinControls.Data
{
    public delegate TResult Function<T, TResult>(T arg);

    /// <summary>
    /// This stub defines only six operators, and any operator it does not handle builds an equality
    /// test; Telerik's FilterOperator has more, such as IsNotEqualTo, StartsWith, EndsWith, IsNull
    /// and IsNotNull.
    /// </summary>
    public enum FilterOperator { IsEqualTo, IsLessThan, IsLessThanOrEqualTo, IsGreaterThan, IsGreaterThanOrEqualTo, Contains }

    public enum FilterLogicalOperator { And, Or }

    /// <summary>One condition: a field compared with a value.</summary>
    public class FilterDescriptor
    {
        public FilterDescriptor() { }
        public FilterDescriptor(string propertyName, FilterOperator filterOperator, object value)
        {
            PropertyName = propertyName; Operator = filterOperator; Value = value;
        }
        public string PropertyName { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }

        /// <summary>The condition as DataView.RowFilter text.</summary>
        public virtual string Expression => GetExpression(null);

        internal virtual string GetExpression(Function<FilterDescriptor, object> formatValue)
        {
            object value = formatValue == null ? Value : formatValue(this);
            string field = "[" + (PropertyName ?? "").Replace("\\", "\\\\").Replace("]", "\\]") + "]";
            switch (Operator)
            {
                case FilterOperator.Contains:
                    string text = Regex.Replace(Convert.ToString(value, CultureInfo.InvariantCulture), @"[\[\]*%]", "[$0]");
                    return field + " LIKE '%" + text.Replace("'", "''") + "%'";
                case FilterOperator.IsLessThan: return field + " < " + Literal(value);
                case FilterOperator.IsLessThanOrEqualTo: return field + " <= " + Literal(value);
                case FilterOperator.IsGreaterThan: return field + " > " + Literal(value);
                case FilterOperator.IsGreaterThanOrEqualTo: return field + " >= " + Literal(value);
                default: return value == null || value is DBNull ? field + " IS NULL" : field + " = " + Literal(value);
            }
        }

        /// <summary>A value as an expression constant: #date#, 'quoted text', an invariant number.</summary>
        internal static string Literal(object value)
        {
            switch (value)
            {
                case DateTime d: return "#" + d.ToString("MM/dd/yyyy HH:mm:ss.fffffff", CultureInfo.InvariantCulture) + "#";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case bool b: return b ? "true" : "false";
                case null: return "NULL";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        internal static string Join(IEnumerable<FilterDescriptor> items, FilterLogicalOperator op, bool not, Function<FilterDescriptor, object> formatValue)
        {
            List<string> parts = items.Select(d => formatValue == null ? d.Expression : d.GetExpression(formatValue))
                .Where(s => !string.IsNullOrEmpty(s)).ToList();
            string text = parts.Count == 1 ? parts[0] : string.Join(op == FilterLogicalOperator.And ? " AND " : " OR ", parts.Select(s => "(" + s + ")"));
            return not && text.Length > 0 ? "NOT (" + text + ")" : text;
        }
    }

    /// <summary>Conditions joined by And or Or, optionally negated; may nest.</summary>
    public class CompositeFilterDescriptor : FilterDescriptor
    {
        public FilterLogicalOperator LogicalOperator { get; set; }
        public bool NotOperator { get; set; }
        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();

        public override string Expression => GetCompositeExpression(this, null);

        internal override string GetExpression(Function<FilterDescriptor, object> formatValue) => GetCompositeExpression(this, formatValue);

        /// <summary>The composite's text, each leaf value taken from formatValue when given.</summary>
        public static string GetCompositeExpression(CompositeFilterDescriptor filterDescriptor, Function<FilterDescriptor, object> formatValue)
            => Join(filterDescriptor.FilterDescriptors, filterDescriptor.LogicalOperator, filterDescriptor.NotOperator, formatValue);
    }

    /// <summary>Descriptors that all must hold.</summary>
    public class FilterDescriptorCollection : Collection<FilterDescriptor>
    {
        public void Add(string propertyName, FilterOperator filterOperator, object value) => Add(new FilterDescriptor(propertyName, filterOperator, value));
        public string Expression => FilterDescriptor.Join(this, FilterLogicalOperator.And, false, null);
    }
}
