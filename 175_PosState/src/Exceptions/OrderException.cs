/*
 * Defines the exception types for order, cash drawer, labor, discount and charity rules. All but
 * two derive from PosException; those two derive from System.Exception directly, so a handler that
 * catches only PosException will not see them. Six of the types implement ISerialize with paired
 * Read and Write methods, which must handle fields in exactly the same order. Each of those six
 * also has a parameterless constructor that leaves its fields at defaults or empty objects until
 * Read fills them. The rest carry nothing beyond their type, a message, or an id set through a
 * constructor.
 */
using Pos.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.State.Exceptions
{
    /// <summary>
    /// Derives from System.Exception rather than PosException, so catch blocks written for
    /// PosException let it pass; it carries no data.
    /// </summary>
    public class CantRemoveModifiersForSentOrderException : Exception
    {
        public CantRemoveModifiersForSentOrderException()
        {
        }
    }

    /// <summary>
    /// Also derives from System.Exception directly, so it is outside the PosException hierarchy
    /// used by the other types here.
    /// </summary>
    public class InvalidKitchenViewException : System.Exception
    {
        public InvalidKitchenViewException()
        {
        }

        /// <summary>
        /// Builds the message from the id; for id 12 the message reads "Invalid KitchenViewId:12".
        /// The parameterless constructor keeps the base default message.
        /// </summary>
        public InvalidKitchenViewException(int kitchenViewId)
            : base(String.Format("Invalid KitchenViewId:{0}", kitchenViewId))
        {
        }
    }

    public class NoBalanceDueException : PosException
    {
        public NoBalanceDueException()
        {
        }
    }

    public class OrderMinimumException : PosException
    {
        public OrderMinimumException()
        { }
    }

    /// <summary>
    /// Its serialized form is the single Int32 RequestId; Read and Write each handle just that one
    /// field.
    /// </summary>
    public class RestrictedRequestException : Pos.Exceptions.PosException, Syrator.Foundation.ISerialize
    {
        public int RequestId { get; set; }

        public RestrictedRequestException() { }

        public RestrictedRequestException(int requestId) { RequestId = requestId; }

        public void Read(Syrator.Foundation.IReader reader)
        {
            RequestId = reader.ReadInt32();
        }

        public void Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteInt32(RequestId);
        }
    }

    public class CrossGroupModifierSubstitutionException : Pos.Exceptions.PosException, Syrator.Foundation.ISerialize
    {
        private ModifierGroup _substitutionsLimitedToGroup;
        private Item _substitutionModifier;

        public ModifierGroup SubstitutionsLimitedToGroup
        {
            get { return _substitutionsLimitedToGroup; }
        }

        public Item SubstitutionModifier
        {
            get { return _substitutionModifier; }
        }

        /// <summary>
        /// Copies the group and the modifier out of the validation status; the status object itself
        /// is not kept.
        /// </summary>
        public CrossGroupModifierSubstitutionException(Pos.State.Validation.ModifierSubstitutionAcrossGroupsStatus acrossGroupsStatus)
        {
            _substitutionsLimitedToGroup = acrossGroupsStatus.ModifierGroup;
            _substitutionModifier = acrossGroupsStatus.Modifier;
        }

        /// <summary>
        /// Starts with empty Item and ModifierGroup objects, so both properties are non-null even
        /// before Read replaces them.
        /// </summary>
        public CrossGroupModifierSubstitutionException()
        {
            _substitutionModifier = new Item();
            _substitutionsLimitedToGroup = new ModifierGroup();
        }

        /// <summary>
        /// Reads the modifier first and then the group, matching Write; if only one side were
        /// reordered, each object would be read from the other's bytes.
        /// </summary>
        public void Read(Syrator.Foundation.IReader reader)
        {
            _substitutionModifier = reader.ReadObject<Item>();
            _substitutionsLimitedToGroup = reader.ReadObject<ModifierGroup>();
        }

        public void Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteObject(_substitutionModifier);
            writer.WriteObject(_substitutionsLimitedToGroup);
        }
    }

    public class OriginatingTerminalInaccessibleException : Pos.Exceptions.PosException, Syrator.Foundation.ISerialize
    {
        public enum InaccessibleItem
        {
            /// <summary>
            /// Write stores this value as the Int32 1, so renumbering it changes what Read decodes
            /// from stored or sent data.
            /// </summary>
            OrderLocked = 1,
        }

        public InaccessibleItem Item { get; set; }

        /// <summary>
        /// Starts as an empty list, so an instance built without arguments writes a count of 0
        /// rather than failing on a null list.
        /// </summary>
        public List<int> OriginatingTerminalIds { get; set; } = new List<int>();

        public OriginatingTerminalInaccessibleException()
        {
        }

        public OriginatingTerminalInaccessibleException(InaccessibleItem item, List<int> originatingTerminalIds)
        {
            Pos.Utilities.Guard.ArgumentNotNull(originatingTerminalIds, "originatingTerminalIds");

            Item = item;
            // The ids are copied into this object's own list, so later changes to the caller's
            // list do not show up here.
            OriginatingTerminalIds.AddRange(originatingTerminalIds);
        }

        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            Item = (InaccessibleItem)reader.ReadInt32();

            // Read replaces the list with a new one sized to the stored count. For example, the
            // ints 1, 2, 3, 5 decode to Item OrderLocked and the ids [3, 5].
            int count = reader.ReadInt32();
            OriginatingTerminalIds = new List<int>(count);
            for (int i = 0; i < count; i++)
            {
                int terminalId = reader.ReadInt32();
                OriginatingTerminalIds.Add(terminalId);
            }
        }

        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            // Writes the item as an Int32, then the id count, then each id in list order, which is
            // the sequence Read consumes.
            writer.WriteInt32((int)Item);
            writer.WriteInt32(OriginatingTerminalIds.Count);
            foreach(var terminalId in OriginatingTerminalIds)
            {
                writer.WriteInt32(terminalId);
            }
        }
    }

    public class ShiftOverlapsException : Pos.Exceptions.PosException, Syrator.Foundation.ISerialize
    {
        public Pos.State.Labor.Shift OverlappingShift { get; private set; }

        public ShiftOverlapsException()
        { }

        public ShiftOverlapsException(Pos.State.Labor.Shift overlappingShift)
        {
            OverlappingShift = overlappingShift;
        }

        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            // Reads the shift with the non-null ReadObject form, mirroring the WriteObject call in
            // Write.
            OverlappingShift = reader.ReadObject<Pos.State.Labor.Shift>();
        }

        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteObject(OverlappingShift);
        }
    }

    public class ModifierSubstitutionFlowException : Pos.Exceptions.PosException, Syrator.Foundation.ISerialize
    {
        private Pos.State.Validation.ModifierSubstitutionFlow _status;

        /// <summary>
        /// Both modifiers stay null unless the details constructor or Read sets them, so they use
        /// the null-aware read and write calls below.
        /// </summary>
        [Syrator.Foundation.SerializeNull]
        public Pos.State.Ordering.OrderItemModifier ModifierA { get; private set; }

        [Syrator.Foundation.SerializeNull]
        public Pos.State.Ordering.OrderItemModifier ModifierB { get; private set; }

        public Pos.State.Validation.ModifierSubstitutionFlow Status
        {
            get { return _status; }
        }

        public ModifierSubstitutionFlowException()
        { }

        public ModifierSubstitutionFlowException(Pos.State.Validation.ModifierSubstitutionFlow status)
        {
            _status = status;
        }

        public ModifierSubstitutionFlowException(Pos.State.Validation.ModifierSubstitutionFlow status, Pos.State.Validation.ModifierSubstitutionFlowStatus statusDetails)
        {
            _status = status;
            // The null-conditional access leaves both modifiers null when no details object is
            // passed.
            ModifierA = statusDetails?.ModifierA;
            ModifierB = statusDetails?.ModifierB;
        }

        public void Read(Syrator.Foundation.IReader reader)
        {
            // The status travels as one byte, so only enum values from 0 to 255 come back
            // unchanged after a round trip.
            _status = (Pos.State.Validation.ModifierSubstitutionFlow)reader.ReadByte();
            ModifierA = reader.ReadObjectNull<Pos.State.Ordering.OrderItemModifier>();
            ModifierB = reader.ReadObjectNull<Pos.State.Ordering.OrderItemModifier>();
        }

        public void Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteByte((byte)_status);
            writer.WriteObjectNull(ModifierA);
            writer.WriteObjectNull(ModifierB);
        }
    }

    public class AlreadyClockedInException : Pos.Exceptions.PosException
    { }

    public class BalanceDueException : Pos.Exceptions.PosException
    { }

    public class BreakMustEndDuringShiftException : Pos.Exceptions.PosException
    { }

    public class BreakMustStartDuringShiftException : Pos.Exceptions.PosException
    { }

    public class CashDrawerAlreadyAssignedException : Pos.Exceptions.PosException
    {
        /// <summary>
        /// A plain id set by the constructor. This type does not implement ISerialize, so it has no
        /// Read or Write of its own.
        /// </summary>
        public int EmployeeId { get; set; }

        public CashDrawerAlreadyAssignedException()
        {
        }

        public CashDrawerAlreadyAssignedException(int employeeId)
        {
            EmployeeId = employeeId;
        }
    }

    public class CashDrawerAlreadyPublicException : Pos.Exceptions.PosException
    {
    }

    public class CashDrawerAssignedInvalidEmployeeException : Pos.Exceptions.PosException
    { }

    public class CharityException : Pos.Exceptions.PosException
    {
        public CharityException()
        {
        }
        /// <summary>
        /// Passes the message to the PosException base; the parameterless overload leaves the base
        /// default.
        /// </summary>
        public CharityException(string message) : base(message)
        {
        }
    }

    public class DeletedCashDrawerException : Pos.Exceptions.PosException
    {
    }

    public class DiscountDeletedException : Pos.Exceptions.PosException
    { }

    public class DiscountException : Pos.Exceptions.PosException
    {
        public DiscountException()
        {
        }
        /// <summary>
        /// Same pair of constructors as CharityException: one with a message and one without.
        /// </summary>
        public DiscountException(string message) : base(message)
        {
        }
    }

    public class EmployeeAlreadyAssignedCashDrawerException : Pos.Exceptions.PosException
    {
    }

    public class EmployeeAlreadyAssignedDifferentCashDrawerException : Pos.Exceptions.PosException
    {
        /// <summary>
        /// A plain id set by the constructor; like EmployeeId above, it has no ISerialize Read or
        /// Write.
        /// </summary>
        public int CashDrawerId { get; set; }

        public EmployeeAlreadyAssignedDifferentCashDrawerException()
        {
        }

        public EmployeeAlreadyAssignedDifferentCashDrawerException(int cashDrawerId)
        {
            CashDrawerId = cashDrawerId;
        }
    }

    public class EmployeeNotAssignedToDrawerException : Pos.Exceptions.PosException
    {
    }

    public class EmployeeTerminatedException : Pos.Exceptions.PosException
    {
    }

    public class EndTimeBeforeStartException : Pos.Exceptions.PosException
    {
    }

    public class InactiveCharityException : Pos.Exceptions.PosException
    {
    }

    public class InactiveDiscountException : Pos.Exceptions.PosException, Syrator.Foundation.ISerialize
    {
        private int _discountId;

        public int DiscountId
        {
            get { return _discountId; }
        }

        public InactiveDiscountException()
        {
        }

        public InactiveDiscountException(int discountId)
        {
            _discountId = discountId;
        }

        /// <summary>
        /// Implemented explicitly, so Read and Write are reached only through the ISerialize
        /// interface. The payload is the discount id as one Int32.
        /// </summary>
        void Syrator.Foundation.ISerialize.Read(Syrator.Foundation.IReader reader)
        {
            _discountId = reader.ReadInt32();
        }

        void Syrator.Foundation.ISerialize.Write(Syrator.Foundation.IWriter writer)
        {
            writer.WriteInt32(_discountId);
        }
    }
}
