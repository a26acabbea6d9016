/*
 * Defines setting records that each inherit an integer Id: destinations and tenders add a name,
 * discounts a name and granularity, items a price, description and Plu.
 */
namespace Chef.Common.Persistence.Settings
{
	public class BaseSetting
	{
		public int Id { get; set; }
	}

	public class Destination : BaseSetting
	{
		public string Name { get; set; }
	}

	public class Discount : BaseSetting
	{
		public string Name { get; set; }
		public int Granularity { get; set; }

	}

	public class Item : BaseSetting
	{
		public decimal Price { get; set; }
		public string Description { get; set; }
		public string Plu { get; set; }
	}

	public class Tender : BaseSetting
	{
		public string Name { get; set; }
	}
}
