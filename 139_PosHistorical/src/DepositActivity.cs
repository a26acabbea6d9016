using System;

namespace Pos.Historical
{
    /// <summary>The type of historical activity that changed user actions.</summary>
    public enum DepositActivity : sbyte
    {
        /// <summary>
        /// Delete and Edit are single-bit values, but the type has no Flags attribute, so combining
        /// them gives no named value.
        /// </summary>
        Create = 0,
        Delete = 1 << 0,
        Edit = 1 << 1,
    }

    /// <summary>Specifies the source from which <see cref="PosDiscount"/> was accessed.</summary>
    public enum DiscountSource : byte
    {
        /// <summary>
        /// CompCard is 3, the same bits as LoyaltyCard and LoyaltyAward together, so bit tests on
        /// this type cannot tell it apart from that combination.
        /// </summary>
        Other = 0,
        LoyaltyCard = 1 << 0,
        LoyaltyAward = 1 << 1,
        CompCard = 3,
    }

    /// <summary>
    /// These states are bits and may be combined, such as Applied together with Surrendered.
    /// </summary>
    [Flags]
    public enum OrderDepositState : byte
    {
        /// <summary>The default state upon being added, ready for possibly being applied.</summary>
        Default = 0,

        /// <summary>The state for being applied, but not yet marked for deletion.</summary>
        Applied = 1 << 0,

        /// <summary>The state for being deleted before the associated order has finalized completely.</summary>
        /// <remarks>
        /// For instance, if an applied deposit should not really have been applied, or if this deposit
        /// should have been tied to a future order.
        /// </remarks>
        Deleted = 1 << 1,

        /// <summary>The state for one or more items being associated with the deposit being returned.</summary>
        /// <remarks>
        /// When a deposit-associated item is completely returned, its <see cref="IDepositable.DepositId"/>
        /// is set to <see langword="null"/>. This information is not lost, as it will be under the
        /// control of this state.
        /// </remarks>
        Surrendered = 1 << 2,
    }

    /// <summary>
    /// These are sequential values, not flags; the numbers must stay fixed wherever they are
    /// stored.
    /// </summary>
    public enum PaymentDetailAdjustmentType : byte
    {
        None = 0,
        Initial = 1,
        Adjust = 2,
        Change = 3,
        TransferFrom = 4,
        TransferTo = 5,
    }

    /// <summary>
    /// Single-bit values, but without the Flags attribute.
    /// </summary>
    public enum PaymentSource : byte
    {
        Default = 0,
        PaymentDevice = 1 << 0,
        PayAtTable = 1 << 1,
    }

    /// <summary>
    /// The values come from declaration order, starting with ClockIn as 0; inserting a member
    /// renumbers the ones after it.
    /// </summary>
    public enum ShiftActivity : sbyte
    {
        ClockIn,
        ClockOut,
        Edit,
    }
}
