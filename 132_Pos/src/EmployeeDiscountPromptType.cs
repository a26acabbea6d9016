namespace Pos
{
    /// <summary>
    /// The types of Prompt for an EmployeeDiscount.
    /// </summary>
    public enum EmployeeDiscountPromptType : byte
    {
        /// <summary>
        /// This prompt is a select and search for an employee.
        /// </summary>
        SelectEmployee = 0,

        /// <summary>
        /// Swipe employee card prompt appears regardless of whether the custom prompt has a id or is blank.
        /// </summary>
        SwipeEmployeeCard = 1,

        /// <summary>
        /// This is the number of prompt types. Do not use this.
        /// </summary>
        Max = 2
    }
}
