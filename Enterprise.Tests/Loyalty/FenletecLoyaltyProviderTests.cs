using System.Linq;
using System.Threading;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Fenletec;
using Pos.Loyalty.Fenletec.Client;
using Pos.State;
using Pos.State.Ordering;
using Stubs.Fenletec;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Fenletec loyalty provider's (155) order jobs against the loopback service, with the
    /// client interface keeping the order's customer, additional data and discounts as the POS does.</summary>
    public class FenletecLoyaltyProviderTests : System.IDisposable
    {
        private readonly FenletecLoyaltyService _service = new FenletecLoyaltyService("L1");
        private readonly Order _order = new Order { Id = 42 };
        private readonly FenletecLoyaltyProvider _provider;

        public FenletecLoyaltyProviderTests()
        {
            _order.Entries.Add(new OrderItem { Id = 1, ItemId = 9, Quantity = 1, Price = 10.50m, Description = "Burger" });
            _order.UpdateTotals(1m, null);
            var clientInterface = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new OrderKeeper(_order));
            var client = FenletecClientFactory.CreateInteractiveFenletecClient(_service.BaseUrl + "api/pos", _service.BaseUrl + "isl", "L1",
                NullLogger<FenletecClient>.Instance, 30);
            _provider = new FenletecLoyaltyProvider(clientInterface, client, new FenletecSettings { LocationKey = "L1", DiscountId = 3 });
        }

        public void Dispose() => _service.Dispose();

        private class OrderKeeper : IInterceptor
        {
            private readonly Order _order;
            public OrderKeeper(Order order) { _order = order; }
            public void Intercept(IInvocation i)
            {
                var a = i.Arguments;
                switch (i.Method.Name)
                {
                    case "SetOrderAdditionalData": _order.SetAdditionalDataValue((string)a[1], (string)a[2]); break;
                    case "ClearOrderAdditionalData": _order.ClearAdditionalDataValue((string)a[1]); break;
                    case "AssignCustomer": _order.CustomerAccountNumber = (string)a[1]; break;
                    case "ApplyDiscount":
                        _order.Discounts.Add(new OrderDiscount { Id = _order.Discounts.Count + 1, DiscountId = (int)a[1], Amount = (decimal)a[2], Name = (string)a[5], Source = (DiscountSource)a[10], ExternalLoyaltyAccount = (string)a[11] });
                        i.ReturnValue = _order.Discounts.Count;
                        break;
                }
            }
        }

        private static void WaitFor(System.Func<bool> done)
        {
            // The queue sends on the thread pool, which a busy test run may be slow to give it.
            for (var i = 0; i < 600 && !done(); i++) Thread.Sleep(50);
            Assert.True(done());
        }

        /// <summary>An unknown guest is reported as such; closing a guest's order checks the guest in, sends the receipt and
        /// completes the guest's payment (all queued); reopening it voids the receipt, and closing it again sends the receipt
        /// again but no second check-in.</summary>
        [Fact]
        public void ClosingChecksTheGuestInOnceCompletesThePaymentAndReopeningVoidsTheReceipt()
        {
            _service.AddUser(7, "5551234567", "Ann");
            Assert.Equal(Pos.Loyalty.Fenletec.Properties.Resources.LoyaltyAccountNotFound, Assert.Throws<Pos.Loyalty.Core.LoyaltyException>(
                () => _provider.LookupCustomer(_order, Pos.Loyalty.Core.LoyaltyAccountInfo.FromPhoneNumber("5550000000"))).Message);
            Assert.True(_provider.LookupCustomer(_order, Pos.Loyalty.Core.LoyaltyAccountInfo.FromPhoneNumber("5551234567")));
            Assert.Equal("Ann", _provider.GetOrderLabel(_order));
            // The guest pays through the external payment provider (135), which keeps the payment's reference on it.
            var payment = _provider.FenletecClient.PostPayment(_provider.CreatePostPaymentRequest(_order, "PaypalBA", "q1", 0m), new Pos.Loyalty.Core.LocalRequestInfo("42"));
            _order.Payments.Add(new ExternalPayment(1, 5, 1, 10.50m, 0m, System.DateTime.Today, System.DateTime.Now, 1, new Syrator.NameValuePairs
            {
                new Syrator.NameValuePair("Fenletec_PaymentReferenceId", payment.PaymentReferenceId), new Syrator.NameValuePair("Fenletec_UserAsQRCode", "q1")
            }));

            _provider.CloseOrder(_order);
            WaitFor(() => _service.PointsOf("5551234567") == 10m && _service.Receipts.Count == 1 && _service.PaymentStatus(payment.PaymentReferenceId) == "completed");
            var receipt = _service.Receipts[0];
            Assert.Equal("42", (string)receipt["transaction_no"]);
            Assert.Equal(_order.GetAdditionalDataValue("Fenletec_FenletecKey"), (string)receipt["fenletec_key"]);
            Assert.Null(receipt["status"]);

            _provider.ReopenOrder(_order);
            WaitFor(() => _service.Receipts.Count == 2);
            Assert.Equal("void", (string)_service.Receipts[1]["status"]);

            _provider.CloseOrder(_order);
            WaitFor(() => _service.Receipts.Count == 3);
            Assert.Equal(10m, _service.PointsOf("5551234567"));
        }

        /// <summary>A scanned redemption code is validated onto the order as the Fenletec discount, redeemed when the
        /// order closes, printed on the receipt with the order's barcode, and voided when its discount is removed.</summary>
        [Fact]
        public void AScannedRedemptionCodeIsAppliedRedeemedAtClosePrintedAndVoided()
        {
            _service.AddRedemptionCode("REDEEM5", 5m);

            Assert.True(_provider.ProcessLoyaltyAccountData(_order, "REDEEM5", false));
            var discount = Assert.Single(_order.Discounts);
            Assert.Equal(5m, discount.Amount);
            Assert.Equal(3, discount.DiscountId);
            Assert.Equal("REDEEM5", discount.ExternalLoyaltyAccount);
            Assert.Null(_service.RedemptionOf("REDEEM5"));

            _provider.CloseOrder(_order);
            Assert.NotNull(_service.RedemptionOf("REDEEM5"));

            var summary = _provider.GetReceiptSummary(_order);
            Assert.Contains(summary.Items.OfType<Pos.PrintJob.PrintText>(), x => x.Text?.Contains("REDEEM5") == true);
            var barcode = summary.Items.OfType<Pos.PrintJob.BarCode>().Single().Data;
            Assert.Equal(_order.GetAdditionalDataValue("Fenletec_Barcode"), barcode);
            Assert.StartsWith(_order.GetAdditionalDataValue("Fenletec_FenletecKey"), barcode);

            _provider.VoidRewards(_order, new[] { discount.Id });
            Assert.Null(_service.RedemptionOf("REDEEM5"));
        }
    }
}
