/*
 * Read-mostly view of a payment: amounts, tip, change, tender, type, source, details and flags,
 * with only Deleted and DepositId settable. Details are added with AddDetail and numbered through
 * GetNextDetailId, and Clone copies the payment with either the same or a new id.
 */
using System.Collections.Generic;
using Syrator;

namespace Pos.State.Ordering
{
    public interface IPayment
    {
        NameValuePairs AdditionalData { get; }
        decimal Amount { get; }
        System.DateTime BusinessDate { get; }
        decimal Change { get; }
        bool Deleted { get; set; }
        int? DepositId { get; set; }
        IEnumerable<PaymentDetail> Details { get; }
        int Id { get; }
        bool IsRefund { get; }
        PaymentSource Source { get; }
        int TenderId { get; }
        decimal TipAmount { get; }
        PaymentType Type { get; }
        bool WasDeposit { get; }
        void AddDetail(PaymentDetail detail);
        IPayment Clone();
        IPayment Clone(int id);
        void FinalizeChange();
        int GetFirstEmployeeId();
        int GetNextDetailId();
    }
}
