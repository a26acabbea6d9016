/*
 * Declares building a Transaction from an order, either with a given Discount array or with no
 * discounts. By default items are included and closeOrder is false, unless the caller passes other
 * flag values.
 */
using Pos.Loyalty.SessionM.Client;
using Pos.State;

namespace Pos.Loyalty.SessionM.Handlers.TransactionBuilder
{
  using Discount = Pos.Loyalty.SessionM.Client.Discount;

  public interface ITransactionBuilderHandler
  {
    Transaction BuildTransaction(Order order, string transactionId, int currentEmployeeId, Discount[] discounts, bool includeItems = true, bool closeOrder = false);
    Transaction BuildTransactionWithoutDiscounts(Order order, string transactionId, int currentEmployeeId, bool includeItems = true, bool closeOrder = false);
  }
}
