/*
 * Holds one surcharge amount with its name and two ids.
 */
namespace Chef.Common.Persistence.Historical
{
	public class OrderSurcharge
	{
		public decimal Amount { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public int SurchargeId { get; set; }
	}
}
