/*
 * Plain serializable records for employee time and cash handling. An Employee holds its Shift
 * array, and each Shift holds its Break and ShiftEditAudit arrays. ExcessCashNotification and
 * SkimEvent are standalone records tied to a till. None of these types has behavior, and every
 * collection starts as an empty array, so a new object has no null arrays unless a caller or
 * deserializer assigns one.
 */
using System.Text.Json.Serialization;
using Par.DalneTo.TerminalComponents;

namespace Par.DalneTo.Models.Version1;
public class Break
{
    public DateTimeOffset? EndTime { get; set; }
    public bool IsPaid { get; set; }
    /// <summary>
    /// A byte, so break numbers range from 0 to 255.
    /// </summary>
    public byte Number { get; set; }
    public DateTimeOffset StartTime { get; set; }
    public int TypeId { get; set; }
}

public class Employee
{
    public int Id { get; set; }
    public bool IsClockedIn { get; set; }
    public bool IsOnBreak { get; set; }
    public Shift[] Shifts { get; set; } = Array.Empty<Shift>();
    public int[] TillNumbers { get; set; } = Array.Empty<int>();
}

public class Shift
{
    /// <summary>
    /// DateTime properties use DateOnlyJsonConverter. The DateTime? property below uses the
    /// nullable converter, because its type differs.
    /// </summary>
    [JsonConverter(typeof(DateOnlyJsonConverter))]
    public DateTime BusinessDate { get; set; }
    
    [JsonConverter(typeof(NullableDateOnlyJsonConverter))]
    public DateTime? ClockOutBusinessDate { get; set; }
    public decimal DeclaredTips { get; set; }
    public DateTimeOffset? EndTime { get; set; }
    public Guid Id { get; set; }
    public bool IsDeleted { get; set; }
    public int JobId { get; set; }
    public DateTimeOffset ModifiedTime { get; set; }
    /// <summary>
    /// Like Break.Number, a byte limited to 0–255.
    /// </summary>
    public byte Number { get; set; }
    public Guid? PayPeriodId { get; set; }
    public decimal PayRate { get; set; }
    public DateTimeOffset StartTime { get; set; }
    public Break[] Breaks { get; set; } = Array.Empty<Break>();
    public ShiftEditAudit[] Edits { get; set; } = Array.Empty<ShiftEditAudit>();
}

public class ShiftEditAudit
{
    /// <summary>
    /// Both editor ids are nullable, and nothing here requires exactly one of them to be set.
    /// </summary>
    public int? EditedByEmployeeId { get; set; }
    public Guid? EditedByUserId { get; set; }
    public DateTimeOffset EditTime { get; set; }
    public string? Field { get; set; }
    public string? NewValue { get; set; }
    public string? OriginalValue { get; set; }
    public string? Reason { get; set; }
}

public class ExcessCashNotification
{
    /// <summary>
    /// Either an employee id or a user id may identify who was prompted, and both may be null.
    /// </summary>
    public int? EmployeeId { get; set; }
    public decimal ExcessCashAmount { get; set; }
    public DateTimeOffset PromptInitiatedTime { get; set; }
    public int TillNumber { get; set; }
    public Guid? UserId { get; set; }
}

public class SkimEvent
{
    /// <summary>
    /// The duration is stored as a TimeSpan next to SkimTime and is not derived from it here.
    /// </summary>
    public TimeSpan Duration { get; set; }
    public int? EmployeeId { get; set; }
    public decimal SkimAmount { get; set; }
    public DateTimeOffset SkimTime { get; set; }
    public int TillNumber { get; set; }
    public int TillTransactionNumber { get; set; }
    public Guid? UserId { get; set; }
}
