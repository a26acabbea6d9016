using Microsoft.Extensions.Logging.Abstractions;
using Pos.Loyalty.Core;
using Pos.Loyalty.Fenletec;
using Pos.Loyalty.Fenletec.Client;
using Stubs.Fenletec;
using Xunit;

namespace Enterprise.Tests.Loyalty
{
    /// <summary>The Fenletec plug-in's client (155), as its factory builds it, against the loopback service.</summary>
    public class FenletecClientTests : System.IDisposable
    {
        private readonly FenletecLoyaltyService _service = new FenletecLoyaltyService("L1");

        public void Dispose() => _service.Dispose();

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
            Assert.Equal("completed", payment.Status);
            Assert.Equal(9.5m, _service.PaymentAmount(payment.PaymentReferenceId));

            // A check-in the service refuses (a 4xx answer) gives no answer rather than an error.
            ((IUserIdentification)checkIn).PhoneNumber = "5550000000";
            Assert.Null(client.CreateCheckIn(checkIn, info));
        }
    }
}
