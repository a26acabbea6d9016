/*
 * Pairs a list of string Ids with a single BKId string.
 */
using System.Collections.Generic;

namespace Chef.Common.Mapping
{
	public class GenericMap
	{
		public List<string> Ids { get; set; }
		public string BKId { get; set; }
	}
}
