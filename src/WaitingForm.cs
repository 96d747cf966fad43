/*
 * Modal wait dialog that runs an action on a BackgroundWorker while a waiting bar animates, then
 * closes itself with OK on success or Abort if the action threw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

internal sealed class WaitingForm : RadForm
{
   private Action _importAction;
   private BackgroundWorker _worker;
   private System.ComponentModel.IContainer components;
   private RadWaitingBar radWaitingBar;
   private WaitingBarIndicatorElement waitingBarIndicatorElement;

   public WaitingForm(string caption, Action importAction)
   {
      this.InitializeComponent();
      this.Text = caption;
      _importAction = importAction;
   }

   private void importForm_Load(object sender, EventArgs e)
   {
      ((RadTitleBarElement)this.FormElement.TitleBar).CloseButton.Visibility = ElementVisibility.Hidden;

      this.radWaitingBar.StartWaiting();

      _worker = new BackgroundWorker();
      // The action runs on a worker thread, so it must not touch UI controls directly; the
      // completion event returns to the UI thread because the worker is started from it.
      _worker.DoWork += new DoWorkEventHandler((object sender1, DoWorkEventArgs e1) => _importAction());//parallel thread
      _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(on_WorkerCompleted);
      _worker.RunWorkerAsync();
   }

   private void on_WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
   {
      // Runs when the worker finishes, whether the action succeeded or threw; the result tells the
      // caller which.
      this.DialogResult = e.Error == null ? DialogResult.OK : DialogResult.Abort;
      this.Close();
   }

   protected override void Dispose(bool disposing)
   {
      if (disposing && (components != null))
      {
         components.Dispose();
      }
      base.Dispose(disposing);
   }

   private void InitializeComponent()
   {
        this.radWaitingBar = new Telerik.WinControls.UI.RadWaitingBar();
        this.waitingBarIndicatorElement = new Telerik.WinControls.UI.WaitingBarIndicatorElement();
        ((System.ComponentModel.ISupportInitialize)(this.radWaitingBar)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
        this.SuspendLayout();
        //
        // radWaitingBar
        //
        this.radWaitingBar.Location = new System.Drawing.Point(20, 19);
        this.radWaitingBar.Name = "radWaitingBar";
        this.radWaitingBar.Size = new System.Drawing.Size(200, 24);
        this.radWaitingBar.TabIndex = 1;
        this.radWaitingBar.WaitingIndicators.Add(this.waitingBarIndicatorElement);
        //
        // waitingBarIndicatorElement
        //
        this.waitingBarIndicatorElement.Name = "waitingBarIndicatorElement";
        this.waitingBarIndicatorElement.StretchHorizontally = false;
        //
        // importForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(240, 62);
        this.Controls.Add(this.radWaitingBar);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.MaximizeBox = false;
        this.Name = "importForm";
        this.RootElement.ApplyShapeToControl = true;
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "";
        this.Load += new System.EventHandler(this.importForm_Load);
        ((System.ComponentModel.ISupportInitialize)(this.radWaitingBar)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        this.ResumeLayout(false);
   }
}
