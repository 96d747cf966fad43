/*
 * Pins a split panel's length to its measured length by setting equal minimum and maximum sizes.
 */
using System.Drawing;
using Telerik.WinControls.UI;

internal static class SplitPanelExtensions
{
	public static void FixSize(this SplitPanel panel)
	{
		panel.SizeInfo.MinimumSize = new Size(0, panel.SizeInfo.MeasuredLength);
		panel.SizeInfo.MaximumSize = new Size(0, panel.SizeInfo.MeasuredLength);
	}
}
