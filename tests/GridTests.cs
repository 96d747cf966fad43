/*
 * Exercises the filter expression builder against a DataView and the grid's right-click filter
 * popup. RunSta gives the popup test the single-threaded apartment thread that WinForms controls
 * and the clipboard need, and rethrows on the test thread any exception raised there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

public class GridTests
{
    /// <summary>
    /// Runs the action on a new STA thread and blocks until it ends; Join comes before the error
    /// check so a failure is seen, and that failure becomes the inner exception.
    /// </summary>
    static void RunSta(Action action)
    {
        Exception error = null;
        var thread = new Thread(() => { try { action(); } catch (Exception e) { error = e; } });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null) throw new Exception("STA thread failed", error);
    }

    [Fact]
    public void BuiltExpressionFiltersADataViewToTheDescribedRows()
    {
        var table = new DataTable();
        table.Columns.Add("Time", typeof(DateTime));
        table.Columns.Add("Name");
        table.Rows.Add(new DateTime(2024, 5, 1, 10, 0, 0), "a'b");
        table.Rows.Add(new DateTime(2024, 5, 2, 23, 59, 30), "x");
        table.Rows.Add(new DateTime(2024, 5, 3), "y");
        table.Rows.Add(new DateTime(2024, 4, 30, 23, 0, 0), "z");
        table.Rows.Add(new DateTime(2024, 5, 2, 8, 0, 0), "b");
        // The 15:00 on the start date does not count, so the 10:00 row on 1 May stays in; with
        // both times null the second filter drops nothing.
        FilterBuilder.SplitDateFilters(new DateTime(2024, 5, 1, 15, 0, 0), new DateTime(2024, 5, 2), null, null, false, false, false, out FilterSource time, out FilterSource number);
        // Inside the date range (to the end of 2 May), with names outside 'a''b' to 'b'.
        var filters = new List<FilterSource> { time, number, new SimpleFilter("Name", "a'b", "b", true) };
        var view = new DataView(table) { RowFilter = FilterBuilder.BuildExpression(filters) };
        Assert.Equal(new[] { "x" }, view.Cast<DataRowView>().Select(r => (string)r["Name"]));
        // Without negation the range is inclusive at both ends and 'x' sorts after 'b', leaving
        // the two rows in table order.
        filters[2] = new SimpleFilter("Name", "a'b", "b");
        view.RowFilter = FilterBuilder.BuildExpression(filters);
        Assert.Equal(new[] { "a'b", "b" }, view.Cast<DataRowView>().Select(r => (string)r["Name"]));
    }

    [Fact]
    public void PopupCopyItemPutsTheCheckedValuesOnTheClipboard()
    {
        RunSta(() =>
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            foreach (var value in new[] { "b", "a", "", "c", "b" }) table.Rows.Add(value);
            var grid = new RadGridView { Dock = DockStyle.Fill };
            using (var form = new Form())
            {
                form.Controls.Add(grid);
                form.Show();
                grid.DataSource = table;
                grid.ApplyGridOptions(new ViewOptions());
                RadListFilterPopup popup = null;
                grid.FilterPopupInitialized += (s, e) => popup = (RadListFilterPopup)e.FilterPopup;
                // A right-click on the column's header opens its filter popup.
                var inner = grid.Controls.OfType<DataGridView>().Single();
                // Row index -1 marks the header row; the protected handler is invoked by
                // reflection to raise the click as a user's right-click would.
                typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inner,
                    new object[] { new DataGridViewCellMouseEventArgs(0, -1, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
                Assert.True(popup.Visible);
                TreeNode root = popup.MenuTreeElement.TreeView.Nodes.Cast<TreeNode>().Single();
                // The handler turned blanks off: only the distinct values are listed.
                Assert.Equal(new[] { "a", "b", "c" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // Unchecking 'b' leaves 'a' and 'c', and the copy item ends each of them with a
                // new line.
                root.Nodes[1].Checked = false;
                // Seeding the clipboard makes the check below fail if the copy item wrote nothing.
                Clipboard.SetText("unchanged");
                popup.Items[1].PerformClick();
                Assert.Equal("a" + Environment.NewLine + "c" + Environment.NewLine, Clipboard.GetText());
            }
        });
    }
}
