// Stand-in for WPF's System.Windows.Clipboard (WPF does not run under Mono): the text goes on the Windows Forms clipboard.
namespace System.Windows
{
    public static class Clipboard
    {
        public static void SetText(string text) => System.Windows.Forms.Clipboard.SetText(text);
    }
}
