// Stand-in for Telerik UI for WinForms RadPdfViewer (a PDF renderer, not rebuilt): reads the document and shows its size and page count.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public enum FixedDocumentViewerMode { None, Pan, TextSelection }

    /// <summary>The viewer's context menu; DropDownOpening may cancel its opening.</summary>
    public class RadPdfViewerContextMenu : ContextMenuStrip
    {
        public event CancelEventHandler DropDownOpening;
        protected override void OnOpening(CancelEventArgs e) { DropDownOpening?.Invoke(this, e); base.OnOpening(e); }
    }

    public class RadPdfViewerElement : RadElement { public RadPdfViewerContextMenu ContextMenu { get; } = new RadPdfViewerContextMenu(); }

    /// <summary>Shows a loaded document as a page sheet (as wide as the view when FitToWidth) with its page count and byte count, and a page list when EnableThumbnails.</summary>
    public class RadPdfViewer : RadControl
    {
        readonly Label sheet = new Label { BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.TopCenter };
        readonly ListBox thumbs = new ListBox { Dock = DockStyle.Left, Visible = false };
        readonly Panel view = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = SystemColors.ControlDark };
        bool fit, thumbnails; FixedDocumentViewerMode mode = FixedDocumentViewerMode.TextSelection;
        public RadPdfViewer()
        {
            view.Controls.Add(sheet); Controls.Add(view); Controls.Add(thumbs);
            view.Resize += (s, e) => Arrange();
            ContextMenuStrip = PdfViewerElement.ContextMenu;
            view.ContextMenuStrip = sheet.ContextMenuStrip = ContextMenuStrip;
            PdfViewerElement.ContextMenu.Items.Add("Fit to width", null, (s, e) => FitToWidth = !FitToWidth);
            Arrange();
        }
        public event EventHandler DocumentLoaded;
        public RadPdfViewerElement PdfViewerElement { get; } = new RadPdfViewerElement();
        public int PageCount { get; private set; }
        long DocumentLength { get; set; }
        public bool FitToWidth { get => fit; set { fit = value; Arrange(); } }
        public bool EnableThumbnails { get => thumbnails; set { thumbnails = value; thumbs.Visible = value; } }
        public float ThumbnailsScaleFactor { get; set; } = 0.15f;
        public FixedDocumentViewerMode ViewerMode
        {
            get => mode;
            set { mode = value; sheet.Cursor = value == FixedDocumentViewerMode.Pan ? Cursors.Hand : value == FixedDocumentViewerMode.TextSelection ? Cursors.IBeam : Cursors.Default; }
        }
        /// <summary>Reads the whole stream, counts its /Type /Page objects and raises DocumentLoaded.</summary>
        public void LoadDocument(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            var ms = new MemoryStream(); stream.CopyTo(ms);
            byte[] data = ms.ToArray();
            string text = Encoding.GetEncoding(28591).GetString(data);
            if (!text.StartsWith("%PDF-")) throw new InvalidDataException("Not a PDF document.");
            DocumentLength = data.Length;
            // Pages are counted by matching /Type /Page in the bytes read as Latin-1, and the
            // lookahead keeps /Pages out. Nothing is parsed or drawn here, whereas Telerik's
            // viewer lays out and renders each page.
            PageCount = Regex.Matches(text, @"/Type\s*/Page(?![A-Za-z])").Count;
            sheet.Text = $"PDF document: {PageCount} page(s), {DocumentLength} bytes";
            thumbs.Items.Clear();
            for (int i = 1; i <= PageCount; i++) thumbs.Items.Add("Page " + i);
            Arrange();
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
        }
        void Arrange()
        {
            thumbs.Width = Math.Max(40, (int)(Width * ThumbnailsScaleFactor));
            int w = fit ? Math.Max(50, view.ClientSize.Width - 20 - SystemInformation.VerticalScrollBarWidth) : 595;
            sheet.Bounds = new Rectangle(Math.Max(10, (view.ClientSize.Width - w) / 2) + view.AutoScrollPosition.X, 10 + view.AutoScrollPosition.Y, w, w * 842 / 595);
        }
    }
}
