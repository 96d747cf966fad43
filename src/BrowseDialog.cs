/*
 * Shows a folder picker for one ValueRule. The label and the read-only path box start from the
 * rule's name and current value, so the Browse button is the only way to change the path. OK
 * starts disabled and is enabled only when a chosen folder differs from that value and passes the
 * rule's validator. Confirming writes the path into a config file when the rule names one, then
 * stores it back on the rule and closes with DialogResult.OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static StringDecoder;

internal sealed class BrowseDialog : Telerik.WinControls.UI.RadForm
{
    private ValueRule rule;
    private IContainer components;
    private Telerik.WinControls.UI.RadLabel nameLabel;
    private Telerik.WinControls.UI.RadTextBox pathTextBox;
    private Telerik.WinControls.UI.RadButton okButton;
    private Telerik.WinControls.UI.RadButton cancelButton;
    private Telerik.WinControls.UI.RadButton browseButton;
    public BrowseDialog(ValueRule rule)
    {
        InitializeComponent();
        this.rule = rule;
    }

    private void BrowseDialog_Load(object sender, EventArgs e)
    {
        nameLabel.Text = rule.Name + Decode(-1747120008);
        pathTextBox.Text = rule.DefaultValue;
    }

    private void BrowseButton_Click(object sender, EventArgs e)
    {
        string selectedPath;
        using (var dialog = new FolderBrowserDialog())
        {
            // Reopens at the current path when it is an existing folder, and otherwise at
            // AppPaths.BaseDirectory.
            dialog.SelectedPath = Directory.Exists(pathTextBox.Text) ? pathTextBox.Text : AppPaths.BaseDirectory;
            dialog.ShowNewFolderButton = rule.IsRequired;
            switch (dialog.ShowDialog())
            {
                case DialogResult.OK:
                    selectedPath = dialog.SelectedPath;
                    break;
                // Cancelling the picker leaves the path box and the OK button unchanged.
                default: return;
            }
        }
        pathTextBox.Text = selectedPath;
        // Reselecting the rule's current value (compared case-insensitively) leaves nothing to
        // save, so OK is disabled.
        if (StringExtensions.EqualsIgnoreCase(selectedPath, rule.DefaultValue))
        {
            okButton.Enabled = false;
            return;
        }
        var validator = rule.Validator;
        // A rule without a validator accepts any folder; a rejected folder shows an error and
        // keeps OK disabled.
        if (validator == null || validator(selectedPath))
        {
            okButton.Enabled = true;
            return;
        }
        AppUi.ShowError(Decode(-1747120018) + rule.Name + Decode(-1747119737));
        okButton.Enabled = false;
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        if (rule.Placeholder != string.Empty)
        {
            try
            {
                // A missing file starts an empty configuration, and the path is stored under
                // section Prefix, key Suffix. Failures are only shown, and the rule is still
                // updated below.
                var config = File.Exists(rule.Placeholder) ? SharpConfig.Configuration.LoadFromFile(rule.Placeholder) : new SharpConfig.Configuration();
                config[rule.Prefix][rule.Suffix].StringValue = pathTextBox.Text;
                config.SaveToFile(rule.Placeholder);
            }
            catch (Exception ex)
            {
                AppUi.ShowError(ex.Message);
            }
        }
        rule.DefaultValue = pathTextBox.Text;
        DialogResult = DialogResult.OK;
    }

    /// <summary>
    /// Closing comes from cancelButton's DialogResult.Cancel, which the form's CancelButton also
    /// applies to Esc.
    /// </summary>
    private void CancelButton_Click(object sender, EventArgs e)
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
    private void InitializeComponent()
    {
        this.nameLabel = new Telerik.WinControls.UI.RadLabel();
        this.pathTextBox = new Telerik.WinControls.UI.RadTextBox();
        this.okButton = new Telerik.WinControls.UI.RadButton();
        this.cancelButton = new Telerik.WinControls.UI.RadButton();
        this.browseButton = new Telerik.WinControls.UI.RadButton();
        ((System.ComponentModel.ISupportInitialize)(this.nameLabel)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pathTextBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.okButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.browseButton)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        this.SuspendLayout();
        // 
        // nameLabel
        // 
        this.nameLabel.Location = new System.Drawing.Point(12, 12);
        this.nameLabel.Name = Decode(-1747119689);
        this.nameLabel.Size = new System.Drawing.Size(17, 18);
        this.nameLabel.TabIndex = 3;
        this.nameLabel.Text = Decode(-1747120085);
        // 
        // pathTextBox
        // 
        this.pathTextBox.Location = new System.Drawing.Point(12, 34);
        this.pathTextBox.Name = Decode(-1747119707);
        this.pathTextBox.ReadOnly = true;
        this.pathTextBox.Size = new System.Drawing.Size(509, 20);
        this.pathTextBox.TabIndex = 4;
        // 
        // okButton
        // 
        this.okButton.Enabled = false;
        this.okButton.Location = new System.Drawing.Point(242, 68);
        this.okButton.Name = Decode(-1747119653);
        this.okButton.Size = new System.Drawing.Size(50, 24);
        this.okButton.TabIndex = 1;
        this.okButton.Text = Decode(-1747119671);
        this.okButton.Click += new System.EventHandler(this.OkButton_Click);
        // 
        // cancelButton
        // 
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(300, 68);
        this.cancelButton.Name = Decode(-1747119224);
        this.cancelButton.Size = new System.Drawing.Size(50, 24);
        this.cancelButton.TabIndex = 2;
        this.cancelButton.Text = Decode(-1747119175);
        this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
        // 
        // browseButton
        // 
        this.browseButton.Location = new System.Drawing.Point(527, 32);
        this.browseButton.Name = Decode(-1747119619);
        this.browseButton.Size = new System.Drawing.Size(54, 24);
        this.browseButton.TabIndex = 0;
        this.browseButton.Text = Decode(-1747119635);
        this.browseButton.Click += new System.EventHandler(this.BrowseButton_Click);
        // 
        // BrowseDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(592, 104);
        this.Controls.Add(this.browseButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.pathTextBox);
        this.Controls.Add(this.nameLabel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.MaximizeBox = false;
        this.Name = Decode(-1747119645);
        this.RootElement.ApplyShapeToControl = true;
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = Decode(-1747119868);
        this.Load += new System.EventHandler(this.BrowseDialog_Load);
        ((System.ComponentModel.ISupportInitialize)(this.nameLabel)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pathTextBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.okButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.cancelButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.browseButton)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

}
