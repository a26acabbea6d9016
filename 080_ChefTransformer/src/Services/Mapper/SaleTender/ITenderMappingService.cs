/*
 * Declares the contract for mapping order payments to sale-tender log fields.
 * ConvertOrderPaymentToFlattenedOrderPayment turns one OrderPayment into a list of
 * FlattenedOrderPayment entries. The other members each take a single FlattenedOrderPayment, with
 * an int-keyed Tender lookup, the destination name or the TLogSaleTender being built.
 */
using System.Collections.Generic;
using Chef.Common.Mapping;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.Tender;

namespace Chef.Transformer.Services.Mapper.SaleTender
{
    public interface ITenderMappingService
    {
        string UpdateTenderName(FlattenedOrderPayment orderPayment, Dictionary<int, Tender> tenders, string destinationName, TLogSaleTender saleTender);
        int UpdateMode(Order order, FlattenedOrderPayment orderPayment, TLogSaleTender saleTender);
        string GetThirdPartyId(FlattenedOrderPayment orderPayment, Dictionary<int, Tender> tenders,
            string destinationName);
        List<FlattenedOrderPayment> ConvertOrderPaymentToFlattenedOrderPayment(OrderPayment orderPayment);
    }
}
