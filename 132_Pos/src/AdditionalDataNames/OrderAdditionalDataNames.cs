namespace Pos.AdditionalDataNames
{
    /// <summary>
    /// A class containing the additional data names for order
    /// </summary>
    public class OrderAdditionalDataNames
    {
        /// <summary>
        /// The max order item count name
        /// </summary>
        public const string MaxOrderItemCount = "MaxOrderItemCount";

        /// <summary>
        /// The original order id name
        /// </summary>
        public const string OriginalOrderId = "OriginalOrderId";

        /// <summary>
        /// The persisted order new id name
        /// </summary>
        public const string PersistedOrderNewId = "PersistedOrderNewId";

        /// <summary>
        /// The persisted order errors name
        /// </summary>
        public const string PersistedOrderErrors = "PersistedOrderErrors";

        /// <summary>
        /// The table order id
        /// </summary>
        public const string TableId = "TableId";
    }
}
