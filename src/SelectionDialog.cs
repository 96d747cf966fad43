/*
 * Modal list picker. The caller passes a title and items; the Load handler fills the list and
 * selects the first entry. OK stores the selected index in Tag, and each button's DialogResult
 * closes the form with its result. Double-clicking an item selects it and clicks OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

internal sealed class SelectionDialog : RadForm
{
	private IEnumerable<string> items;

	private IContainer components;

	private RadListControl lstValue;

	private RadButton btnOK;

	private RadButton btnCancel;

	public SelectionDialog(string title, IEnumerable<string> items)
	{
		this.InitializeComponent();
		this.Text = title;
		this.items = items;
	}

	private void SelectionDialog_Load(object sender, EventArgs e)
	{
		this.lstValue.BeginUpdate();
		// Items are added on Load rather than in the constructor, so the enumerable is enumerated
		// only when the form is shown.
		this.lstValue.Items.AddRange(this.items);
		this.lstValue.EndUpdate();
		this.lstValue.SelectedIndex = 0;
	}

	private void btnOK_Click(object sender, EventArgs e)
	{
		// Callers read the choice from Tag as a boxed int; Cancel leaves Tag unchanged.
		this.Tag = this.lstValue.SelectedIndex;
	}

	private void btnCancel_Click(object sender, EventArgs e)
	{
	}

	private void lstValue_MouseDoubleClick(object sender, MouseEventArgs e)
	{
		// Hit-testing the click point means a double-click that lands on no item does nothing.
		RadListVisualItem radListVisualItem = this.lstValue.ElementTree.GetElementAtPoint(e.Location) as RadListVisualItem;
		if (radListVisualItem != null)
		{
			this.lstValue.SelectedIndex = radListVisualItem.Data.Index;
			this.btnOK.PerformClick();
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.lstValue = new RadListControl();
		this.btnOK = new RadButton();
		this.btnCancel = new RadButton();
		((ISupportInitialize)this.lstValue).BeginInit();
		((ISupportInitialize)this.btnOK).BeginInit();
		((ISupportInitialize)this.btnCancel).BeginInit();
		((ISupportInitialize)this).BeginInit();
		this.SuspendLayout();
		this.lstValue.Location = new Point(12, 15);
		this.lstValue.Name = "lstValue";
		this.lstValue.Size = new Size(268, 405);
		this.lstValue.TabIndex = 2;
		this.lstValue.MouseDoubleClick += new MouseEventHandler(this.lstValue_MouseDoubleClick);
		this.btnOK.DialogResult = DialogResult.OK;
		this.btnOK.Location = new Point(87, 434);
		this.btnOK.Name = "btnOK";
		this.btnOK.Size = new Size(55, 24);
		this.btnOK.TabIndex = 0;
		this.btnOK.Text = "OK";
		this.btnOK.Click += new EventHandler(this.btnOK_Click);
		this.btnCancel.DialogResult = DialogResult.Cancel;
		this.btnCancel.Location = new Point(150, 434);
		this.btnCancel.Name = "btnCancel";
		this.btnCancel.Size = new Size(55, 24);
		this.btnCancel.TabIndex = 1;
		this.btnCancel.Text = "Cancel";
		this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
		this.AcceptButton = this.btnOK;
		this.AutoScaleDimensions = new SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.btnCancel;
		this.ClientSize = new Size(292, 470);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.btnOK);
		this.Controls.Add(this.lstValue);
		this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
		this.MaximizeBox = false;
		this.Name = "FormSearchList";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = string.Empty;
		this.ThemeName = "VisualStudio2012Light";
		this.Load += new EventHandler(this.SelectionDialog_Load);
		((ISupportInitialize)this.lstValue).EndInit();
		((ISupportInitialize)this.btnOK).EndInit();
		((ISupportInitialize)this.btnCancel).EndInit();
		((ISupportInitialize)this).EndInit();
		this.ResumeLayout(false);
	}
}
