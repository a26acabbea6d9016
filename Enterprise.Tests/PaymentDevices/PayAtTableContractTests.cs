/*
 * Checks the pay-at-table response models. It covers how a check-detail lookup result becomes a
 * response code, text and checks, and that check and product amounts keep a dot under a German
 * culture.
 */
using Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model;
using Xunit;

namespace Enterprise.Tests.PaymentDevices
{
    public class PayAtTableContractTests
    {
        [Fact]
        public void CheckDetailsAnswerTheMatchingOrdersOrTheLookupError()
        {
            var found = new GetCheckDetailResult(PaymentDeviceListenerResultCode.Success);
            // The dictionary key becomes the table number and LongOrderId becomes the check
            // number. The server field expected below is the display name up to and including its
            // first space.
            found.MatchingOrders["12"] = new PosStateOrder { OwnerDisplayName = "Alexandra Long", LongOrderId = 4711, Total = 12.5m };

            var details = new CheckDetailModel(found);

            Assert.Equal("00000", details.ResponseCode);
            Assert.Equal("TRANSACTION APPROVED", details.ResponseText);
            Assert.Equal(1, details.CheckCount);
            Assert.Equal("4711", details.Checks[0].CheckNumber);
            Assert.Equal("12", details.Checks[0].TableNumber);
            Assert.Equal("Alexandra ", details.Checks[0].ServerNumber);

            // A failed lookup gives its message as the response text, a fixed error code and no
            // checks.
            var failed = new CheckDetailModel(new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed, "no such table"));

            Assert.Equal("30008", failed.ResponseCode);
            Assert.Equal("no such table", failed.ResponseText);
            Assert.Empty(failed.Checks);
        }

        [Fact]
        public void CheckAmountsAreSentWithADotOnACommaCultureHost()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE would write 12.5 as 12,50, yet the models must still give 12.50; the thread's
            // previous culture is restored in finally.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var order = new PosStateOrder { OwnerDisplayName = "Sam", LongOrderId = 4712, Total = 12.5m };
                order.OrderItems.Add(new PosStateOrderItem { Description = "Fries", PriceWithModifiers = 3.5m });

                var check = new CheckModel(order, "7");

                Assert.Equal("12.50", check.CheckAmount);
                Assert.Equal("3.50", check.Products[0].ProductPrice);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
