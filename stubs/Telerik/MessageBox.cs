// Stand-in for Telerik UI for WinForms RadMessageBox and its localization provider, on System.Windows.Forms.
using System;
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

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, RadMessageIcon icon, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            using (var form = new RadForm { Text = caption ?? string.Empty, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen, Name = "RadMessageBox" })
            {
                Icon ic = icon == RadMessageIcon.Info ? SystemIcons.Information : icon == RadMessageIcon.Question ? SystemIcons.Question : icon == RadMessageIcon.Exclamation ? SystemIcons.Warning : icon == RadMessageIcon.Error ? SystemIcons.Error : null;
                int x = ic == null ? 12 : 56;
                if (ic != null) form.Controls.Add(new PictureBox { Name = "icon", Image = ic.ToBitmap(), Bounds = new Rectangle(12, 12, 32, 32) });
                // Sized from the text wrapped at 500 pixels: Mono does not wrap an auto-sized label.
                var label = new Label { Name = "text", Text = text ?? string.Empty, Location = new Point(x, 20) };
                label.Size = TextRenderer.MeasureText(label.Text, label.Font, new Size(500, 0), TextFormatFlags.WordBreak);
                form.Controls.Add(label);
                var results = Sets[(int)buttons];
                var made = new RadButton[results.Length];
                int top = Math.Max(52, label.Bottom + 16), width = Math.Max(label.Right + 12, results.Length * 81 + 18);
                for (int i = 0; i < results.Length; i++)
                {
                    made[i] = new RadButton { DialogResult = results[i], Bounds = new Rectangle(width - (results.Length - i) * 81 - 6, top, 75, 24), Name = results[i].ToString(),
                        Text = Localization.LocalizationProvider<RadMessageLocalizationProvider>.CurrentProvider.GetLocalizedString(results[i] + "Button") };
                    form.Controls.Add(made[i]);
                    if (results[i] == DialogResult.Cancel) form.CancelButton = made[i];
                }
                form.ClientSize = new Size(width, top + 36);
                int d = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
                form.AcceptButton = made[d < made.Length ? d : 0];
                form.Shown += (s, e) => ((Control)form.AcceptButton).Focus();
                return form.ShowDialog();
            }
        }
    }
}
