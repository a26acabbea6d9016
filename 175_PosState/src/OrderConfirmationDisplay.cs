/*
 * Represents one order confirmation display and tracks which terminals may show it, which may
 * claim it and which one currently has claimed it. It is built from its settings and the
 * location's terminals and persisted through ISerialize. The settings constructor seeds the
 * claimable list with the default terminal and decides the eligible terminals, while Clone and
 * Read/Write copy or round-trip every property.
 */
namespace Pos.State
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Syrator;
    using Syrator.Foundation;
    using Clients;
    using Settings;
    using TerminalType = Pos.Clients.TerminalType;
    using State.Interfaces;

    [Serializable]
    public class OrderConfirmationDisplay : IOrderConfirmationDisplay, ISerialize
    {
        #region Public Properties

        public List<int> ClaimableTerminalIds { get; set; }

        public int? ClaimedTerminalId { get; set; }

        public int? DefaultTerminalId { get; set; }

        public int? AutoClaimableRegisterId { get; set; }

        public List<int> EligibleTerminalIds { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Starts with empty lists so Read can append into them and Write can take their counts.
        /// </summary>
        public OrderConfirmationDisplay()
        {
            this.ClaimableTerminalIds = new List<int>();
            this.EligibleTerminalIds = new List<int>();
            this.ClaimedTerminalId = null;
            this.DefaultTerminalId = null;
            this.AutoClaimableRegisterId = null;
        }

        public OrderConfirmationDisplay(OrderConfirmationDisplayOptions orderConfirmationDisplaySetting, ILocationSettings locationSettings)
        {
            this.Id = orderConfirmationDisplaySetting.Id;
            this.ClaimedTerminalId = null;
            this.ClaimableTerminalIds = new List<int>();
            this.EligibleTerminalIds = new List<int>();
            this.AutoClaimableRegisterId = null;

            // A default terminal id of 0 or less means none. A positive one, such as 12, becomes
            // DefaultTerminalId 12 and the first claimable terminal.
            if (orderConfirmationDisplaySetting.DefaultTerminalId > 0)
            {
                this.DefaultTerminalId = orderConfirmationDisplaySetting.DefaultTerminalId;
                this.ClaimableTerminalIds.Add(this.DefaultTerminalId.Value);
            }
            else
            {
                this.DefaultTerminalId = null;
            }

            // Only set the terminal ids that match the eligible register ids
            if (orderConfirmationDisplaySetting.LimitRegisters)
            {
                // With LimitRegisters set, the ids listed in the setting are taken as they are.
                this.EligibleTerminalIds.AddRange(orderConfirmationDisplaySetting.EligibleTerminalIds.Select(t => t.Id));
            }
            else
            {
                // Without a limit, every terminal of type OrderConfirmation in the location
                // settings is eligible; terminals 5 and 9 of that type give EligibleTerminalIds
                // [5, 9].
                this.EligibleTerminalIds.AddRange(locationSettings.Terminals.Values.Where(t => t.TerminalType == TerminalType.OrderConfirmation).Select(t => t.Id));
            }

            this.Name = orderConfirmationDisplaySetting.Name;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Both id lists are copied into new List instances, so changing a clone's lists leaves the
        /// original untouched; the Count check yields a new list either way.
        /// </summary>
        public IOrderConfirmationDisplay Clone()
        {
            return new OrderConfirmationDisplay
            {
                Id = this.Id,
                DefaultTerminalId = this.DefaultTerminalId,
                AutoClaimableRegisterId = this.AutoClaimableRegisterId,
                ClaimedTerminalId = this.ClaimedTerminalId,
                ClaimableTerminalIds = this.ClaimableTerminalIds.Count > 0 ? new List<int>(this.ClaimableTerminalIds) : new List<int>(),
                EligibleTerminalIds = this.EligibleTerminalIds.Count > 0 ? new List<int>(this.EligibleTerminalIds) : new List<int>(),
                Name = this.Name
            };
        }
        #endregion

        #region Serialization and Deserialization

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2236:CallBaseClassMethodsOnISerializableTypes",
            Justification = CodeReviewConsts.ManualImplementation)]
        public void Read(IReader reader)
        {
            // The layout is shared with Write: Id, nullable claimed id, nullable default id,
            // claimable count then ids, eligible count then ids, Name, and the nullable auto-claim
            // id last. Both methods must change together.
            this.Id = reader.ReadInt32();
            this.ClaimedTerminalId = reader.ReadInt32Null();
            this.DefaultTerminalId = reader.ReadInt32Null();
            // Ids are appended to the existing lists, so Read expects an instance whose lists are
            // empty, as the parameterless constructor leaves them.
            var count = reader.ReadInt32();
            if (count > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    var id = reader.ReadInt32();
                    this.ClaimableTerminalIds.Add(id);
                }
            }

            var eligibleCount = reader.ReadInt32();
            if (eligibleCount > 0)
            {
                for (var x = 0; x < eligibleCount; x++)
                {
                    var id = reader.ReadInt32();
                    this.EligibleTerminalIds.Add(id);
                }
            }

            this.Name = reader.ReadString();
            // Read last, matching its position at the end of Write.
            this.AutoClaimableRegisterId = reader.ReadInt32Null();
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2236:CallBaseClassMethodsOnISerializableTypes",
            Justification = CodeReviewConsts.ManualImplementation)]
        public void Write(IWriter writer)
        {
            writer.WriteInt32(this.Id);
            writer.WriteInt32Null(this.ClaimedTerminalId);
            writer.WriteInt32Null(this.DefaultTerminalId);
            // Each list is written as its count followed by that many ids; a zero count writes no
            // ids.
            writer.WriteInt32(this.ClaimableTerminalIds.Count);
            if (this.ClaimableTerminalIds.Count > 0)
            {
                foreach (var id in this.ClaimableTerminalIds)
                {
                    writer.WriteInt32(id);
                }
            }

            writer.WriteInt32(this.EligibleTerminalIds.Count);
            if (this.EligibleTerminalIds.Count > 0)
            {
                foreach (var id in this.EligibleTerminalIds)
                {
                    writer.WriteInt32(id);
                }
            }

            writer.WriteString(this.Name);
            writer.WriteInt32Null(this.AutoClaimableRegisterId);
        }
        #endregion
    }
}
