/*
 * Drives the newer client through a stub loyalty service for location L1 in two tests. The first
 * creates a payment and polls it until the customer approves it. The second covers a user lookup,
 * a discount basket and a batch redemption. Before each client is built, Client points the client
 * library's on-disk data at a new temporary folder through an environment variable, and gives the
 * stub's URL as both the POS and the ISL address. The collection attribute runs these tests one at
 * a time with the other tests that share the library's static base URL.
 */
using System;
using System.IO;
using System.Linq;
using Fenletec.PosLib.Common.Enums;
using Fenletec.PosLib.Common.Models;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec2;
using Pos.Loyalty.Fenletec2.Client;
using Pos.Loyalty.Fenletec2.Exceptions;
using Stubs.Fenletec;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Fenletec2 plug-in's client (156), as its provider builds it, against the loopback service.</summary>
    [Collection("Fenletec client library")] // its base URL is static, shared by every client
    public class Fenletec2ClientTests : IDisposable
    {
        private readonly FenletecLoyaltyService _service = new FenletecLoyaltyService("L1");

        public void Dispose() => _service.Dispose();

        private Fenletec2Client Client()
        {
            // The client library keeps its pending-request data under this folder.
            Environment.SetEnvironmentVariable("FENLETEC_SDK_PATH", Path.Combine(Path.GetTempPath(), "fenletec2-" + Guid.NewGuid().ToString("N")));
            var settings = new Fenletec2Settings { LocationKey = "L1", BusinessKey = "B1", POSUrl = _service.BaseUrl.TrimEnd('/'), ISLUrl = _service.BaseUrl.TrimEnd('/') };
            return new Fenletec2Client(settings, new LoggerBase(NullLogger.Instance, "Fenletec2"));
        }

        /// <summary>The external payment plug-in's (136) status poll, with the customer approving the payment while the terminal waits.</summary>
        private class ApprovedWhileWaiting : Pos.ExternalPayments.Fenletec2.PaymentStatusRetryHelper
        {
            private readonly Action _approve;

            public ApprovedWhileWaiting(IFenletec2Client client, Action approve) : base(client, NullLoggerFactory.Instance) => _approve = approve;

            /// <summary>
            /// Overriding Wait means that whenever the helper would pause between status polls, it
            /// approves the payment at the stub instead of sleeping, so a later poll finds the
            /// payment approved without any real delay.
            /// </summary>
            protected override void Wait(int durationMS) => _approve();
        }

        [Fact]
        public void PaysAndPollsUntilTheCustomerApproves()
        {
            var client = Client();
            // The new payment starts in the processing state, and the stub keeps the double 9.5 as
            // the decimal amount checked below.
            var payment = client.CreatePayment(new PaymentCreateRequest { ReceiptAmount = 9.5, TransactionNo = "42", PaymentType = "PaypalCI" }).Data;
            Assert.Equal("processing", payment.Status);
            Assert.Equal(9.5m, _service.PaymentAmount(payment.PaymentReferenceId));

            var status = new ApprovedWhileWaiting(client, () => _service.Approve(payment.PaymentReferenceId))
                .GetPaymentStatus(payment.PaymentReferenceId, new LocalRequestInfo("42"), "success", "unable_to_process");
            Assert.Equal("success", status.Status);
            // The stub builds the transaction id as t- plus the payment reference, which ties the
            // returned status to this payment.
            Assert.Equal("t-" + payment.PaymentReferenceId, status.PaymentTransactionId);
        }

        [Fact]
        public void LooksUpAUserAndRedeemsAReward()
        {
            _service.AddUser(7, "5551234567", "Ann");
            _service.AddReward(7, "d1", "Free coffee", 3.5m);
            var client = Client();

            Assert.Equal("Ann", client.UserLookup(new UserLookupRequest { Phone = "5551234567" }).Data.FirstName);
            var user = client.UserFind(new UserFindRequest { LookupField = LookupField.phone, LookupValue = "5551234567", ExternalUid = "42" }).Data;
            Assert.Equal("7", user.UserId);

            client.AddDiscountsToBasket(new AddItemsToDiscountBasketRequest
            {
                UserId = user.UserId, ExternalUid = "42",
                DiscountBasketItemsAttributes = new[] { new DiscountItemAttribute { DiscountId = "d1", DiscountType = "reward", DicountValue = 3.5 } }
            });
            var items = new[] { new DiscountBasketMenuItem { Name = "Latte", Quantity = 1, Amount = 4.25, ItemType = "M", ItemId = "11", SerialNumber = "1.00" } };
            var lookup = client.DiscountLookup(new DiscountLookupRequest { UserId = user.UserId, ExternalUid = "42", Items = items }).Data;
            var selected = Assert.Single(lookup.SelectedDiscounts);
            // The basket item was sent with serial number 1.00 and comes back in the qualified
            // items as 1.0.
            Assert.Equal("1.0", selected.QualifiedItems.Single().SerialNumber);

            var redemption = new ProcessBatchRedemptionsRequest { UserId = user.UserId, TransactionNo = "42", ExternalUid = "42", Items = items.ToList() };
            // The same request is first sent with QueryOnly at its default as a check that must
            // list no failures, and is then sent with QueryOnly false to redeem for real.
            Assert.Empty(client.BatchRedemptionDiscountsPossible(redemption).Data.Failures);
            redemption.QueryOnly = false;
            // The redemption reference starts with r- and the user id 7; after the redemption the
            // stub holds no rewards for that user.
            Assert.StartsWith("r-7", client.ProcessBatchRedemptions(redemption).Data.RedemptionRef);
            Assert.Empty(_service.RewardsOf(7));

            // A phone the service does not know is a user not found.
            Assert.Throws<UserNotFoundException>(() => client.UserLookup(new UserLookupRequest { Phone = "5550000000" }));
        }
    }
}
