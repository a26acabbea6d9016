namespace Pos
{
    /// <summary>
    /// The types of break.
    /// </summary>
    /// <remarks>These values aren't tied to enums in the database. If new types are to be added or this file is to be changed at all in its order, the SqlEnumHelper will have to be updated</remarks>
    public enum BreakType : sbyte
    {
        /// <summary>
        /// The not on break.
        /// </summary>
        Normal = 1, 

        /// <summary>
        /// Meal period.
        /// </summary>
        MealPeriod = 2, 

        /// <summary>
        /// Rest period.
        /// </summary>
        RestPeriod = 3,

        /// <summary>
        /// The Number of items in this enum.  USED FOR LOGIC. It does not appear anywhere else
        /// </summary>
        Max = 4
    }
}
