/// <summary>
/// Swaps Telerik message box button captions on demand. The static constructor installs an instance
/// as the current provider, and since it runs before any static member is used, calling
/// ShowCustomMessageBox is enough to set it up. That method stores two captions in static fields
/// and raises a flag around the modal RadMessageBox.Show call, so GetLocalizedString returns the
/// custom texts only while that box is showing.
/// </summary>
internal sealed class MessageBoxLocalizationProvider : Telerik.WinControls.RadMessageLocalizationProvider
{
    private static bool useCustomText = false;
    private static string yesText = string.Empty;
    private static string noText = string.Empty;

    static MessageBoxLocalizationProvider()
    {
        Telerik.WinControls.Localization.LocalizationProvider<Telerik.WinControls.RadMessageLocalizationProvider>.CurrentProvider = new MessageBoxLocalizationProvider();
    }

    public override string GetLocalizedString(string id)
    {
        if (useCustomText)
        {
            if (id == StringDecoder.Decode(-1747118134))
            {
                return yesText;
            }

            if (id == StringDecoder.Decode(-1747118084))
            {
                return noText;
            }

            if (id == StringDecoder.Decode(-1747118089))
            {
                return StringDecoder.Decode(-1747118089);
            }
        }

        return base.GetLocalizedString(id);
    }

    public static System.Windows.Forms.DialogResult ShowCustomMessageBox(string msg, string btnYes, string btnNo, System.Windows.Forms.MessageBoxButtons buttons)
    {
        yesText = btnYes;
        noText = btnNo;
        useCustomText = true;
        // Show blocks until the box closes, so the captions are read while the flag is still set.
        var result = Telerik.WinControls.RadMessageBox.Show(msg, AppUi.GetTitle(), buttons, Telerik.WinControls.RadMessageIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        useCustomText = false;
        return result;
    }
}
