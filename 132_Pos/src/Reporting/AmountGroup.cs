namespace Pos.Reporting
{
    /// <summary>
    /// An amount summed under one display name (for example the taxes that print under one name).
    /// </summary>
    public class AmountGroup
    {
        /// <summary>Key of the group: the name in lower case.</summary>
        public string Id { get; set; }

        public string Name { get; set; }

        public decimal Amount { get; set; }

        /// <summary>A daily report's tax row for this group, counting its first item.</summary>
        public Pos.Reports.DailyTaxDetail CreateDailyTaxDetail()
        {
            return new Pos.Reports.DailyTaxDetail { Id = Id, Name = Name, Count = 1, Amount = Amount };
        }
    }
}
