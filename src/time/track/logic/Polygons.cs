using System;
using System.Collections.Generic;

namespace time.track.logic
{
    /// <summary>
    /// One geofence of a zone: a circle (first coordinate is the centre, radius in metres) or a
    /// polygon (the coordinates are its vertices in order). Each coordinate is "latitude, longitude".
    /// </summary>
    public class Polygons
    {
        public Guid idPolygons { get; set; }
        public Guid idZones { get; set; }
        public string type { get; set; }
        public string radius { get; set; }
        public List<Coordinates> coordinates { get; set; }
        public string zoneName { get; set; }
    }

    public class Coordinates
    {
        public string coordinates { get; set; }
    }
}
