/// <summary>
/// Reduces a ribbon bar to fixed tabs and a plain caption.
/// </summary>
internal static class RibbonBarExtensions
{
    /// <summary>
    /// The ribbon's Parent must be a RadRibbonForm, since the first line casts it to turn Aero off.
    /// The last cast makes '&amp;' in the caption display as text.
    /// </summary>
    public static void ConfigureRibbon(this Telerik.WinControls.UI.RadRibbonBar rdb)
    {
        ((Telerik.WinControls.UI.RadRibbonForm)rdb.Parent).AllowAero = false;
        rdb.ShowExpandButton = false; //隐藏选项卡右边的折叠按钮
        rdb.CollapseRibbonOnTabDoubleClick = false; //双击选项卡不折叠
        rdb.RibbonBarElement.QuickAccessToolBar.Visibility = Telerik.WinControls.ElementVisibility.Hidden; //隐藏快速访问工具栏
        rdb.RibbonBarElement.ApplicationButtonElement.Visibility = Telerik.WinControls.ElementVisibility.Hidden; //隐藏应用程序按钮
        ((Telerik.WinControls.Primitives.TextPrimitive)rdb.RibbonBarElement.RibbonCaption.CaptionLayout.CaptionTextElement).UseMnemonic = false;
    }
}
