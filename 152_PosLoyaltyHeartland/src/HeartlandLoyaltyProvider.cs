/*
 * Carries out loyalty account operations (activate, credit, debit, deactivate, balance, replace
 * and void) by calling the base class's gift card methods with the merchant account type and
 * connection properties. Every call goes through InvokeServiceRequest, which turns a processor
 * communication failure into a LoyaltyException. Activation, deactivation and replacement also run
 * inside PerformWaitAction. Credits and debits first turn the account number into a card with
 * CreateGiftCard.
 */
using System;
using Syrator.Credit;
using Syrator.Payment.Heartland;
using Syrator.StoredValue.Heartland;
using Pos.Loyalty.Core;
using Pos.State;
using Pos.Utilities;

namespace Pos.Loyalty.Heartland
{
  public class HeartlandLoyaltyProvider : HeartlandLoyaltyProviderBase
  {
    private readonly bool _useFakePointValues;

    /// <summary>
    /// If the parameters object is null, each of the four base arguments is null.
    /// </summary>
    public HeartlandLoyaltyProvider(LoyaltyConstructorParameters loyaltyConstructorArguments)
      : base(loyaltyConstructorArguments?.LoggerFactory.CreateLogger(typeof(HeartlandLoyaltyProvider).Name), loyaltyConstructorArguments?.ClientInterface, loyaltyConstructorArguments?.OwnerWindow, loyaltyConstructorArguments?.IntegrationSettingsFactory)
    {
    }

    protected override void ActivateCard(IGiftCard card, Order order)
    {
      // Activation is sent with an amount of 0, so the card starts with no loaded value.
      PerformWaitAction(() => InvokeServiceRequest(() => base.ActivateGiftCard(MerchantAccountType, ConnectionProperties, card, 0m, true)));
    }

    protected override ExecuteGiftCardRewardResult CreditAccount(string accountNumber, decimal purchaseAmount)
    {
      return InvokeServiceRequest(() => base.ExecuteGiftCardReward(MerchantAccountType, ConnectionProperties, CreateGiftCard(accountNumber), purchaseAmount));
    }

    protected override void DeactivateCard(IGiftCard giftCard)
    {
      PerformWaitAction(() => InvokeServiceRequest(() => base.DeactivateGiftCard(MerchantAccountType, ConnectionProperties, giftCard)));
    }

    protected override ExecuteGiftCardSaleResult DebitAccount(string accountNumber, decimal pointValue)
    {
      IGiftCard card = CreateGiftCard(accountNumber);
      // Points are redeemed as a gift card sale whose amount is the point value.
      return InvokeServiceRequest(() => base.ExecuteGiftCardSale(MerchantAccountType, ConnectionProperties, card, pointValue, true));
    }

    protected override GetGiftCardBalanceResult GetGiftCardBalance(IGiftCard card)
    {
      // When the flag is set, the reported point balance is scaled up. For example, a balance of
      // 12 becomes 1200.
      int multiplierToActualPointValue = 100;
      GetGiftCardBalanceResult balance = InvokeServiceRequest(() => base.GetGiftCardBalance(MerchantAccountType, ConnectionProperties, card));
      if (_useFakePointValues)
      {
        balance.PointBalance *= multiplierToActualPointValue;
      }
      return balance;
    }

    /// <summary>
    /// Wraps the action in a function that returns a dummy 0, so both overloads share one catch
    /// path.
    /// </summary>
    private void InvokeServiceRequest(Action action)
    {
      InvokeServiceRequest(() =>
      {
        action.Invoke();
        return 0;
      });
    }

    private T InvokeServiceRequest<T>(Func<T> func)
    {
      try
      {
        return func.Invoke();
      }
      catch (CardProcessorCommunicationException ex)
      {
        // Only communication failures are converted, and any other exception propagates unchanged.
        // The message puts the resource text before the processor's own message, and the original
        // exception is kept as the inner exception.
        throw new LoyaltyException(Properties.Resources.HeartlandUnavailable + Environment.NewLine + ex.Message, ex);
      }
    }

    protected override void ReplaceCard(IGiftCard oldCard, IGiftCard newCard)
    {
      PerformWaitAction(() => InvokeServiceRequest(() => base.ReplaceGiftCard(MerchantAccountType, ConnectionProperties, oldCard, newCard)));
    }

    protected override void VoidTransaction(int gatewayTransactionId)
    {
      // Unlike activation, deactivation and replacement, the void runs without PerformWaitAction.
      InvokeServiceRequest(() => base.ExecuteGiftCardVoid(MerchantAccountType, ConnectionProperties, gatewayTransactionId));
    }
  }
}
