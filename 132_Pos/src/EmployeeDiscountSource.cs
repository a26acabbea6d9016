namespace Pos
{
    /// <summary>
    /// The types of Employee discount sources.
    /// </summary>
    public enum EmployeeDiscountSource : byte
    {
        /// <summary>
        /// Discount are EmployeeSpecific. This value should only be used at the top of the chain
        /// (i.e. current employee is not employee specific, MicrosEmc discount is not employee specific).
        /// </summary>
        EmployeeSpecific = 0,

        /// <summary>
        /// Disocunt are an AllEmployee discount.
        /// </summary>
        AllEmployeeDiscounts = 1,

        /// <summary>
        /// This is the size of the enum used for logic. DO NOT PERSIST OR USE THIS VALUE.
        /// </summary>
        Max = 2
    }
}
