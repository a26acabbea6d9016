namespace Pos.Loyalty.Fenletec.Client
{
    /// <summary>
    /// The Fenletec API doesn't say which requests support employee identification.
    /// As we have no better way of detecting them, it is this interface.
    ///
    /// The fields were once found everywhere so maybe it's also the case.
    /// </summary>
    interface IEmployeeIdentification
    {
        /// <summary>
        /// An int, so it maps to the numeric employee_id field.
        /// </summary>
        int EmployeeId { get; set; }
        string EmployeeName { get; set; }
    }
}
