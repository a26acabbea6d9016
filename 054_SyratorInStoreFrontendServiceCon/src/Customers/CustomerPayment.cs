namespace Syrator.InStoreFrontendService.Contracts.Customers
{

    /// <summary>
    /// A customer's stored payment as the service keeps it; the masked and display forms are made on the terminal.
    /// </summary>
    public class CustomerPayment
    {
        public string AccountNumber { get; set; }

        public Syrator.Credit.CardType CardType { get; set; }

        public string ExpirationDate { get; set; }

        public int Id { get; set; }

        public Pos.TenderType TenderType { get; set; }
    }
}
