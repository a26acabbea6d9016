namespace Fenletec.PosLib.Common.Models
{
    /// <summary>
    /// One row of the local transaction_data table.
    /// </summary>
    public class TransactionData
    {
        public string Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string Category { get; set; }
        public string CreatedAt { get; set; }
    }
}
