// Stand-in for GMap.NET (WindowsForms): markers with their tooltips and map points; the map renderer itself is not rebuilt.
namespace GMap.NET
{
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng) { Lat = lat; Lng = lng; }

        public double Lat { get; set; }
        public double Lng { get; set; }
    }
}

namespace GMap.NET.WindowsForms
{
    /// <summary>
    /// GMap.NET declares GMapMarker abstract and uses it through subclasses; this stub makes it a
    /// concrete class that can be constructed directly.
    /// </summary>
    public class GMapMarker
    {
        public GMapMarker(PointLatLng position) { Position = position; }

        public PointLatLng Position { get; set; }
        public GMapToolTip ToolTip { get; set; }
        public string ToolTipText { get; set; }
        public object Tag { get; set; }
    }

    public class GMapToolTip
    {
        public GMapToolTip(GMapMarker marker) { Marker = marker; }

        public GMapMarker Marker { get; }
    }
}

namespace GMap.NET.WindowsForms.ToolTips
{
    public class GMapBaloonToolTip : GMapToolTip
    {
        public GMapBaloonToolTip(GMapMarker marker) : base(marker) { }
    }
}
