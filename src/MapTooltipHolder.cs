/// <summary>
/// Keeps a GMap balloon tooltip together with the MarkerTooltip control it belongs to.
/// </summary>
internal sealed class MapTooltipHolder(GMap.NET.WindowsForms.ToolTips.GMapBaloonToolTip toolTip, MarkerTooltip control)
{
    public readonly GMap.NET.WindowsForms.ToolTips.GMapBaloonToolTip balloon = toolTip;
    public readonly MarkerTooltip marker = control;
}
