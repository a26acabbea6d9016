/*
 * Ties one historical Order to a numeric Id and a location Guid.
 */
using Chef.Common.Persistence.Historical;
using System;

namespace Chef.Common.Persistence.ETL
{
	public class ETLExtractedData
	{
		public long Id { get; set; }
		public Guid LocationId { get; set; } // Unique for business location
		public Order Order { get; set; }
	}
}
