/// <summary>
/// Gives RadTimePicker controls shared defaults and a popup-close hook that passes same-day values
/// through DateTimeExtensions.ToTimeOnly.
/// </summary>
internal static class TimePickerExtensions
{
    public static void ApplyDefaults(this Telerik.WinControls.UI.RadTimePicker rtp, System.EventHandler action)
    {
        rtp.Culture = AppUi.AppCulture;
        rtp.TimePickerElement.MaskedEditBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        rtp.ClockPosition = Telerik.WinControls.UI.ClockPosition.ClockAboveTables;
        rtp.RowHeight = 18;
        // Value is set to MinValue and then cleared to null before ValueChanged is hooked, so
        // action does not fire for these defaults.
        rtp.Value = System.DateTime.MinValue;
        rtp.Value = null;

        if (action != null)
        {
            rtp.ValueChanged += action;
        }

        // Each call adds both handlers again, so call this once per picker.
        rtp.TimePickerElement.PopupClosed += PopupClosed;
    }

    static void PopupClosed(object sender, Telerik.WinControls.UI.RadPopupClosedEventArgs e)
    {
        Telerik.WinControls.UI.RadTimePickerElement rtp = (Telerik.WinControls.UI.RadTimePickerElement)sender;
        object value = ((Telerik.WinControls.UI.EditorBaseElement)rtp).Value;

        // Only a DateTime falling on today's date is rewritten; null values and other dates stay
        // as picked.
        if (value is System.DateTime dt && dt.Date == System.DateTime.Now.Date)
        {
            ((Telerik.WinControls.UI.EditorBaseElement)rtp).Value = DateTimeExtensions.ToTimeOnly(dt);
        }
    }
}
