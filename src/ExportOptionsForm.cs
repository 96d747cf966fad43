/// <summary>
/// Dialog where the user picks one output format; it then exports the tables and file name it was
/// constructed with through SpreadsheetExporter.ExportTables. The constructor stores both values,
/// Load preselects the xlsx option, and the OK handler maps the checked radio button to an
/// ExportFormat. The cancel button carries DialogResult.Cancel and is the form's CancelButton, so
/// both it and the Escape key close the dialog.
/// </summary>
internal sealed class ExportOptionsForm : Telerik.WinControls.UI.RadForm
{
    private readonly string fileName;
    private readonly System.Data.DataTable[] dataTables;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Because of params, callers can pass any number of tables, and all of them go into a single
    /// export.
    /// </summary>
    public ExportOptionsForm(string fileName, params System.Data.DataTable[] dataTables)
    {
        this.InitializeComponent();
        this.fileName = fileName;
        this.dataTables = dataTables;
    }

    private void ExportOptionsForm_Load(object sender, System.EventArgs e)
    {
        xlsxRadioButton.IsChecked = true;
    }

    /// <summary>
    /// Tests the buttons in a fixed order and uses the first checked one. If none is checked, it
    /// shows an error and exports nothing.
    /// </summary>
    private void OkButton_Click(object sender, System.EventArgs e)
    {
        ExportFormat op;

        if (xlsxRadioButton.IsChecked)
        {
            op = ExportFormat.Xlsx;
        }
        else if (csvRadioButton.IsChecked)
        {
            op = ExportFormat.Csv;
        }
        else if (xlsRadioButton.IsChecked)
        {
            op = ExportFormat.Xls;
        }
        else if (odsRadioButton.IsChecked)
        {
            op = ExportFormat.Ods;
        }
        else if (htmlRadioButton.IsChecked)
        {
            op = ExportFormat.Html;
        }
        else if (pdfRadioButton.IsChecked)
        {
            op = ExportFormat.Pdf;
        }
        else if (xpsRadioButton.IsChecked)
        {
            op = ExportFormat.Xps;
        }
        else
        {
            AppUi.ShowError(StringDecoder.Decode(-1747118842));
            return;
        }

        // Every table passed to the constructor is exported to the stored file name in the chosen
        // format.
        SpreadsheetExporter.ExportTables(dataTables, op, fileName, true, true, null);
    }

