/*
 * Version history dialog that shows a PDF embedded in the assembly and waits for the user to
 * confirm it. ShowIfNeeded compares a machine code plus product version with the value stored in a
 * SharpConfig file to decide whether to show it, and writes that value and the date back only
 * after Okay. The form loads the document on Load, hides the close button and context menu, and
 * widens the page to fit once loading ends.
 */
using SharpConfig;
using System.ComponentModel;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using System.IO;

internal sealed class PdfViewerForm : RadForm
{
    private IContainer _components;
    private RadSplitContainer radSplitContainer1;
    private SplitPanel splitPanel1;
    private RadPdfViewer radPdfViewer1;
    private SplitPanel splitPanel2;
    private RadButton btnCancel;
    private RadButton btnOkay;
    private RadLabel lblSplash;

    public PdfViewerForm()
    {
        this.InitializeComponent();
    }

    private void frmVersionHist_Load(object sender, EventArgs e)
    {
        // With the splitter fixed and the close button hidden, Okay and Cancel (or Escape, through
        // CancelButton) are the ways to leave.
        this.radSplitContainer1.Splitters[0].Fixed = true;
        ((RadTitleBarElement)this.FormElement.TitleBar).CloseButton.Visibility = ElementVisibility.Hidden;
        this.radPdfViewer1.DocumentLoaded += new EventHandler(this.onPdfLoaded);
        this.radPdfViewer1.PdfViewerElement.ContextMenu.DropDownOpening += new CancelEventHandler(this.onNoPdfContextMenu);
        this.radPdfViewer1.FitToWidth = false;
        this.radPdfViewer1.ViewerMode = FixedDocumentViewerMode.None;
        this.radPdfViewer1.EnableThumbnails = false;
        // GetManifestResourceStream returns null if no resource has the name taken from Globals.
        this.radPdfViewer1.LoadDocument(Assembly.GetExecutingAssembly().GetManifestResourceStream(Globals.Instance.VERSION_HISTORY_PDF_RESOURCE));
        Application.DoEvents();
    }

    private void onPdfLoaded(object sender, EventArgs e)
    {
        Application.DoEvents();
        // Fit to width is turned on only after loading, having been turned off before
        // LoadDocument.
        this.radPdfViewer1.FitToWidth = true;
    }

    private void onNoPdfContextMenu(object sender, CancelEventArgs e)
    {
        // Cancelling the opening event keeps the viewer's context menu from showing.
        e.Cancel = true;
    }

    private void btnOkay_Click(object sender, EventArgs e)
    {
        this.DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// btnCancel's DialogResult is set to Cancel in InitializeComponent, and that alone closes the
    /// dialog.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
        // Intended to be empty.
    }

