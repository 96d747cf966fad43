// Stand-in for Telerik UI for WinForms RadMessageBox and its localization provider, on System.Windows.Forms.
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Telerik.WinControls.Localization
{
    /// <summary>Gives localized strings by id; CurrentProvider is the one in use.</summary>
    public abstract class LocalizationProvider<T> where T : LocalizationProvider<T>, new()
    {
        static T current;
        public static T CurrentProvider { get => current ?? (current = new T()); set => current = value; }
        public abstract string GetLocalizedString(string id);
    }
}

namespace Telerik.WinControls
{
    public enum RadMessageIcon { None, Info, Question, Exclamation, Error }

    /// <summary>Ids of the message box button captions.</summary>
    public static class RadMessageStringID
    {
        public const string AbortButton = "AbortButton", CancelButton = "CancelButton", IgnoreButton = "IgnoreButton",
            NoButton = "NoButton", OKButton = "OKButton", RetryButton = "RetryButton", YesButton = "YesButton";
    }

    /// <summary>Answers each button id with its default caption.</summary>
    public class RadMessageLocalizationProvider : Localization.LocalizationProvider<RadMessageLocalizationProvider>
    {
        public override string GetLocalizedString(string id)
        {
            switch (id)
            {
                case RadMessageStringID.AbortButton: return "Abort";
                case RadMessageStringID.CancelButton: return "Cancel";
                case RadMessageStringID.IgnoreButton: return "Ignore";
                case RadMessageStringID.NoButton: return "No";
                case RadMessageStringID.OKButton: return "OK";
                case RadMessageStringID.RetryButton: return "Retry";
                case RadMessageStringID.YesButton: return "Yes";
                default: return string.Empty;
            }
        }
    }

    /// <summary>A modal box with a text, a caption, an icon and buttons; returns the pressed button's result.</summary>
    public static class RadMessageBox
    {
        static readonly DialogResult[][] Sets =
        {
            new[] { DialogResult.OK }, new[] { DialogResult.OK, DialogResult.Cancel },
            new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }, new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
            new[] { DialogResult.Yes, DialogResult.No }, new[] { DialogResult.Retry, DialogResult.Cancel }
        };

        static string Id(DialogResult r) => r == DialogResult.OK ? RadMessageStringID.OKButton : r + "Button";

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            using (var form = new RadForm { Text = caption ?? string.Empty, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Name = "RadMessageBox" })
            {
                var body = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(10), Dock = DockStyle.Fill };
                Icon ic = icon == RadMessageIcon.Info ? SystemIcons.Information : icon == RadMessageIcon.Question ? SystemIcons.Question : icon == RadMessageIcon.Exclamation ? SystemIcons.Warning : icon == RadMessageIcon.Error ? SystemIcons.Error : null;
                body.Controls.Add(new PictureBox { Name = "icon", Image = ic?.ToBitmap(), Size = new Size(36, 36), Visible = ic != null }, 0, 0);
                body.Controls.Add(new Label { Name = "text", Text = text ?? string.Empty, AutoSize = true, MaximumSize = new Size(500, 0), Margin = new Padding(6, 10, 6, 10) }, 1, 0);
                var row = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
                body.Controls.Add(row, 0, 1); body.SetColumnSpan(row, 2);
                var results = Sets[(int)buttons];
                var made = new RadButton[results.Length];
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    made[i] = new RadButton { DialogResult = results[i], Size = new Size(75, 24), Name = results[i].ToString(),
                        Text = Localization.LocalizationProvider<RadMessageLocalizationProvider>.CurrentProvider.GetLocalizedString(Id(results[i])) };
                    row.Controls.Add(made[i]);
                    if (results[i] == DialogResult.Cancel) form.CancelButton = made[i];
                }
                int d = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
                form.AcceptButton = made[d < made.Length ? d : 0];
                form.Shown += (s, e) => ((Control)form.AcceptButton).Focus();
                form.Controls.Add(body);
                return form.ShowDialog();
            }
        }
    }
}
