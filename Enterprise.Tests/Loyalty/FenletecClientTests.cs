using System.Collections.Generic;
using Castle.DynamicProxy;
using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec;
using Pos.Loyalty.Fenletec.Client;
using Pos.State.Ordering;
using Stubs.Fenletec;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Fenletec plug-in's client (155), as its factory builds it, against the loopback service.</summary>
    public class FenletecClientTests : System.IDisposable
    {
        private readonly FenletecLoyaltyService _service = new FenletecLoyaltyService("L1");

        public void Dispose() => _service.Dispose();

        /// <summary>The status poll, with the customer approving the payment while the terminal waits between polls.</summary>
        private class ApprovedWhileWaiting : Pos.ExternalPayments.Fenletec.PaymentStatusRetryHelper
        {
            private readonly System.Action _approve;

            public ApprovedWhileWaiting(IFenletecClient client, System.Action approve) : base(client, NullLoggerFactory.Instance) => _approve = approve;

            protected override void Wait(int durationMS) => _approve();
        }

        [Fact]
        public void LooksUpAUserChecksInAndPays()
        {
            _service.AddUser(7, "5551234567", "Ann");
            var client = FenletecClientFactory.CreateInteractiveFenletecClient(_service.BaseUrl + "api/pos", _service.BaseUrl + "isl", "L1",
                NullLogger<FenletecClient>.Instance, 5);
            var info = new LocalRequestInfo("42");

            var user = client.LookupUser("5551234567", UserLookupMode.PhoneNumber, info);
            Assert.Equal(7, user.Id);
            Assert.Equal("Ann", user.FirstName);

            var checkIn = new CreateCheckInRequest { ReceiptAmount = 12.75m, TransactionNumber = "T42" };
            ((ILocationKey)checkIn).LocationKey = "L1";
            ((IUserIdentification)checkIn).PhoneNumber = "5551234567";
            Assert.Equal(12, client.CreateCheckIn(checkIn, info).PointsAdded);
            Assert.Equal(12m, _service.PointsOf("5551234567"));

            var payment = client.PostPayment(new PostPaymentRequest { Amount = 9.5m, TransactionNumber = "T42" }, info);
            Assert.Equal("processing", payment.Status);
            Assert.Equal(9.5m, _service.PaymentAmount(payment.PaymentReferenceId));
            // The external payment plug-in (135) polls the status until the customer has approved the payment.
            var status = new ApprovedWhileWaiting(client, () => _service.Approve(payment.PaymentReferenceId))
                .GetPaymentStatus(payment.PaymentReferenceId, info, "success", "unable_to_process");
            Assert.Equal("success", status.Status);
            Assert.Equal("t-" + payment.PaymentReferenceId, status.PaymentTransactionId);

            // A check-in the service refuses (a 4xx answer) gives no answer rather than an error.
            ((IUserIdentification)checkIn).PhoneNumber = "5550000000";
            Assert.Null(client.CreateCheckIn(checkIn, info));
        }

        /// <summary>Answers a fake's calls with the given function, or the return type's default.</summary>
        private class Answer : IInterceptor
        {
            private readonly System.Func<IInvocation, object> _answer;
            public Answer(System.Func<IInvocation, object> answer) { _answer = answer; }
            public void Intercept(IInvocation invocation)
            {
                var type = invocation.Method.ReturnType;
                invocation.ReturnValue = _answer(invocation) ?? (type.IsValueType && type != typeof(void) ? System.Activator.CreateInstance(type) : null);
            }
        }

        /// <summary>The Fenletec side of the external payment plug-in's (135) scan: the guest is looked up and
        /// assigned to the order, then the payment it posts charges the balance and the tip.</summary>
        [Fact]
        public void TheExternalPaymentsLookupAssignsTheGuestAndItsPaymentChargesBalanceAndTip()
        {
            _service.AddUser(7, "5551234567", "Ann");
            var assigned = new List<string>();
            var clientInterface = new ProxyGenerator().CreateInterfaceProxyWithoutTarget<Pos.Windows.IClientInterface>(new Answer(i =>
            {
                if (i.Method.Name == "AssignCustomer") assigned.Add((string)i.Arguments[1]);
                return null;
            }));
            var provider = new FenletecLoyaltyProvider(clientInterface, FenletecClientFactory.CreateInteractiveFenletecClient(
                _service.BaseUrl + "api/pos", _service.BaseUrl + "isl", "L1", NullLogger<FenletecClient>.Instance, 5));
            var order = new Pos.State.Order { Id = 42 };
            order.Entries.Add(new OrderItem { Id = 1, ItemId = 9, Quantity = 1, Price = 10.50m, Description = "Burger" });
            order.UpdateTotals(1m, null);
            order.UpdateBalance(null);

            Assert.True(provider.LookupCustomer(order, LoyaltyAccountInfo.FromPhoneNumber("5551234567")));
            Assert.Equal(new[] { "p:5551234567" }, assigned);

            var request = provider.CreatePostPaymentRequest(order, "PaypalCI", "CIabcdefgh12", 1.50m);
            var payment = provider.FenletecClient.PostPayment(request, new LocalRequestInfo("42"));
            Assert.Equal(12.00m, _service.PaymentAmount(payment.PaymentReferenceId));
        }
    }
}
