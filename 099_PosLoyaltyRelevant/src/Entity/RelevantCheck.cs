/*
 * Check model written to JSON by Newtonsoft.Json, carrying totals, employee and order fields plus
 * a list of RelevantItem lines; the two enums give fixed numeric values for check kinds and
 * confirmation states.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Pos.Loyalty.Relevant.Entity
{
    public class RelevantCheck
    {
        public long CheckId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int SeqNum { get; set; }

        public int RvcNumber { get; set; }

        public decimal Tax { get; set; }

        public decimal Subtotal { get; set; }

        public decimal Total { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int OrderType { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int PaymentType { get; set; }

        public int EmployeeId { get; set; }

        /// <summary>
        /// No null handling is set here, so a null list is written as a JSON null.
        /// </summary>
        public List<RelevantItem> Items { get; set; }

        public string OrderName { get; set; }

        public decimal DueTotal { get; set; }

        public double Discount { get; set; }

        public double TipTotal { get; set; }

        public string CodeType { get; set; }

        public int OrderNumber { get; set; }
    }

    /// <summary>
    /// Values are explicit, so the numbers stay fixed if members are reordered.
    /// </summary>
    public enum CheckTypes
    {
        NewCheck = 0,

        UpdateCheck = 1
    }

    public enum ConfirmCodes
    {
        NotReceived = 0,

        Received = 1
    }
}
