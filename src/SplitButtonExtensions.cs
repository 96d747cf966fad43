/// <summary>
/// Removes the border around the action part of a Telerik split button.
/// </summary>
static class SplitButtonExtensions
{
    public static void ZeroActionBorder(this Telerik.WinControls.UI.RadSplitButtonElement element)
    {
        element.ActionButton.BorderThickness = new System.Windows.Forms.Padding(0,0,0,0);
    }
}
