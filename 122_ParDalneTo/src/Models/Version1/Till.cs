/*
 * A version-1 till record. It holds the till's number, owner, cash drawer link, starting bank,
 * declared cash and over/short figures, plus an array of petty-cash transaction audits. The
 * drawer, owner and checkout references are nullable, and the audit array starts empty.
 */
namespace Par.DalneTo.Models.Version1;

public class Till
{
    public DateTimeOffset AssignedTime { get; set; }
    public int? CashDrawerId { get; set; }
    public int? CashTenderId { get; set; }
    public int? CheckoutRequestedByEmployeeId { get; set; }
    /// <summary>
    /// Null until a checkout time is recorded; IsCheckedOut is stored separately.
    /// </summary>
    public DateTimeOffset? CheckoutTime { get; set; }
    public decimal DeclaredCash { get; set; }
    public bool IsCheckedOut { get; set; }
    public bool IsPublic { get; set; }
    /// <summary>
    /// True for a till that is not assigned to a cash drawer.
    /// </summary>
    public bool IsVirtual { get; set; }
    public int? LastCashDrawerId { get; set; }
    public int NoSaleCount { get; set; }
    public int Number { get; set; }
    /// <summary>
    /// A decimal, so it can be negative.
    /// </summary>
    public decimal OverShort { get; set; }
    public int? OwnerEmployeeId { get; set; }
    public decimal StartingBank { get; set; }
    public TillTransactionAudit[] TransactionAudits { get; set; } = Array.Empty<TillTransactionAudit>();
}

public class TillTransactionAudit
{
    public decimal Amount { get; set; }
    public string? Description { get; set; }
    public int EmployeeId { get; set; }
    /// <summary>
    /// Each audit carries its own Number, separate from the till's Number.
    /// </summary>
    public int Number { get; set; }
    public int PettyAccountId { get; set; }
    /// <summary>
    /// One of the <see cref="PettyAccountType" /> values.
    /// </summary>
    public string? PettyAccountType { get; set; }
    public DateTimeOffset TransactionTime { get; set; }
}
