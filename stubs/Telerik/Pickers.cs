// Stand-in for Telerik UI for WinForms date and time pickers (RadDateTimePicker, RadTimePicker), on System.Windows.Forms.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum ClockPosition { ClockBeforeTables, ClockAfterTables, ClockAboveTables, ClockBelowTables, HideClock }

    public class RadPopupClosedEventArgs : EventArgs { }
    public delegate void RadPopupClosedEventHandler(object sender, RadPopupClosedEventArgs args);

    /// <summary>The text part of a picker; TextAlign aligns the shown value.</summary>
    public class RadMaskedEditBoxElement : RadElement
    {
        HorizontalAlignment align;
        public HorizontalAlignment TextAlign { get => align; set { align = value; OnChanged(); } }
    }

    /// <summary>An editor element holding a value.</summary>
    public abstract class EditorBaseElement : RadElement { public abstract object Value { get; set; } }

    /// <summary>A text box that shows a value and a drop button that opens a popup to choose one.</summary>
    public abstract class RadPickerBase : RadControl
    {
        protected readonly TextBox Box = new TextBox { Dock = DockStyle.Fill };
        readonly ToolStripDropDown popup = new ToolStripDropDown();
        protected RadPickerBase(Control content, RadMaskedEditBoxElement text)
        {
            var drop = new Button { Dock = DockStyle.Right, Width = 20, Text = "v", TabStop = false };
            Controls.Add(Box); Controls.Add(drop);
            Size = new Size(120, 20);
            popup.Items.Add(new ToolStripControlHost(content) { AutoSize = false, Size = content.Size });
            drop.Click += (s, e) => { OnDropDown(); popup.Show(this, 0, Height); };
            popup.Closed += (s, e) => OnPopupClosed();
            Box.Leave += (s, e) => Commit(Box.Text);
            Box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Commit(Box.Text); };
            text.Changed += (s, e) => Box.TextAlign = text.TextAlign;
        }
        public void ClosePopup() => popup.Close();
        public bool IsPopupOpen => popup.Visible;
        protected abstract void OnDropDown();
        protected abstract void OnPopupClosed();
        /// <summary>Reads typed text; text that does not parse puts the shown value back.</summary>
        protected abstract void Commit(string text);
    }

    public class RadCalendar : MonthCalendar
    {
        /// <summary>The date whose month the calendar shows.</summary>
        public DateTime FocusedDate
        {
            get => SelectionStart;
            // Setting this clamps the date to MinDate..MaxDate and calls SetDate, which in this
            // stub also selects the date. Telerik's RadCalendar keeps the focused date and the
            // selected dates apart.
            set { DateTime d = value < MinDate ? MinDate : value > MaxDate ? MaxDate : value; SetDate(d); }
        }
    }

    public class RadDateTimePickerCalendar { public RadCalendar Calendar { get; } = new RadCalendar { MaxSelectionCount = 1 }; }

    public class RadDateTimePickerElement : RadElement
    {
        public static readonly DateTime MinimumDateTime = new DateTime(1753, 1, 1), MaximumDateTime = new DateTime(9998, 12, 31);
        readonly RadDateTimePickerCalendar calendar = new RadDateTimePickerCalendar();
        public RadMaskedEditBoxElement TextBoxElement { get; } = new RadMaskedEditBoxElement();
        public RadDateTimePickerCalendar GetCurrentBehavior() => calendar;
    }

    /// <summary>Shows a date in Format (or CustomFormat) within MinDate..MaxDate; the drop button opens a calendar.</summary>
    public class RadDateTimePicker : RadPickerBase
    {
        DateTime value = DateTime.Today, min = RadDateTimePickerElement.MinimumDateTime, max = RadDateTimePickerElement.MaximumDateTime;
        DateTimePickerFormat format = DateTimePickerFormat.Long; string custom;
        public RadDateTimePicker() : this(new RadDateTimePickerElement()) { }
        RadDateTimePicker(RadDateTimePickerElement el) : base(el.GetCurrentBehavior().Calendar, el.TextBoxElement)
        {
            DateTimePickerElement = el;
            Calendar.DateSelected += (s, e) => { Value = e.Start.Date + value.TimeOfDay; ClosePopup(); };
            Display();
        }
        RadCalendar Calendar => DateTimePickerElement.GetCurrentBehavior().Calendar;
        public RadDateTimePickerElement DateTimePickerElement { get; }
        public DateTime Value
        {
            get => value;
            set
            {
                if (value < min || value > max) throw new ArgumentOutOfRangeException(nameof(Value));
                this.value = value; Display();
                if (value >= Calendar.MinDate && value <= Calendar.MaxDate) Calendar.SetDate(value);
            }
        }
        public DateTime MinDate
        {
            get => min;
            set { if (value > max) throw new ArgumentOutOfRangeException(nameof(MinDate)); min = value; Calendar.MinDate = value; if (this.value < value) Value = value; }
        }
        public DateTime MaxDate
        {
            get => max;
            set { if (value < min) throw new ArgumentOutOfRangeException(nameof(MaxDate)); max = value; Calendar.MaxDate = value; if (this.value > value) Value = value; }
        }
        public DateTimePickerFormat Format { get => format; set { format = value; Display(); } }
        public string CustomFormat { get => custom; set { custom = value; Display(); } }
        string Pattern => format == DateTimePickerFormat.Custom ? custom ?? "G" : format == DateTimePickerFormat.Short ? "d" : format == DateTimePickerFormat.Time ? "T" : "D";
        void Display() => Box.Text = value.ToString(Pattern, CultureInfo.CurrentCulture);
        protected override void OnDropDown() { }
        protected override void OnPopupClosed() { }
        protected override void Commit(string text)
        {
            if (DateTime.TryParseExact(text, Pattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime d) && d >= min && d <= max) Value = d;
            else Display();
        }
    }

    public class RadTimePickerElement : EditorBaseElement
    {
        internal RadTimePicker Owner;
        public RadMaskedEditBoxElement MaskedEditBox { get; } = new RadMaskedEditBoxElement();
        public event RadPopupClosedEventHandler PopupClosed;
        internal void RaisePopupClosed() => PopupClosed?.Invoke(this, new RadPopupClosedEventArgs());
        /// <summary>The time as DateTime, or null for none.</summary>
        public override object Value { get => Owner.Value; set => Owner.Value = (DateTime?)value; }
    }

    /// <summary>Shows a nullable time in the culture's short time format; the popup offers the times of the day in half hours (today's date), rows RowHeight high, with a clock showing the choice.</summary>
    public class RadTimePicker : RadPickerBase
    {
        DateTime? value; CultureInfo culture = CultureInfo.CurrentCulture; ClockPosition clock = ClockPosition.ClockBeforeTables;
        readonly ListBox table; readonly Label clockLabel;
        public RadTimePicker() : this(new Panel { Size = new Size(180, 220) }, new RadTimePickerElement()) { }
        RadTimePicker(Panel panel, RadTimePickerElement el) : base(panel, el.MaskedEditBox)
        {
            TimePickerElement = el; el.Owner = this;
            table = new ListBox { Dock = DockStyle.Fill, DrawMode = DrawMode.OwnerDrawFixed, IntegralHeight = false };
            // The clock is just this label repeating the shown time text (Display sets both), not
            // the drawn clock face of Telerik's time picker. ClockPosition only docks or hides it.
            clockLabel = new Label { TextAlign = ContentAlignment.MiddleCenter, Size = new Size(60, 30) };
            for (int m = 0; m < 24 * 60; m += 30) table.Items.Add(TimeSpan.FromMinutes(m));
            table.DrawItem += (s, e) =>
            {
                if (e.Index < 0) return;
                e.DrawBackground();
                TextRenderer.DrawText(e.Graphics, (DateTime.Today + (TimeSpan)table.Items[e.Index]).ToString("t", culture), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.VerticalCenter);
            };
            table.Click += (s, e) => { if (table.SelectedItem is TimeSpan t) { Value = DateTime.Today + t; ClosePopup(); } };
            panel.Controls.Add(table); panel.Controls.Add(clockLabel);
            ClockPosition = ClockPosition.ClockBeforeTables;
        }
        public event EventHandler ValueChanged;
        public RadTimePickerElement TimePickerElement { get; }
        public CultureInfo Culture { get => culture; set { culture = value ?? CultureInfo.CurrentCulture; Display(); } }
        public int RowHeight { get => table.ItemHeight; set => table.ItemHeight = value; }
        public ClockPosition ClockPosition
        {
            get => clock;
            set
            {
                clock = value;
                clockLabel.Visible = value != ClockPosition.HideClock;
                clockLabel.Dock = value == ClockPosition.ClockAboveTables ? DockStyle.Top : value == ClockPosition.ClockBelowTables ? DockStyle.Bottom : value == ClockPosition.ClockAfterTables ? DockStyle.Right : DockStyle.Left;
            }
        }
        public DateTime? Value
        {
            get => value;
            set { bool changed = this.value != value; this.value = value; Display(); if (changed) ValueChanged?.Invoke(this, EventArgs.Empty); }
        }
        void Display() { Box.Text = value?.ToString("t", culture) ?? string.Empty; clockLabel.Text = Box.Text; }
        protected override void OnDropDown() { table.SelectedIndex = value.HasValue ? (int)(value.Value.TimeOfDay.TotalMinutes / 30) : -1; }
        protected override void OnPopupClosed() => TimePickerElement.RaisePopupClosed();
        protected override void Commit(string text)
        {
            if (text.Trim().Length == 0) Value = null;
            else if (DateTime.TryParse(text, culture, DateTimeStyles.NoCurrentDateDefault, out DateTime d)) Value = (value?.Date ?? DateTime.Today) + d.TimeOfDay;
            else Display();
        }
    }
}
