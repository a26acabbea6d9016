namespace Par.DalneTo.Models.Version1;

public class PermissionOverride
{
    /// <summary>
    /// One of the <see cref="PermissionOverrideApprovalMethod" /> values.
    /// </summary>
    public string? ApprovalMethod { get; set; }
    public DateTimeOffset ApprovalTime { get; set; }
    public int ApproverEmployeeId { get; set; }
    public string? ApproverEmployeeName { get; set; }
    public string? ButtonAction { get; set; }
    public string? ButtonName { get; set; }
    public int EmployeeId { get; set; }
    public string? EmployeeName { get; set; }
    public Guid Id { get; set; }
}

/// <summary>
/// Single values of the location's state that are not collections.
/// </summary>
public class Scalars
{
    public bool IsOnlineOrderingEnabled { get; set; }
}
