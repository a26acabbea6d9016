using System.Collections.Generic;
using System.Linq;
using Pos.Exceptions;

namespace Pos.GeoCoding
{
	public static class GeoCoordinateHelper
	{
		/// <summary>
		/// Check if a coordinate is in any zone
		/// </summary>
		public static bool IsCoordinateInZones(GeoCoordinate coordinate, IList<DeliveryZone> zones)
		{
			if (coordinate == null)
				throw new GeoCodeException();
			return zones.Where(z => !z.IsDeleted).Any(zone => IsCoordinateInPolygon(coordinate, zone.Coordinates));
		}

		/// <summary>
		/// Checks if the coordinate is inside the given polygon
		/// Code adapted from http://stackoverflow.com/a/839069
		/// </summary>
		private static bool IsCoordinateInPolygon(GeoCoordinate coordinate, IList<GeoCoordinate> polygon)
		{
			int i, j;
			var result = false;
			for (i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
			{
				if ((polygon[i].Latitude <= coordinate.Latitude && coordinate.Latitude < polygon[j].Latitude) |
					(polygon[j].Latitude <= coordinate.Latitude && coordinate.Latitude < polygon[i].Latitude) &&
					(coordinate.Longitude < (polygon[j].Longitude - polygon[i].Longitude) * (coordinate.Latitude - polygon[i].Latitude) / (polygon[j].Latitude - polygon[i].Latitude) + polygon[i].Longitude))
					result = !result;
			}
			return result;
		}
	}
}
