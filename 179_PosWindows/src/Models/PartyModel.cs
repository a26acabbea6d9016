using System;
using Pos.Settings;
using Pos.State;

namespace Pos.Windows.Models
{
    /// <summary>
    /// One party in the register's party list; the list shows its description.
    /// </summary>
    public class PartyModel
    {
        public PartyModel(string label, DateTime createdTime, decimal size, decimal balance, long partyId, bool isTab,
            bool? transferFrom, Table table, bool isPartyEnabled, bool hasHoldItems)
        {
            Label = label;
            CreatedTime = createdTime;
            Size = size;
            Balance = balance;
            PartyId = partyId;
            IsTab = isTab;
            TransferFrom = transferFrom;
            Table = table;
            IsPartyEnabled = isPartyEnabled;
            HasHoldItems = hasHoldItems;
        }

        public string Label { get; }

        public DateTime CreatedTime { get; }

        public decimal Size { get; }

        public decimal Balance { get; }

        public long PartyId { get; }

        public bool IsTab { get; }

        /// <summary>
        /// Null when no transfer involves the current employee; false when sending, true when receiving.
        /// </summary>
        public bool? TransferFrom { get; }

        public Table Table { get; }

        public bool IsPartyEnabled { get; set; }

        public bool HasHoldItems { get; }

        public override string ToString()
        {
            return Label;
        }
    }
}
