/*
 * Abstract base for converters that turn a request model order into a response model, with each
 * subclass doing the work in Execute. The constructor stores the source order, location settings
 * and customer, which subclasses read through protected properties, with tender types taken from
 * the settings' Tenders. It also starts an empty PromotionOrderItemIds map per instance for
 * subclasses to fill. Two helpers serve subclasses: one strips a trailing order number from an
 * order name, and one maps a historical discount source back to the ordering discount source.
 */
using Pos.Settings;
using System;
using System.Collections.Generic;

namespace Pos.State.Historical
{
    public abstract class OrderConverter<RequestModel, ResponseModel>
    {
        private readonly RequestModel _order;
        private readonly ILocationSettings _settings;
        private readonly Customer _customer;

        protected Dictionary<int, IdList> PromotionOrderItemIds;

        private const string ORDER_NAME_ORDER_NUMBER_DELIMITER = ":"; //This is used as the delimiter between order name and order number

        protected const string ADJUSTMENT_TYPE_CHANGE = "Change";
        protected const string MERCHANT_TYPE_STANDARD = "Standard";
        protected const string PAYMENT_TYPE_NOT_FOUND_MESSAGE = "Payment type not found";
        
        public abstract ResponseModel Execute();

        protected RequestModel SourceOrder => _order;
        protected Tenders TenderTypes => _settings.Tenders;
        protected ILocationSettings LocationSettings => _settings;
        protected Customer Customer => _customer;

        protected OrderConverter(RequestModel order, ILocationSettings locationSettings, Customer customer)
        {
            _order = order;
            _settings = locationSettings;
            _customer = customer;

            PromotionOrderItemIds = new Dictionary<int, IdList>();
        }

        protected String ProcessOrderName(string orderName)
        {
            // Only the last ':' counts, so "Bar:Table 4:17" becomes "Bar:Table 4" and "Patio",
            // with no delimiter, comes back unchanged. A null name yields -1 and is returned as
            // null, and ":17" gives an empty string.
            int startIndexOfOrderNumber = orderName?.LastIndexOf(ORDER_NAME_ORDER_NUMBER_DELIMITER) ?? -1;
            return startIndexOfOrderNumber >= 0 ? orderName.Substring(0, startIndexOfOrderNumber) : orderName;
        }

        /// <summary>
        /// This is the reverse of StateToHistoricalConverter.GetDiscountSource, but an unlisted
        /// value throws a plain Exception with a message rather than NotSupportedException.
        /// </summary>
        protected State.Ordering.DiscountSource ProcessDiscountType(global::Pos.Historical.DiscountSource sourceDiscountType)
        {
            State.Ordering.DiscountSource discountType;

            switch (sourceDiscountType)
            {
                case global::Pos.Historical.DiscountSource.CompCard:
                    discountType = State.Ordering.DiscountSource.CompCard;
                    break;

                case global::Pos.Historical.DiscountSource.LoyaltyAward:
                    discountType = State.Ordering.DiscountSource.LoyaltyAward;
                    break;

                case global::Pos.Historical.DiscountSource.LoyaltyCard:
                    discountType = State.Ordering.DiscountSource.LoyaltyCard;
                    break;

                case global::Pos.Historical.DiscountSource.Other:
                    discountType = State.Ordering.DiscountSource.Other;
                    break;

                default:
                    throw new Exception("Discount Type not found");
            }

            return discountType;
        }

    }
}
