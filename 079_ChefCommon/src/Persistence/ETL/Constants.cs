/*
 * Keeps the ETL schema name as a constant, inlined wherever used.
 */
namespace Chef.Common.Persistence.ETL
{
	public class Constants
	{
		public const string SchemaName = "ETL";
	}
}
