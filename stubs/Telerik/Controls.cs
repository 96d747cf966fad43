// Stand-in for Telerik UI for WinForms forms and controls (Telerik.WinControls.UI), on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Primitives
{
    /// <summary>A text element; UseMnemonic decides whether '&amp;' underlines the next letter.</summary>
    public class TextPrimitive : RadElement { bool m = true; public bool UseMnemonic { get => m; set { m = value; OnChanged(); } } }
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls.Primitives;

    public class RadTitleBarElement : RadElement
    {
        public RadElement CloseButton { get; } = new RadElement();
    }

    public class RadFormElement : RadElement { public RadTitleBarElement TitleBar { get; } = new RadTitleBarElement(); }

    /// <summary>Base of the themed forms: a root element, a theme name and a title bar whose close button can be hidden.</summary>
    public class RadFormControlBase : Form, ISupportInitialize
    {
        RootRadElement root;
        public RadFormControlBase()
        {
            FormElement.TitleBar.CloseButton.Changed += (s, e) => ControlBox = FormElement.TitleBar.CloseButton.IsVisible;
        }
        public RootRadElement RootElement => root ?? (root = new RootRadElement(this));
        public RadFormElement FormElement { get; } = new RadFormElement();
        /// <summary>
        /// ThemeName is only stored in this stub, while Telerik restyles the form with the named
        /// theme when it is set.
        /// </summary>
        public string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RadForm : RadFormControlBase { }

    /// <summary>
    /// AllowAero is only stored here, while in Telerik it decides whether the ribbon form draws
    /// with the Aero glass frame.
    /// </summary>
    public class RadRibbonForm : RadFormControlBase { public bool AllowAero { get; set; } = true; }

    /// <summary>A RadControl around one Windows Forms control that fills it.</summary>
    public class RadHostControl<T> : RadControl where T : Control, new()
    {
        protected readonly T Inner = new T();
        public RadHostControl()
        {
            Inner.Dock = DockStyle.Fill;
            Controls.Add(Inner);
            Inner.TextChanged += (s, e) => OnTextChanged(e);
            Inner.Click += (s, e) => OnClick(e);
        }
        public override string Text { get => Inner.Text; set => Inner.Text = value; }
    }

    public class RadButton : RadHostControl<Button>, IButtonControl
    {
        public DialogResult DialogResult { get => Inner.DialogResult; set => Inner.DialogResult = value; }
        public void NotifyDefault(bool value) => Inner.NotifyDefault(value);
        public void PerformClick() { if (Enabled) Inner.PerformClick(); }
    }

    public class RadLabel : RadHostControl<Label>
    {
        public RadLabel() { AutoSize = true; Inner.AutoSize = false; }
        public bool UseMnemonic { get => Inner.UseMnemonic; set { Inner.UseMnemonic = value; Fit(); } }
        protected override void OnTextChanged(EventArgs e) { Fit(); base.OnTextChanged(e); }
        void Fit() { if (AutoSize) Size = Inner.GetPreferredSize(Size.Empty); }
    }

    public class RadTextBox : RadHostControl<TextBox>
    {
        public bool ReadOnly { get => Inner.ReadOnly; set => Inner.ReadOnly = value; }
    }

    /// <summary>A radio button; checking one unchecks the other RadRadioButtons beside it.</summary>
    public class RadRadioButton : RadHostControl<RadioButton>
    {
        public RadRadioButton()
        {
            Inner.CheckedChanged += (s, e) =>
            {
                if (Inner.Checked && Parent != null)
                    foreach (Control c in Parent.Controls) if (c is RadRadioButton r && r != this) r.IsChecked = false;
            };
        }
        public bool IsChecked { get => Inner.Checked; set => Inner.Checked = value; }
    }

    /// <summary>A frame with a header text around its child controls.</summary>
    public class RadGroupBox : RadControl
    {
        string header = string.Empty;
        public RadGroupBox() { Padding = new Padding(4, 18, 4, 4); }
        public string HeaderText { get => header; set { header = value ?? string.Empty; Invalidate(); } }
        protected override void OnPaint(PaintEventArgs e)
        {
            int h = Font.Height / 2;
            ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, h, Width, Height - h), Border3DStyle.Etched);
            if (header.Length == 0) return;
            Size sz = TextRenderer.MeasureText(header, Font);
            e.Graphics.FillRectangle(new SolidBrush(BackColor), 8, 0, sz.Width, sz.Height);
            TextRenderer.DrawText(e.Graphics, header, Font, new Point(8, 0), ForeColor);
        }
    }

    public class RadListDataItem
    {
        internal RadListDataItemCollection Owner;
        public RadListDataItem(string text) { Text = text; }
        public string Text { get; set; }
        /// <summary>The row of this item in its list, -1 when in none.</summary>
        public int Index => Owner == null ? -1 : Owner.IndexOf(this);
        public override string ToString() => Text;
    }

    public class RadListDataItemCollection : Collection<RadListDataItem>
    {
        readonly ListBox box;
        internal RadListDataItemCollection(ListBox box) { this.box = box; }
        public void AddRange(IEnumerable<string> texts) { foreach (string t in texts) Add(new RadListDataItem(t)); }
        protected override void InsertItem(int index, RadListDataItem item) { item.Owner = this; base.InsertItem(index, item); box.Items.Insert(index, item); }
        protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); box.Items.RemoveAt(index); }
        protected override void SetItem(int index, RadListDataItem item) { RemoveItem(index); InsertItem(index, item); }
        protected override void ClearItems() { foreach (var i in this) i.Owner = null; base.ClearItems(); box.Items.Clear(); }
    }

    /// <summary>The shown row of a list item.</summary>
    public class RadListVisualItem : RadElement { public RadListDataItem Data { get; internal set; } }

    public class RadListControl : RadHostControl<ListBox>
    {
        public RadListControl()
        {
            Items = new RadListDataItemCollection(Inner);
            Inner.IntegralHeight = false;
            Inner.MouseDoubleClick += (s, e) => { Point p = PointToClient(Inner.PointToScreen(e.Location)); OnMouseDoubleClick(new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta)); };
        }
        public RadListDataItemCollection Items { get; }
        public int SelectedIndex { get => Inner.SelectedIndex; set => Inner.SelectedIndex = value; }
        public void BeginUpdate() => Inner.BeginUpdate();
        public void EndUpdate() => Inner.EndUpdate();
        protected internal override RadElement ElementAt(Point point)
        {
            Point p = Inner.PointToClient(PointToScreen(point));
            for (int i = Inner.TopIndex; i < Items.Count; i++)
            {
                Rectangle r = Inner.GetItemRectangle(i);
                if (r.Top > Inner.ClientSize.Height) break;
                if (r.Contains(p)) return new RadListVisualItem { Data = Items[i] };
            }
            return base.ElementAt(point);
        }
    }

    public class WaitingBarIndicatorElement : RadElement
    {
        public string Name { get; set; }
        public bool StretchHorizontally { get; set; } = true;
    }

    /// <summary>A bar whose indicators move from left to right while waiting.</summary>
    public class RadWaitingBar : RadControl
    {
        readonly Timer timer = new Timer { Interval = 40 };
        int offset;
        public RadWaitingBar() { timer.Tick += (s, e) => { offset = (offset + 4) % Math.Max(1, Width); Invalidate(); }; }
        public Collection<WaitingBarIndicatorElement> WaitingIndicators { get; } = new Collection<WaitingBarIndicatorElement>();
        public int IndicatorOffset => offset;
        public void StartWaiting() => timer.Start();
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, Width - 1, Height - 1);
            if (!timer.Enabled) return;
            int n = Math.Max(1, WaitingIndicators.Count);
            for (int i = 0; i < n; i++)
            {
                var ind = i < WaitingIndicators.Count ? WaitingIndicators[i] : null;
                int w = ind == null || !ind.StretchHorizontally ? Width / 4 : Width / 2;
                int x = (offset + i * Width / n) % Width - w / 2;
                e.Graphics.FillRectangle(SystemBrushes.Highlight, x, 2, w, Height - 4);
            }
        }
        protected override void Dispose(bool disposing) { if (disposing) timer.Dispose(); base.Dispose(disposing); }
    }

    public class SplitPanelSizeInfo
    {
        public SizeF AutoSizeScale { get; set; }
        public Size SplitterCorrection { get; set; }
        public Size MinimumSize { get; set; }
        public Size MaximumSize { get; set; }
        /// <summary>The length along the container's split the panel got in the last layout.</summary>
        public int MeasuredLength { get; internal set; }
    }

    public class SplitPanel : RadControl { public SplitPanelSizeInfo SizeInfo { get; } = new SplitPanelSizeInfo(); }

    public class SplitterElement : RadElement { public bool Fixed { get; set; } }

    /// <summary>Lays its SplitPanels out along Orientation (Horizontal stacks them) with a splitter between each two; a splitter that is not Fixed can be dragged.</summary>
    public class RadSplitContainer : RadControl
    {
        const int SplitterWidth = 4;
        Orientation orientation = Orientation.Vertical;
        int drag = -1, dragStart;
        public List<SplitterElement> Splitters { get; } = new List<SplitterElement>();
        public Orientation Orientation { get => orientation; set { orientation = value; PerformLayout(); } }
        List<SplitPanel> Panels() { var l = new List<SplitPanel>(); foreach (Control c in Controls) if (c is SplitPanel p && p.Visible) l.Add(p); return l; }
        int Along(Size s) => orientation == Orientation.Horizontal ? s.Height : s.Width;
        protected override void OnControlAdded(ControlEventArgs e) { while (Splitters.Count < Controls.Count - 1) Splitters.Add(new SplitterElement()); base.OnControlAdded(e); }
        protected override void OnLayout(LayoutEventArgs e)
        {
            var ps = Panels();
            if (ps.Count == 0) return;
            int total = Along(ClientSize), avail = total - SplitterWidth * (ps.Count - 1), free = avail, loose = 0;
            var len = new int[ps.Count]; var held = new bool[ps.Count];
            for (int i = 0; i < ps.Count; i++)
            {
                var si = ps[i].SizeInfo;
                int l = (int)Math.Round(avail / (double)ps.Count + Along(Size.Round(new SizeF(si.AutoSizeScale.Width * avail, si.AutoSizeScale.Height * avail)))), min = Math.Max(Along(si.MinimumSize), Along(ps[i].MinimumSize)), max = Along(si.MaximumSize);
                if (max > 0 && l > max) { l = max; held[i] = true; }
                if (l < min) { l = min; held[i] = true; }
                len[i] = l; free -= l; if (!held[i]) loose++;
            }
            for (int i = 0; i < ps.Count && loose > 0; i++) if (!held[i]) { int d = free / loose; len[i] = Math.Max(0, len[i] + d); free -= d; loose--; }
            int pos = 0;
            for (int i = 0; i < ps.Count; i++)
            {
                ps[i].Bounds = orientation == Orientation.Horizontal ? new Rectangle(0, pos, ClientSize.Width, len[i]) : new Rectangle(pos, 0, len[i], ClientSize.Height);
                ps[i].SizeInfo.MeasuredLength = len[i];
                pos += len[i] + SplitterWidth;
            }
        }
        int SplitterAt(Point p)
        {
            var ps = Panels();
            for (int i = 0; i + 1 < ps.Count; i++)
            {
                int end = orientation == Orientation.Horizontal ? ps[i].Bottom : ps[i].Right, at = orientation == Orientation.Horizontal ? p.Y : p.X;
                if (at >= end && at < end + SplitterWidth) return i;
            }
            return -1;
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            int s = SplitterAt(e.Location);
            Cursor = s >= 0 && !Splitters[s].Fixed ? (orientation == Orientation.Horizontal ? Cursors.HSplit : Cursors.VSplit) : Cursors.Default;
            if (drag >= 0)
            {
                var ps = Panels(); int at = orientation == Orientation.Horizontal ? e.Y : e.X;
                float d = (at - dragStart) / (float)Math.Max(1, Along(ClientSize) - SplitterWidth * (ps.Count - 1));
                SizeF step = orientation == Orientation.Horizontal ? new SizeF(0, d) : new SizeF(d, 0);
                ps[drag].SizeInfo.AutoSizeScale += step; ps[drag + 1].SizeInfo.AutoSizeScale -= step;
                dragStart = at; PerformLayout();
            }
            base.OnMouseMove(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            int s = SplitterAt(e.Location);
            if (s >= 0 && !Splitters[s].Fixed) { drag = s; dragStart = orientation == Orientation.Horizontal ? e.Y : e.X; }
            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e) { drag = -1; base.OnMouseUp(e); }
    }

    public class RadPageViewElement : RadElement { }

    /// <summary>A page area whose view element's padding insets the pages.</summary>
    public class RadPageView : RadControl
    {
        public RadPageView() { ViewElement.Changed += (s, e) => Padding = ViewElement.Padding; }
        public RadPageViewElement ViewElement { get; } = new RadPageViewElement();
    }

    public class ActionButtonElement : RadElement { public Padding BorderThickness { get; set; } = new Padding(1); }

    /// <summary>A split button: an action part and an arrow part.</summary>
    public class RadSplitButtonElement : RadElement { public ActionButtonElement ActionButton { get; } = new ActionButtonElement(); }

    public class RibbonBarCaptionLayout : RadElement { public RadElement CaptionTextElement { get; } = new TextPrimitive(); }
    public class RadRibbonBarCaption : RadElement { public RibbonBarCaptionLayout CaptionLayout { get; } = new RibbonBarCaptionLayout(); }
    public class RadRibbonBarElement : RadElement
    {
        public RadElement QuickAccessToolBar { get; } = new RadElement();
        public RadElement ApplicationButtonElement { get; } = new RadElement();
        public RadRibbonBarCaption RibbonCaption { get; } = new RadRibbonBarCaption();
    }

    /// <summary>The ribbon strip on top of a form: application button, quick-access bar, caption (the form's text) and an expand button; double-clicking collapses it when allowed.</summary>
    public class RadRibbonBar : RadControl
    {
        bool showExpand = true, expanded = true;
        public RadRibbonBar()
        {
            // In this stub the height is fixed: 140 when expanded and 50 when collapsed. In
            // Telerik it follows the ribbon's content.
            Dock = DockStyle.Top; Height = 140;
            RibbonBarElement.QuickAccessToolBar.Changed += (s, e) => Invalidate();
            RibbonBarElement.ApplicationButtonElement.Changed += (s, e) => Invalidate();
            RibbonBarElement.RibbonCaption.CaptionLayout.CaptionTextElement.Changed += (s, e) => Invalidate();
        }
        public RadRibbonBarElement RibbonBarElement { get; } = new RadRibbonBarElement();
        public bool ShowExpandButton { get => showExpand; set { showExpand = value; Invalidate(); } }
        public bool CollapseRibbonOnTabDoubleClick { get; set; } = true;
        protected override void OnDoubleClick(EventArgs e) { if (CollapseRibbonOnTabDoubleClick) { expanded = !expanded; Height = expanded ? 140 : 50; } base.OnDoubleClick(e); }
        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics; int x = 4;
            if (RibbonBarElement.ApplicationButtonElement.IsVisible) { g.FillRectangle(SystemBrushes.Highlight, x, 2, 40, 22); x += 44; }
            if (RibbonBarElement.QuickAccessToolBar.IsVisible) { g.DrawRectangle(SystemPens.ControlDark, x, 4, 60, 18); x += 64; }
            var ct = (TextPrimitive)RibbonBarElement.RibbonCaption.CaptionLayout.CaptionTextElement;
            TextRenderer.DrawText(g, Parent?.Text ?? Text, Font, new Rectangle(x, 2, Width - x - 24, 22), ForeColor, ct.UseMnemonic ? TextFormatFlags.Default : TextFormatFlags.NoPrefix);
            if (showExpand) TextRenderer.DrawText(g, expanded ? "^" : "v", Font, new Point(Width - 16, 6), ForeColor);
            g.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
        }
    }
}
