/// <summary>
/// Helpers for Telerik date pickers: one shows dates as centred day-month-year text, and the other
/// limits the selectable range and opens the calendar on the latest allowed date.
/// </summary>
static class DateTimePickerExtensions
{
    public static void StyleAsDateInput(this Telerik.WinControls.UI.RadDateTimePicker picker)
    {
        picker.DateTimePickerElement.TextBoxElement.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        picker.CustomFormat = "dd-MMM-yyyy";
        picker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
    }

    public static void SetDateRange(this Telerik.WinControls.UI.RadDateTimePicker picker, System.DateTime minDate, System.DateTime maxDate)
    {
        // MaxDate is first raised to the largest possible value, so the new MinDate is never
        // compared against an older, smaller MaxDate.
        picker.MaxDate = Telerik.WinControls.UI.RadDateTimePickerElement.MaximumDateTime;
        picker.MinDate = minDate;
        picker.MaxDate = maxDate;
        ((Telerik.WinControls.UI.RadDateTimePickerCalendar)picker.DateTimePickerElement.GetCurrentBehavior()).Calendar.FocusedDate = maxDate;
    }
}
