/*
 * Holds one string name with its string value, both nullable.
 */
using System.Text.Json.Serialization;

namespace Chef.Common.Persistence.Historical
{
	public class NameValuePair
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}
}
