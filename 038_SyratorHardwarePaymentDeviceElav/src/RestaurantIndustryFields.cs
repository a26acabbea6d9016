/*
 * Read-only bundle of restaurant data for sale-type messages; only the employee id and the food
 * amount come from the caller.
 */
namespace Syrator.Hardware.PaymentDevice.Elavon
{
    internal class RestaurantIndustryFields
    {
        public int ChargeDescription { get; }
        public decimal Tip1Amount { get; }
        public decimal Tip2Amount { get; }
        public int EmployeeId { get; }
        public int TicketNumber { get; }
        public decimal FoodAmount { get; }
        public decimal BeverageAmount { get; }
        public int TableNumber { get; }
        public string Tip1Description { get; }
        public string Tip2Description { get; }
        public string FoodDescription { get; }
        public string BeverageDescription { get; }
        public int GuestCount { get; }

        /// <summary>
        /// Tips and the beverage amount start at zero, the table and guest count at 1. TicketNumber
        /// is never assigned, so it stays at the int default of 0.
        /// </summary>
        public RestaurantIndustryFields(int employeeId, decimal foodAmount)
        {
            ChargeDescription = 1;
            Tip1Amount = 0.00M;
            Tip2Amount = 0.00M;
            EmployeeId = employeeId;
            FoodAmount = foodAmount;
            BeverageAmount = 0.00M;
            TableNumber = 1;
            Tip1Description = "TIP";
            Tip2Description = "TIP";
            FoodDescription = "FOOD";
            BeverageDescription = "BEVERAGE";
            GuestCount = 1;
        }
    }
}