    /// <summary>
    /// Returns true when the stored value already matches this machine code and program version or
    /// the user pressed Okay. Returns false on cancel, and nothing is saved, so the dialog shows
    /// again next time.
    /// </summary>
    public static bool ShowIfNeeded(string configPath)
    {
        string shownTo = SystemInfo.GetMachineCode() + " " + Application.ProductVersion;
        Configuration config = null;
        // A missing or unreadable file only leads to the dialog being shown; if loading threw, a
        // new configuration holding just these two settings is written after Okay.
        if (File.Exists(configPath))
        {
            try
            {
                config = Configuration.LoadFromFile(configPath);
                if (config.Contains(Globals.APP_NAME, Globals.APP_SETTING_VERSION_HIST_SHOWN_TO_VERSION))
                {
                    var lastShownVersion = config[Globals.APP_NAME][Globals.APP_SETTING_VERSION_HIST_SHOWN_TO_VERSION].StringValue;
                    if (lastShownVersion == shownTo) return true;
                }
            }
            catch
            { // Intended to be empty.
            }
        }
        using (PdfViewerForm form = new PdfViewerForm())
        {
            if (form.ShowDialog() != DialogResult.OK) return false;
        }
        if (config == null) config = new Configuration();
        config[Globals.APP_NAME][Globals.APP_SETTING_VERSION_HIST_SHOWN_TO_VERSION].StringValue = shownTo;
        config[Globals.APP_NAME][Globals.APP_SETTING_VERSION_HIST_SHOWN_ON].StringValue = DateTimeExtensions.FormatWith(DateTime.Now, Globals.Instance.DISPLAY_DATE_FORMAT);
        config.SaveToFile(configPath);
        return true;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this._components != null)) this._components.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.radSplitContainer1 = new RadSplitContainer();
        this.splitPanel1 = new SplitPanel();
        this.radPdfViewer1 = new RadPdfViewer();
        this.splitPanel2 = new SplitPanel();
        this.btnCancel = new RadButton();
        this.btnOkay = new RadButton();
        this.lblSplash = new RadLabel();
        ((ISupportInitialize)this.radSplitContainer1).BeginInit();
        this.radSplitContainer1.SuspendLayout();
        ((ISupportInitialize)this.splitPanel1).BeginInit();
        this.splitPanel1.SuspendLayout();
        ((ISupportInitialize)this.radPdfViewer1).BeginInit();
        ((ISupportInitialize)this.splitPanel2).BeginInit();
        this.splitPanel2.SuspendLayout();
        ((ISupportInitialize)this.btnCancel).BeginInit();
        ((ISupportInitialize)this.btnOkay).BeginInit();
        ((ISupportInitialize)this.lblSplash).BeginInit();
        ((ISupportInitialize)this).BeginInit();
        this.SuspendLayout();
        // 
        // radSplitContainer1
        // 
        this.radSplitContainer1.Controls.Add(this.splitPanel1);
        this.radSplitContainer1.Controls.Add(this.splitPanel2);
        this.radSplitContainer1.Dock = DockStyle.Fill;
        this.radSplitContainer1.Location = new Point(0, 0);
        this.radSplitContainer1.Name = "radSplitContainer1";
        this.radSplitContainer1.Orientation = Orientation.Horizontal;
        ((RadElement)this.radSplitContainer1.RootElement).MinSize = new Size(25, 25);
        this.radSplitContainer1.Size = new Size(952, 610);
        this.radSplitContainer1.TabIndex = 0;
        this.radSplitContainer1.TabStop = false;
        this.radSplitContainer1.Text = "radSplitContainer1";
        // 
        // splitPanel1
        // 
        this.splitPanel1.Controls.Add(this.radPdfViewer1);
        this.splitPanel1.Location = new Point(0, 0);
        this.splitPanel1.Name = "splitPanel1";
        ((RadElement)this.splitPanel1.RootElement).MinSize = new Size(25, 25);
        this.splitPanel1.Size = new Size(952, 542);
        this.splitPanel1.SizeInfo.AutoSizeScale = new SizeF(0F, 0.3943895F);
        this.splitPanel1.SizeInfo.SplitterCorrection = new Size(0, 239);
        this.splitPanel1.TabIndex = 0;
        this.splitPanel1.TabStop = false;
        this.splitPanel1.Text = "splitPanel1";
        // 
        // radPdfViewer1
        // 
        this.radPdfViewer1.Dock = DockStyle.Fill;
        this.radPdfViewer1.Location = new Point(0, 0);
        this.radPdfViewer1.Name = "radPdfViewer1";
        this.radPdfViewer1.Size = new Size(952, 542);
        this.radPdfViewer1.TabIndex = 0;
        this.radPdfViewer1.ThumbnailsScaleFactor = 0.15F;
        // 
        // splitPanel2
        // 
        this.splitPanel2.Controls.Add(this.btnCancel);
        this.splitPanel2.Controls.Add(this.btnOkay);
        this.splitPanel2.Controls.Add(this.lblSplash);
        this.splitPanel2.Location = new Point(0, 546);
        this.splitPanel2.Name = "splitPanel2";
        ((RadElement)this.splitPanel2.RootElement).MinSize = new Size(25, 25);
        this.splitPanel2.Size = new Size(952, 64);
        this.splitPanel2.SizeInfo.AutoSizeScale = new SizeF(0F, -0.3943895F);
        this.splitPanel2.SizeInfo.SplitterCorrection = new Size(0, -239);
        this.splitPanel2.TabIndex = 0;
        this.splitPanel2.TabStop = false;
        this.splitPanel2.Text = "splitPanel2";
        // 
        // btnCancel
        // 
        this.btnCancel.DialogResult = DialogResult.Cancel;
        this.btnCancel.Location = new Point(480, 28);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new Size(60, 24);
        this.btnCancel.TabIndex = 1;
        this.btnCancel.Text = "&Cancel";
        this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
        // 
        // btnOkay
        // 
        this.btnOkay.Location = new Point(412, 28);
        this.btnOkay.Name = "btnOkay";
        this.btnOkay.Size = new Size(60, 24);
        this.btnOkay.TabIndex = 0;
        this.btnOkay.Text = "O&kay";
        this.btnOkay.Click += new EventHandler(this.btnOkay_Click);
        // 
        // lblSplash
        // 
        this.lblSplash.ForeColor = Color.Black;
        this.lblSplash.Location = new Point(203, 3);
        this.lblSplash.Name = "lblSplash";
        this.lblSplash.Size = new Size(546, 18);
        this.lblSplash.TabIndex = 2;
        this.lblSplash.Text = "It looks like this is the first time you have run this version of Fieldstone Time Tracking. Please take a quick look at the version history.";
        this.lblSplash.UseMnemonic = false;
        // 
        // frmVersionHist
        // 
        this.AcceptButton = this.btnOkay;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.ClientSize = new Size(952, 610);
        this.Controls.Add(this.radSplitContainer1);
        this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
        this.MaximizeBox = false;
        this.Name = "frmVersionHist";
        this.RootElement.ApplyShapeToControl = true;
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Version History";
        this.Load += new EventHandler(this.frmVersionHist_Load);
        ((ISupportInitialize)this.radSplitContainer1).EndInit();
        this.radSplitContainer1.ResumeLayout(false);
        ((ISupportInitialize)this.splitPanel1).EndInit();
        this.splitPanel1.ResumeLayout(false);
        ((ISupportInitialize)this.radPdfViewer1).EndInit();
        ((ISupportInitialize)this.splitPanel2).EndInit();
        this.splitPanel2.ResumeLayout(false);
        this.splitPanel2.PerformLayout();
        ((ISupportInitialize)this.btnCancel).EndInit();
        ((ISupportInitialize)this.btnOkay).EndInit();
        ((ISupportInitialize)this.lblSplash).EndInit();
        ((ISupportInitialize)this).EndInit();
        this.ResumeLayout(false);
    }
}
