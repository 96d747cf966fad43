/*
 * Drives the application's WinForms dialogs on a fresh STA thread and checks what a user would see
 * and get back. This covers controls being shown, the row picked by double click, the results of
 * the waiting and confirmation boxes, the start-up path through the file dialog, and a long folder
 * path wrapping. Modal dialogs are driven by WhileModal, whose timer steps run inside the dialog's
 * own message loop. Private fields and the parts of Mono's file dialog are reached by reflection,
 * so their names are part of what these tests rely on.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

public class FormsTests
{
    /// <summary>
    /// WinForms needs a single-threaded apartment, so each test body runs on its own STA thread. An
    /// exception thrown there is kept and rethrown, wrapped, on the test thread after Join.
    /// </summary>
    static void RunSta(Action action)
    {
        Exception error = null;
        var thread = new Thread(() =>
        {
            // Mono posts every WindowsFormsSynchronizationContext call to one control made on the first UI thread; make it this thread's.
            var poster = new Control(); poster.CreateControl();
            // The null-conditional call makes this a no-op on a runtime that has no such field.
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, poster);
            try { action(); } catch (Exception e) { error = e; }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null) throw new Exception("STA thread failed", error);
    }

    /// <summary>
    /// With these flags GetField finds only fields declared on the object's own runtime type, not
    /// private fields of its base classes; a wrong name fails with a null reference.
    /// </summary>
    static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

    /// <summary>Runs the steps from a timer while a modal loop runs; a failing step, or a form still open 5 s after the steps, closes the open forms and fails the test afterwards.</summary>
    static T WhileModal<T>(Func<T> modal, params Action[] steps)
    {
        int n = 0, idle = 0; Exception error = null;
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            // One step runs per 200 ms tick, on the UI thread inside the modal loop. Once the
            // steps run out, 25 idle ticks (about 5 s) count as a dialog that never closed.
            try { if (n < steps.Length) steps[n++](); else if (++idle > 25) throw new Exception("still open"); }
            catch (Exception x) { error = x; timer.Stop(); foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close(); }
        };
        timer.Start();
        try { T result = modal(); if (error != null) throw error; return result; } finally { timer.Dispose(); }
    }

    [Fact]
    public void FormsOpenWithAllTheirControls()
    {
        RunSta(() =>
        {
            var table = new System.Data.DataTable();
            Form[] forms =
            {
                new BrowseDialog(new ValueRule("Folder") { DefaultValue = "/tmp" }),
                new ExportOptionsForm("/tmp/out.xlsx", table),
                new SelectionDialog("Pick", new[] { "a", "b" }),
                new WaitingForm("Wait", () => Thread.Sleep(1000)),
                new PdfViewerForm(),
            };
            foreach (Form form in forms)
            {
                form.Show();
                Application.DoEvents();
                // Only fields declared on the form's own class are collected, and every such
                // control must be visible and sit on this form.
                var controls = form.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .Where(f => typeof(Control).IsAssignableFrom(f.FieldType)).Select(f => (Control)f.GetValue(form)).ToList();
                Assert.NotEmpty(controls);
                foreach (Control c in controls)
                {
                    Assert.True(c.Visible, form.Name + ": " + c.Name);
                    Assert.Same(form, c.FindForm());
                }
                if (form is PdfViewerForm)
                {
                    var menu = Field<RadPdfViewer>(form, "radPdfViewer1").PdfViewerElement.ContextMenu;
                    menu.Show(form, 10, 10);
                    // Showing the viewer's context menu must leave it hidden, so the form has to
                    // cancel the menu's DropDownOpening.
                    Assert.False(menu.Visible);
                }
                // The waiting form closes itself when its action ends.
                for (int i = 0; i < 100 && form.Visible && form is WaitingForm; i++) { Thread.Sleep(50); Application.DoEvents(); }
                Assert.False(form is WaitingForm && form.Visible);
                form.Close();
                form.Dispose();
            }
            var waiting = (WaitingForm)forms[3];
            var pdf = (PdfViewerForm)forms[4];
            Assert.False(waiting.ControlBox);
            Assert.False(pdf.ControlBox);
            var viewer = Field<RadPdfViewer>(pdf, "radPdfViewer1");
            // These checks run on forms already disposed. The PDF form must have loaded a document
            // with pages and turned FitToWidth on, and XLSX must be the default export choice.
            Assert.True(viewer.PageCount > 0);
            Assert.True(viewer.FitToWidth);
            Assert.True(Field<RadRadioButton>(forms[1], "xlsxRadioButton").IsChecked);
        });
    }

    [Fact]
    public void SelectionDialogGivesTheDoubleClickedRowInTag()
    {
        RunSta(() =>
        {
            var dialog = new SelectionDialog("Pick", new[] { "zero", "one", "two", "three" });
            var list = Field<RadListControl>(dialog, "lstValue");
            var box = (ListBox)list.Controls[0];
            MethodInfo dbl = typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // OnMouseDoubleClick is protected, so it is invoked by reflection on the inner
            // ListBox, with points in that box's client coordinates.
            Action<System.Drawing.Point> doubleClick = p => dbl.Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0) });
            // The first double click lands 3 pixels above the list's bottom edge, and the test
            // expects it to hit no row, leaving the dialog open with no Tag. The second hits the
            // middle of row 2, which closes the dialog with OK.
            DialogResult result = WhileModal(dialog.ShowDialog,
                () => { doubleClick(new System.Drawing.Point(5, box.ClientSize.Height - 3)); Assert.True(dialog.Visible); Assert.Null(dialog.Tag); },
                () => { var r = box.GetItemRectangle(2); doubleClick(new System.Drawing.Point(r.X + 5, r.Y + r.Height / 2)); });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(2, dialog.Tag);
        });
    }

    [Fact]
    public void WaitingFormRunsItsActionAndClosesEvenWhenItThrows()
    {
        RunSta(() =>
        {
            int runs = 0;
            foreach (Action action in new Action[] { () => { Thread.Sleep(600); runs++; }, () => { runs++; throw new InvalidOperationException(); } })
            {
                var form = new WaitingForm("Wait", action);
                // The caller learns from the result whether the action failed.
                Assert.Equal(runs == 0 ? DialogResult.OK : DialogResult.Abort, WhileModal(form.ShowDialog));
                Assert.False(form.Visible);
                // After the first action's 600 ms sleep, the waiting bar must have moved.
                if (runs == 1) Assert.True(Field<RadWaitingBar>(form, "radWaitingBar").IndicatorOffset > 0);
            }
            Assert.Equal(2, runs);
        });
    }

    [Fact]
    public void ConfirmYesNoAnswersThePressedButton()
    {
        RunSta(() =>
        {
            string[] captions = null;
            DialogResult result = WhileModal(AppUi.ConfirmYesNo, () =>
            {
                // The confirmation box is taken to be the last open form. Its captions are sorted
                // so that the order of the buttons does not matter.
                Form box = Application.OpenForms.Cast<Form>().Last();
                var buttons = Descendants(box).OfType<RadButton>().ToList();
                captions = buttons.Select(b => b.Text).OrderBy(t => t).ToArray();
                Assert.Contains(Descendants(box), c => c.Text == "Please confirm the selection?");
                buttons.Single(b => b.DialogResult == DialogResult.No).PerformClick();
            });
            Assert.Equal(DialogResult.No, result);
            Assert.Equal(new[] { "No", "Yes" }, captions);
        });
    }

    [Fact]
    public void StartOpensAFileAndEndsWhenTheExportDialogIsCancelled()
    {
        GemBox.Spreadsheet.SpreadsheetInfo.SetLicense("FREE-LIMITED-KEY");
        var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
        // This writes ten rows, Person0 to Person9, with ten-digit numbers such as 9876543230 for
        // i = 3, as UTF-8 with a byte order mark.
        System.IO.File.WriteAllText(file, "Name,Number\r\n" + string.Concat(Enumerable.Range(0, 10).Select(i => "Person" + i + ",98765432" + i + "0\r\n")), new System.Text.UTF8Encoding(true));
        ExportOptionsForm export = null;
        // The entry point is invoked with no arguments, so Main must take none. The steps close
        // any PDF form shown at start, open the CSV through the file dialog, then cancel the
        // export options, after which the export form must be disposed.
        RunSta(() => WhileModal(() => typeof(ExportOptionsForm).Assembly.EntryPoint.Invoke(null, null),
            () => { foreach (var pdf in Application.OpenForms.OfType<PdfViewerForm>().ToList()) Field<RadButton>(pdf, "btnOkay").PerformClick(); },
            () =>
            {
                // Mono's file dialog: a form whose owner holds the name box and the Open button.
                var dialog = Application.OpenForms.Cast<Form>().Select(f => f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f)).OfType<OpenFileDialog>().Single();
                Func<string, Control> part = name => (Control)typeof(FileDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                part("fileNameComboBox").Text = file;
                ((Button)part("openSaveButton")).PerformClick();
            },
            () => { export = Application.OpenForms.OfType<ExportOptionsForm>().Single(); Field<RadButton>(export, "cancelButton").PerformClick(); }));
        Assert.True(export.IsDisposed);
    }

    [Fact]
    public void OpenFolderQuestionWrapsALongPathAndShowsAllOfIt()
    {
        RunSta(() =>
        {
            // Eight 27-character segments joined by slashes after /tmp/ make a 228-character path.
            var folder = "/tmp/" + string.Join("/", Enumerable.Repeat("exports-of-the-call-records", 8));
            WhileModal(() => { FolderDialogs.ConfirmOpenFolder("Export finished in {0}. Open the folder?", folder); return 0; }, () =>
            {
                Form box = Application.OpenForms.Cast<Form>().Last();
                Label label = Descendants(box).OfType<Label>().Single();
                var buttons = Descendants(box).OfType<RadButton>().ToList();
                Assert.EndsWith("Open the folder?", label.Text);
                // The label must wrap to at least three lines, stay inside the box and end above
                // the buttons.
                Assert.True(label.Height >= 3 * label.Font.Height, label.Size.ToString());
                Assert.True(label.Right <= box.ClientSize.Width && label.Bottom < buttons.Min(b => b.Top));
                buttons.Single(b => b.DialogResult == DialogResult.No).PerformClick();
            });
        });
    }

    /// <summary>
    /// The walk is depth-first, yielding each control before its children.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> Descendants(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Descendants(x)));
}
