/*
 * Drives the loyalty client against a stub gateway for store R1 through three steps: a balance
 * inquiry, a transaction completion that redeems and earns points, and a void. After each step the
 * test checks the member's points at the stub. The client is given the stub's endpoint, with zeros
 * for the two numeric arguments and null for the last. The void finds the completed transaction
 * through additional data on the order, stored under keys with the FENVIVIA_ prefix, so those
 * values have to be set on the order before the void request is built.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Core;
using Pos.Loyalty.FENVIVIA.Client;
using Pos.Loyalty.FENVIVIA.Constants;
using Pos.Loyalty.FENVIVIA.Entity;
using Pos.Loyalty.FENVIVIA.Request;
using Pos.State;
using Stubs.Fenvivia;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The FENVIVIA plug-in's client, built as its provider builds it, against the loopback gateway.</summary>
    public class FenviviaExternalClientTests : IDisposable
    {
        private readonly FenviviaLoyaltyService _service = new FenviviaLoyaltyService("R1", 1);

        public void Dispose() => _service.Dispose();

        [Fact]
        public void BalanceInquiryRedemptionAndVoid()
        {
            _service.AddMember("7770001", "Ann", "Lee", 1250, new[] { FenviviaConstants.LoyaltyStatusGold }, (FenviviaConstants.BalanceInquiryShowerMemberId1, 2));
            _service.AddPromotion("101", "786980", "Free refill", 2, 150);
            var client = new FenviviaExternalClient(new LoggerBase(NullLogger.Instance, "FENVIVIA"), _service.EndpointUrl, 0, 0, null);
            var items = new List<FenviviaOrderItem> { new FenviviaOrderItem(101, 20.00) };

            var (balance, status) = client.GetBalanceInquiry(new FenviviaBalanceInquiryRequest("9", "R1", "12", 3, 5, "1001", "7770001", items, DateTime.Now, 20.00m));
            Assert.Equal(FenviviaResponseStatus.Success, status);
            Assert.Equal("Ann", balance.FirstName);
            Assert.Equal(1250, balance.Points);
            Assert.Equal(2, balance.ShowerCredits);
            Assert.Equal(FenviviaConstants.LoyaltyStatusNameGold, balance.LoyaltyStatus);
            // The promotion was seeded with 150 and is read back as an amount of 1.50, one
            // hundredth of the seeded value.
            Assert.Equal(1.50m, Assert.Single(balance.Promotions).Amount);

            var tenders = new List<CoreTender> { new CoreTender { TenderId = 1, Amount = 1500 } };
            // The request redeems 5.00 on a 20.00 order paid with one tender of 1500, and the stub
            // reports 500 points redeemed and 15 points earned.
            var (closed, closeStatus) = client.TransactionCompleteRequest(new FenviviaTransactionCompleteRequest("9", "R1", "12", 3, 5, "1001", "7770001", items, 5.00m, DateTime.Now, tenders, 20.00m));
            Assert.Equal(FenviviaResponseStatus.Success, closeStatus);
            Assert.Equal(500, closed.PointsRedeemed);
            Assert.Equal(15, closed.PointsEarned);
            // 1250 - 500 + 15 leaves 765 points at the stub.
            Assert.Equal(1250 - 500 + 15, _service.PointsOf("7770001"));

            // The void names the completed transaction by what the provider saved on the order.
            var order = new Order();
            order.SetAdditionalDataValue("FENVIVIA_" + FenviviaField.OriginalStoreId, "12");
            order.SetAdditionalDataValue("FENVIVIA_" + FenviviaField.OriginalPosId, "3");
            var voiding = new FenviviaVoidTransactionRequest(order, "R1", "12", 3, 5, "1001", DateTime.Now);
            Assert.Equal(FenviviaResponseStatus.Success, client.VoidTransaction(voiding));
            // The void brings the balance back to 1250, undoing both the redemption and the points
            // earned.
            Assert.Equal(1250, _service.PointsOf("7770001"));
            // A second void of the same transaction finds nothing to undo and reports Unknown.
            Assert.Equal(FenviviaResponseStatus.Unknown, client.VoidTransaction(voiding));

            // The card number 0000 is not a member at the stub, so the inquiry's status is
            // InvalidCard.
            Assert.Equal(FenviviaResponseStatus.InvalidCard, client.GetBalanceInquiry(new FenviviaBalanceInquiryRequest("9", "R1", "12", 3, 5, "1002", "0000", items, DateTime.Now, 20.00m)).status);
        }
    }
}
