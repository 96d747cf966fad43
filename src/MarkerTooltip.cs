// Map marker tooltip holding the two lines a marker can show.
using GMap.NET.WindowsForms;

/// <summary>
/// A GMap tooltip whose first line shows while it is the marker's tooltip; the second line goes with
/// the balloon tooltip (see MarkerTooltipExtensions).
/// </summary>
internal sealed class MarkerTooltip(GMapMarker marker, string firstLine, string secondLine) : GMapToolTip(marker)
{
    public readonly string firstLine = firstLine;
    public readonly string secondLine = secondLine;
}
