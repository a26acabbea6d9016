/*
 * Check detail result holding matched orders by string key. The constructor starts the dictionary
 * empty and passes no print data, so PrintData is null.
 */
using System.Collections.Generic;

namespace Syrator.TableService.Dto.EXTERNALSOURCEDONTUSE
{
    public class GetCheckDetailResult : BaseResult
    {
        public Dictionary<string, PosStateOrder> MatchingOrders { get; set; }

        public GetCheckDetailResult(PaymentDeviceListenerResultCode resultCode, string errorMessage = null)
            : base(resultCode, errorMessage)
        {
            MatchingOrders = new Dictionary<string, PosStateOrder>();
        }
    }
}
