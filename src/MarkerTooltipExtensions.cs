/*
 * Switches a map marker between the two tooltips stored in the MapTooltipHolder in its Tag. Each
 * method acts only when the other tooltip is the one showing.
 */
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.ToolTips;

internal static class MarkerTooltipExtensions
{
    public static void RestoreTooltip(this GMapMarker marker)
    {
        if (marker.ToolTip is MarkerTooltip)
        {
            var holder = (MapTooltipHolder)marker.Tag;
            marker.ToolTip = holder.balloon;
            // The balloon shows the marker tooltip's second line, and the marker tooltip shows its
            // first line.
            marker.ToolTipText = holder.marker.secondLine;
        }
    }

    public static void RestoreBalloonTooltip(this GMapMarker marker)
    {
        if (marker.ToolTip is GMapBaloonToolTip)
        {
            var holder = (MapTooltipHolder)marker.Tag;
            marker.ToolTip = holder.marker;
            marker.ToolTipText = holder.marker.firstLine;
        }
    }
}
