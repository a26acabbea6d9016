/*
 * Version-1 promotion and surcharge records. Their employee, approver and customer references are
 * nullable, so an absent one is null. Each surcharge carries its own tax array, which starts
 * empty.
 */
namespace Par.DalneTo.Models.Version1;

public class OrderPromotion
{
    public decimal Amount { get; set; }
    public int? ApproverEmployeeId { get; set; }
    public string? Code { get; set; }
    public Guid? CustomerId { get; set; }
    public int? EmployeeId { get; set; }
    public int Id { get; set; }
    public string? Name { get; set; }
    public int PromotionId { get; set; }
}

public class OrderSurcharge
{
    public decimal Amount { get; set; }
    public int? ApproverEmployeeId { get; set; }
    public int? EmployeeId { get; set; }
    public int Id { get; set; }
    /// <summary>
    /// Stored as given; only surcharges carry this flag in this model.
    /// </summary>
    public bool IsSystemApplied { get; set; }
    public string? Name { get; set; }
    public int SurchargeId { get; set; }
    public OrderSurchargeTax[] Taxes { get; set; } = Array.Empty<OrderSurchargeTax>();
}

public class OrderSurchargeTax
{
    public decimal Amount { get; set; }
    public int Id { get; set; }
    public int TaxId { get; set; }
}
