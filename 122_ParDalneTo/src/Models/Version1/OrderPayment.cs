using System.Text.Json.Serialization;
using Par.DalneTo.TerminalComponents;

namespace Par.DalneTo.Models.Version1;

public class OrderPayment
{
    /// <summary>
    /// Business date serialised as date only.
    /// </summary>
    [JsonConverter(typeof(DateOnlyJsonConverter))]
    public DateTime BusinessDate { get; set; }
    public string? CardHolderName { get; set; }
    public string? CardNumber { get; set; }
    /// <summary>
    /// One of the <see cref="OrderPaymentCardType" /> values.
    /// </summary>
    public string? CardType { get; set; }
    public string? CheckNumber { get; set; }
    /// <summary>
    /// Encrypted, never the plain expiration date.
    /// </summary>
    public byte[]? ExpirationDate { get; set; }
    public int? HouseAccountId { get; set; }
    public int Id { get; set; }
    public bool IsDeleted { get; set; }
    /// <summary>
    /// One of the <see cref="OrderPaymentMerchantAccountType" /> values.
    /// </summary>
    public string? MerchantAccountType { get; set; }
    /// <summary>
    /// One of the <see cref="OrderPaymentSource" /> values.
    /// </summary>
    public string? Source { get; set; }
    public int TenderId { get; set; }
    public string? Type { get; set; }
    public bool? WasCardPresent { get; set; }
    public Dictionary<string, string> AdditionalData { get; set; } = new();
    public OrderPaymentDetail[] Details { get; set; } = Array.Empty<OrderPaymentDetail>();
}

public class OrderPaymentDetail
{
    public string? AcquirerReferenceData { get; set; }
    /// <summary>
    /// One of the <see cref="OrderPaymentDetailAdjustmentType" /> values.
    /// </summary>
    public string? AdjustmentType { get; set; }
    public decimal Amount { get; set; }
    public string? AuthorizationCode { get; set; }
    public string? CardToken { get; set; }
    public int EmployeeId { get; set; }
    public int Id { get; set; }
    public DateTimeOffset PaymentTime { get; set; }
    public string? ProcessData { get; set; }
    public int? ProcessTimeMilliseconds { get; set; }
    public string? RecordNumber { get; set; }
    public string? ReferenceNumber { get; set; }
    public int? TillNumber { get; set; }
    public decimal TipAmount { get; set; }
    public int? TipPaidOutTillNumber { get; set; }
}
