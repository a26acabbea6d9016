/*
 * Groups the library's payment responses into one result object.
 */
using Fenletec.PosLib.Common.Models;
using System.Collections.Generic;

namespace Pos.Loyalty.Fenletec2
{
    public class GetPaymentStatusResponse
    {
        public List<PaymentResponse> PaymentResponses { get; set; }
    }
}
