using System.Collections.Generic;

namespace Pos.Geocoding
{
    public class GeocodingUtilities
    {       
        // A point is in a polygon if a line from the point to infinity crosses the polygon an odd number of times
        public static bool IsCoordinateInPolygon(IGeoCoordinate coordinate, IList<IGeoCoordinate> polygon)
        {
            // Flips at each edge crossing, so an odd count leaves it true (inside). An empty
            // polygon never enters the loop and returns false.
            var isInside = false;
            // j trails i by one and starts at the last vertex, so the closing edge from last to
            // first is tested too.
            for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
            {
                // The half-open latitude test (<= on one end, < on the other) counts a vertex
                // shared by two edges once, and skips horizontal edges, so the division never sees
                // a zero latitude difference.
                if (((polygon[i].Latitude <= coordinate.Latitude && coordinate.Latitude < polygon[j].Latitude) || (polygon[j].Latitude <= coordinate.Latitude && coordinate.Latitude < polygon[i].Latitude)) && coordinate.Longitude < ((polygon[j].Longitude - polygon[i].Longitude) * (coordinate.Latitude - polygon[i].Latitude) / (polygon[j].Latitude - polygon[i].Latitude) + polygon[i].Longitude))
                    isInside = !isInside;
            }
            return isInside;
        }
    }
}
