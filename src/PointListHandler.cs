/*
 * Callback that reports success as a bool and passes a list of GMap.NET PointLatLng values out.
 */
using System.Collections.Generic;
using GMap.NET;
using GMap.NET.WindowsForms;

internal delegate bool PointListHandler(out List<PointLatLng> points);
