/// <summary>
/// Event data that gives handlers the OpenFileDialog passed to the constructor.
/// </summary>
internal sealed class FileDialogEventArgs(System.Windows.Forms.OpenFileDialog openFileDialog) : System.EventArgs
{
    public readonly System.Windows.Forms.OpenFileDialog OpenDialog = openFileDialog;
}
