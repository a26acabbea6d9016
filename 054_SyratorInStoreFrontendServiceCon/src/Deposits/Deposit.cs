namespace Syrator.InStoreFrontendService.Contracts.Deposits
{
    using System;

    /// <summary>
    /// A deposit as the service keeps it; the transactions travel as XML.
    /// </summary>
    public class Deposit
    {
        public decimal Amount { get; set; }

        public string Bag { get; set; }

        public DateTime BusinessDate { get; set; }

        public bool Deleted { get; set; }

        public int DepositTypeId { get; set; }

        public int EmployeeId { get; set; }

        public int Id { get; set; }

        public bool IsTakenToBank { get; set; }

        public string Notes { get; set; }

        public int Number { get; set; }

        public DateTimeOffset Time { get; set; }

        public string TransactionsXml { get; set; }
    }
}
