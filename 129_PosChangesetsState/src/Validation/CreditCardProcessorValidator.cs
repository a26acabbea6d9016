/*
 * Rejects changesets that touch the credit card processor options while the post-apply state still
 * holds live credit card payments. ShouldValidate always returns true, so the decision rests on
 * ConfirmChangesetContainsProcessorChanges, which walks the Options, Payment, CreditCard and
 * ProcessorOptions targets in turn.
 */
using System.Linq;
using Pos.Settings.Changes;

namespace Pos.Changesets.State.Validation
{
  public class CreditCardProcessorValidator : IChangesetApplyStateValidator
  {
    public bool ShouldValidate(Changeset changeset)
    {
      return true;
    }

    public ChangesetApplyStateValidatorResult Validate(ChangesetApplyStateValidatorArgs args)
    {
      var result = new ChangesetApplyStateValidatorResult();
      var changeset = args.Changeset;
      if (ConfirmChangesetContainsProcessorChanges(changeset))
      {
        // A payment is active when it is not deleted and its card type is non-zero; one such
        // payment in any order triggers the error.
        var hasActiveCreditCardPayments = args.StateAfterApply.Orders.Any(x =>
          x.Value.Payments.OfType<Pos.State.Ordering.CreditCardPayment>().Any(i => !i.Deleted && (int)i.CardType != 0));
        if (hasActiveCreditCardPayments)
        {
          var errorMessage = "Unable to update credit card processor. Location has active credit card payments for current business date.";
          result.ValidationErrors.Add(errorMessage);
        }
      }
      return result;
    }

    public bool ConfirmChangesetContainsProcessorChanges(Changeset changeset)
    {
      // At each level only the first child edit item is searched. A missing level gives null
      // through the ?. chain, and the name check that follows returns false.
      var optionsItem = (TargetItem)changeset.Items.FirstOrDefault(item => ((TargetItem)item).Name == "Options");
      var paymentItem = (TargetItem)((EditItem)optionsItem?.Children?.FirstOrDefault())?.Children?.FirstOrDefault(item => ((TargetItem)item).Name == "Payment");

      if (paymentItem?.Name != "Payment")
      {
        return false;
      }

      var creditCardItem = (TargetItem)((EditItem)paymentItem.Children?.FirstOrDefault())?.Children?.FirstOrDefault(item => ((TargetItem)item).Name == "CreditCard");
      if (creditCardItem?.Name != "CreditCard")
      {
        return false;
      }

      var processorOptionsItem = (TargetItem)((EditItem)creditCardItem.Children?.FirstOrDefault())?.Children?.FirstOrDefault(item => ((TargetItem)item).Name == "ProcessorOptions");
      if (processorOptionsItem?.Name != "ProcessorOptions")
      {
        return false;
      }

      // Processor changes count only if ProcessorOptions has at least one child.
      if (processorOptionsItem.Children?.FirstOrDefault() != null)
      {
        return true;
      }

      return false;
    }
  }
}
