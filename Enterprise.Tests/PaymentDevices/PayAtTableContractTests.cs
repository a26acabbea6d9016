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
            found.MatchingOrders["12"] = new PosStateOrder { OwnerDisplayName = "Alexandra Long", LongOrderId = 4711, Total = 12.5m };

            var details = new CheckDetailModel(found);

            Assert.Equal("00000", details.ResponseCode);
            Assert.Equal("TRANSACTION APPROVED", details.ResponseText);
            Assert.Equal(1, details.CheckCount);
            Assert.Equal("4711", details.Checks[0].CheckNumber);
            Assert.Equal("12", details.Checks[0].TableNumber);
            Assert.Equal("Alexandra ", details.Checks[0].ServerNumber);

            var failed = new CheckDetailModel(new GetCheckDetailResult(PaymentDeviceListenerResultCode.Failed, "no such table"));

            Assert.Equal("30008", failed.ResponseCode);
            Assert.Equal("no such table", failed.ResponseText);
            Assert.Empty(failed.Checks);
        }
    }
}
