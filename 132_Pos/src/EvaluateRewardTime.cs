namespace Pos
{
    using System;

    /// <summary>
    /// Used to determine if Rewards should be evaluated on unique events.
    /// </summary>
    [Flags]
    public enum EvaluateRewardTime : byte
    {
        /// <summary>
        /// Evaluate rewards when you assigned the customer to the order.
        /// </summary>
        AssignCustomer = 0x1,

        /// <summary>
        /// Evaluate rewards on close of the order.
        /// </summary>
        CloseOrder = 0x2,

        /// <summary>
        /// Evaluate rewards when a new card is created.
        /// </summary>
        NewCard = 0x4
    }
}