    private void CancelButton_Click(object sender, System.EventArgs e)
    {

    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    private void InitializeComponent()
    {
        formatGroupBox = new Telerik.WinControls.UI.RadGroupBox();
        xpsRadioButton = new Telerik.WinControls.UI.RadRadioButton();
        xlsxRadioButton = new Telerik.WinControls.UI.RadRadioButton();
        htmlRadioButton = new Telerik.WinControls.UI.RadRadioButton();
        pdfRadioButton = new Telerik.WinControls.UI.RadRadioButton();
        odsRadioButton = new Telerik.WinControls.UI.RadRadioButton();
        xlsRadioButton = new Telerik.WinControls.UI.RadRadioButton();
        csvRadioButton = new Telerik.WinControls.UI.RadRadioButton();
        okButton = new Telerik.WinControls.UI.RadButton();
        cancelButton = new Telerik.WinControls.UI.RadButton();
        ((System.ComponentModel.ISupportInitialize)(formatGroupBox)).BeginInit();
        formatGroupBox.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(xpsRadioButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(xlsxRadioButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(htmlRadioButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(pdfRadioButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(odsRadioButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(xlsRadioButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(csvRadioButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(okButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(cancelButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        this.SuspendLayout();
        // 
        // formatGroupBox
        // 
        formatGroupBox.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
        formatGroupBox.Controls.Add(xpsRadioButton);
        formatGroupBox.Controls.Add(xlsxRadioButton);
        formatGroupBox.Controls.Add(htmlRadioButton);
        formatGroupBox.Controls.Add(pdfRadioButton);
        formatGroupBox.Controls.Add(odsRadioButton);
        formatGroupBox.Controls.Add(xlsRadioButton);
        formatGroupBox.Controls.Add(csvRadioButton);
        formatGroupBox.HeaderText = StringDecoder.Decode(-1747118805);
        formatGroupBox.Location = new System.Drawing.Point(12, 6);
        formatGroupBox.Name = StringDecoder.Decode(-1747118766);
        formatGroupBox.Size = new System.Drawing.Size(202, 228);
        formatGroupBox.TabIndex = 2;
        formatGroupBox.Text = StringDecoder.Decode(-1747118805);
        // 
        // xpsRadioButton
        // 
        xpsRadioButton.Location = new System.Drawing.Point(16, 194);
        xpsRadioButton.Name = StringDecoder.Decode(-1747118726);
        xpsRadioButton.Size = new System.Drawing.Size(174, 18);
        xpsRadioButton.TabIndex = 6;
        xpsRadioButton.Text = StringDecoder.Decode(-1747118738);
        // 
        // xlsxRadioButton
        // 
        xlsxRadioButton.Location = new System.Drawing.Point(16, 138);
        xlsxRadioButton.Name = StringDecoder.Decode(-1747119477);
        xlsxRadioButton.Size = new System.Drawing.Size(136, 18);
        xlsxRadioButton.TabIndex = 4;
        xlsxRadioButton.Text = StringDecoder.Decode(-1747119426);
        // 
        // htmlRadioButton
        // 
        htmlRadioButton.Location = new System.Drawing.Point(16, 110);
        htmlRadioButton.Name = StringDecoder.Decode(-1747119395);
        htmlRadioButton.Size = new System.Drawing.Size(117, 18);
        htmlRadioButton.TabIndex = 3;
        htmlRadioButton.Text = StringDecoder.Decode(-1747119407);
        // 
        // pdfRadioButton
        // 
        pdfRadioButton.Location = new System.Drawing.Point(16, 166);
        pdfRadioButton.Name = StringDecoder.Decode(-1747119365);
        pdfRadioButton.Size = new System.Drawing.Size(164, 18);
        pdfRadioButton.TabIndex = 5;
        pdfRadioButton.Text = StringDecoder.Decode(-1747119377);
        // 
        // odsRadioButton
        // 
        odsRadioButton.Location = new System.Drawing.Point(16, 82);
        odsRadioButton.Name = StringDecoder.Decode(-1747119602);
        odsRadioButton.Size = new System.Drawing.Size(113, 18);
        odsRadioButton.TabIndex = 2;
        odsRadioButton.Text = StringDecoder.Decode(-1747119614);
        // 
        // xlsRadioButton
        // 
        xlsRadioButton.Location = new System.Drawing.Point(16, 54);
        xlsRadioButton.Name = StringDecoder.Decode(-1747119574);
        xlsRadioButton.Size = new System.Drawing.Size(111, 18);
        xlsRadioButton.TabIndex = 1;
        xlsRadioButton.Text = StringDecoder.Decode(-1747119527);
        // 
        // csvRadioButton
        // 
        csvRadioButton.Location = new System.Drawing.Point(16, 26);
        csvRadioButton.Name = StringDecoder.Decode(-1747119545);
        csvRadioButton.Size = new System.Drawing.Size(71, 18);
        csvRadioButton.TabIndex = 0;
        csvRadioButton.Text = StringDecoder.Decode(-1747119493);
        // 
        // okButton
        // 
        okButton.Location = new System.Drawing.Point(49, 248);
        okButton.Name = StringDecoder.Decode(-1747119510);
        okButton.Size = new System.Drawing.Size(60, 24);
        okButton.TabIndex = 0;
        okButton.Text = StringDecoder.Decode(-1747119206);
        okButton.Click += OkButton_Click;
        // 
        // cancelButton
        // 
        cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        cancelButton.Location = new System.Drawing.Point(117, 248);
        cancelButton.Name = StringDecoder.Decode(-1747119224);
        cancelButton.Size = new System.Drawing.Size(60, 24);
        cancelButton.TabIndex = 1;
        cancelButton.Text = StringDecoder.Decode(-1747119175);
        cancelButton.Click += CancelButton_Click;
        // 
        // ExportOptionsForm
        // 
        this.AcceptButton = okButton;
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        CancelButton = cancelButton;
        this.ClientSize = new System.Drawing.Size(226, 284);
        this.Controls.Add(cancelButton);
        this.Controls.Add(okButton);
        this.Controls.Add(formatGroupBox);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.MaximizeBox = false;
        this.Name = StringDecoder.Decode(-1747119188);
        this.RootElement.ApplyShapeToControl = true;
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringDecoder.Decode(-1747119144);
        this.ThemeName = StringDecoder.Decode(-1747119161);
        this.Load += ExportOptionsForm_Load;
        ((System.ComponentModel.ISupportInitialize)(formatGroupBox)).EndInit();
        formatGroupBox.ResumeLayout(false);
        formatGroupBox.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(xpsRadioButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(xlsxRadioButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(htmlRadioButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(pdfRadioButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(odsRadioButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(xlsRadioButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(csvRadioButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(okButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(cancelButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);
    }

    /// <summary>
    /// These are designer-created controls, so InitializeComponent must run before any handler
    /// reads them.
    /// </summary>
    private Telerik.WinControls.UI.RadRadioButton xlsxRadioButton;
    private Telerik.WinControls.UI.RadRadioButton htmlRadioButton;
    private Telerik.WinControls.UI.RadRadioButton pdfRadioButton;
    private Telerik.WinControls.UI.RadRadioButton odsRadioButton;
    private Telerik.WinControls.UI.RadRadioButton xlsRadioButton;
    private Telerik.WinControls.UI.RadRadioButton xpsRadioButton;
    private Telerik.WinControls.UI.RadGroupBox formatGroupBox;
    private Telerik.WinControls.UI.RadButton okButton;
    private Telerik.WinControls.UI.RadButton cancelButton;
    private Telerik.WinControls.UI.RadRadioButton csvRadioButton;
    #endregion
}
