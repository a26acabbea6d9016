/*
 * Records an OrdersCombined event, in which one order's content is merged into another. It carries
 * the receiving order's ID and number, a second order ID, and the entries, payments, discounts,
 * promotions, surcharges, donations and marketing campaign IDs involved. The event is either built
 * empty for deserialization or filled in one step through the second constructor. It is then
 * written and read in two forms: a positional binary stream and named XML elements. Each form
 * hands off to the base class first and then handles this class's ten fields. Each Read must
 * consume exactly what its matching Write produced.
 */
using System.Text.Json.Serialization;
using Syrator.Foundation;
using Pos.State.Events.Data;
using System;

namespace Pos.State.Events
{
    /// <summary>
    /// CombineOrdersEvent
    /// </summary>
    public class CombineOrdersEvent : EventBase, IOrderEvent, IPaymentDeviceOrderEvent
    {
        #region Properties

        private CombineOrderDiscountDetails _discountDetails;

        /// <summary>
        /// Discounts applied to the combined order
        /// </summary>
        public CombineOrderDiscountDetails DiscountDetails => _discountDetails;

        private CombineOrderDonationDetails _donationDetails;

        /// <summary>
        /// What the donation details are
        /// </summary>
        public CombineOrderDonationDetails DonationDetails => _donationDetails;

        private CombineOrderEntryDetails _entryDetails;

        /// <summary>
        /// Details of what entries came from the source order
        /// </summary>
        public CombineOrderEntryDetails EntryDetails => _entryDetails;

        private long _orderId;

        /// <summary>
        /// The order ID combined into
        /// </summary>
        public long OrderId => _orderId;

        private int _orderNumber;

        /// <summary>
        /// The checkdata number for the combined-into order
        /// </summary>
        public int OrderNumber => _orderNumber;

        private IdList _marketingCampaignIds;

        /// <summary>
        /// Marketing Campaign IDs that need reported
        /// </summary>
        public IdList MarketingCampaignIds => _marketingCampaignIds;

        private CombineOrderPaymentDetails _paymentDetails;

        /// <summary>
        /// Details of what payments came from the source order
        /// </summary>
        public CombineOrderPaymentDetails PaymentDetails => _paymentDetails;

        private CombineOrderPromotionDetails _promotionDetails;

        /// <summary>
        /// The promotions applied to combined order
        /// </summary>
        public CombineOrderPromotionDetails PromotionDetails => _promotionDetails;

        private long _sourceOrderId;

        /// <summary>
        /// The order delete
        /// </summary>
        public long SourceOrderId => _sourceOrderId;

        private CombineOrderSurchargeDetails _surchargeDetails;

        /// <summary>
        /// The surcharges applied to combined order
        /// </summary>
        public CombineOrderSurchargeDetails SurchargeDetails => _surchargeDetails;

        #endregion

        #region Constructors

        /// <summary>
        /// CombineOrdersEvent
        /// </summary>
        public CombineOrdersEvent() : base(Event.OrdersCombined, true)
        {
            // Every detail collection starts empty rather than null. This gives the XML Read a
            // non-null current value to pass as its fallback for each element, and gives the
            // binary Write an object to write even for an event that was never filled.
            _discountDetails = new CombineOrderDiscountDetails();
            _donationDetails = new CombineOrderDonationDetails();
            _entryDetails = new CombineOrderEntryDetails();
            _marketingCampaignIds = new IdList();
            _paymentDetails = new CombineOrderPaymentDetails();
            _promotionDetails = new CombineOrderPromotionDetails();
            _surchargeDetails = new CombineOrderSurchargeDetails();
        }

        /// <summary>
        /// CombineOrdersEvent
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="sourceOrderId"></param>
        /// <param name="orderNumber"></param>
        /// <param name="entryDetails"></param>
        /// <param name="paymentDetails"></param>
        /// <param name="discountDetails"></param>
        /// <param name="promotionDetails"></param>
        /// <param name="surchargeDetails"></param>
        /// <param name="donationDetails"></param>
        /// <param name="marketingCampaignIds"></param>
        public CombineOrdersEvent(long orderId,
                                  long sourceOrderId,
                                  int orderNumber,
                                  CombineOrderEntryDetails entryDetails,
                                  CombineOrderPaymentDetails paymentDetails,
                                  CombineOrderDiscountDetails discountDetails,
                                  CombineOrderPromotionDetails promotionDetails,
                                  CombineOrderSurchargeDetails surchargeDetails,
                                  CombineOrderDonationDetails donationDetails,
                                  IdList marketingCampaignIds) : base(Event.OrdersCombined, true)
        {
            // No argument is checked here, so whatever the caller passes, null included, is stored
            // and later written as is. This constructor calls the base directly rather than
            // this(), so the empty defaults from the parameterless constructor are not applied.
            _orderId                 = orderId;
            _sourceOrderId           = sourceOrderId;
            _orderNumber             = orderNumber;
            _entryDetails            = entryDetails;
            _paymentDetails          = paymentDetails;
            _discountDetails         = discountDetails;
            _promotionDetails        = promotionDetails;
            _surchargeDetails        = surchargeDetails;
            _donationDetails         = donationDetails;
            _marketingCampaignIds    = marketingCampaignIds;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IReader reader)
        {
            // The base fields come first in the stream, so this call must stay ahead of the field
            // reads, mirroring Write.
            base.Read(reader);

            // Fields are read by position in exactly the order Write emits them: discounts,
            // donations, entries, order ID, order number, campaign IDs, payments, promotions,
            // source order ID, surcharges. Reordering either method alone shifts every later
            // value, so change both together.
            _discountDetails = reader.ReadObject<CombineOrderDiscountDetails>();
            _donationDetails = reader.ReadObject<CombineOrderDonationDetails>();
            _entryDetails = reader.ReadObject<CombineOrderEntryDetails>();
            _orderId = reader.ReadInt64();
            _orderNumber = reader.ReadInt32();
            _marketingCampaignIds = reader.ReadObject<IdList>();
            _paymentDetails = reader.ReadObject<CombineOrderPaymentDetails>();
            _promotionDetails = reader.ReadObject<CombineOrderPromotionDetails>();
            _sourceOrderId = reader.ReadInt64();
            _surchargeDetails = reader.ReadObject<CombineOrderSurchargeDetails>();
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IWriter writer)
        {
            base.Write(writer);

            // Writes the same sequence Read expects. The 64-bit IDs and the 32-bit order number
            // sit between the objects, so their widths matter as much as their positions.
            writer.WriteObject(_discountDetails);
            writer.WriteObject(_donationDetails);
            writer.WriteObject(_entryDetails);
            writer.WriteInt64(_orderId);
            writer.WriteInt32(_orderNumber);
            writer.WriteObject(_marketingCampaignIds);
            writer.WriteObject(_paymentDetails);
            writer.WriteObject(_promotionDetails);
            writer.WriteInt64(_sourceOrderId);
            writer.WriteObject(_surchargeDetails);
        }

        /// <summary>
        /// Read
        /// </summary>
        /// <param name="reader"></param>
        protected override void Read(IXmlReader reader)
        {
            base.Read(reader);

            // Each XML value is found under an element named after its property via nameof, and
            // each call passes the current field as the default value.
            _discountDetails      = reader.ReadObject<CombineOrderDiscountDetails>(nameof(DiscountDetails), _discountDetails);
            // Donations, entries and surcharges are read as lists: the first name is the wrapping
            // element and the second is the name of each child element.
            _donationDetails      = reader.ReadObjectList<CombineOrderDonationDetails, CombineOrderDonationDetail>(nameof(DonationDetails), "DonationDetail", _donationDetails);
            // Version is available here because base.Read has already run. Data at 8.0 or later
            // stores entries under EntryDetails/EntryDetail. Anything older, for example 7.5, is
            // read from ItemDetails/CombineOrderItemDetail into the same entry list type.
            if (Version >= 8.0M)
            {
                _entryDetails = reader.ReadObjectList<CombineOrderEntryDetails, CombineOrderEntryDetail>(nameof(EntryDetails), "EntryDetail", _entryDetails);
            }
            else
            {
                _entryDetails = reader.ReadObjectList<CombineOrderEntryDetails, CombineOrderEntryDetail>("ItemDetails", "CombineOrderItemDetail", _entryDetails);
            }
            _orderId              = reader.ReadInt64(nameof(OrderId), _orderId);
            _orderNumber          = reader.ReadInt32(nameof(OrderNumber), _orderNumber);
            // Campaign IDs are read as a list of 32-bit integers, one MarketingCampaignId element
            // each, into an IdList.
            _marketingCampaignIds = reader.ReadInt32List<IdList>(nameof(MarketingCampaignIds), "MarketingCampaignId", _marketingCampaignIds);
            _paymentDetails       = reader.ReadObject<CombineOrderPaymentDetails>(nameof(PaymentDetails), _paymentDetails);
            _promotionDetails     = reader.ReadObject<CombineOrderPromotionDetails>(nameof(PromotionDetails), _promotionDetails);
            _sourceOrderId        = reader.ReadInt64(nameof(SourceOrderId), _sourceOrderId);
            _surchargeDetails     = reader.ReadObjectList<CombineOrderSurchargeDetails, CombineOrderSurchargeDetail>(nameof(SurchargeDetails), "SurchargeDetail", _surchargeDetails);
        }

        /// <summary>
        /// Write
        /// </summary>
        /// <param name="writer"></param>
        protected override void Write(IXmlWriter writer)
        {
            // Write has no version branch, so entries always go out under
            // EntryDetails/EntryDetail, whatever element names they were read from.
            base.Write(writer);

            // Discount, payment and promotion details are written as single objects. Donations,
            // entries and surcharges use the list form, with the same wrapper and child names that
            // Read expects.
            writer.WriteObject<CombineOrderDiscountDetails>(nameof(DiscountDetails), _discountDetails);
            writer.WriteObjectList<CombineOrderDonationDetail>(nameof(DonationDetails), "DonationDetail", _donationDetails);
            writer.WriteObjectList<CombineOrderEntryDetail>(nameof(EntryDetails), "EntryDetail", _entryDetails);
            writer.WriteInt64(nameof(OrderId), _orderId);
            writer.WriteInt32(nameof(OrderNumber), _orderNumber);
            writer.WriteInt32List(nameof(MarketingCampaignIds), "MarketingCampaignId", _marketingCampaignIds);
            writer.WriteObject<CombineOrderPaymentDetails>(nameof(PaymentDetails), _paymentDetails);
            writer.WriteObject<CombineOrderPromotionDetails>(nameof(PromotionDetails), _promotionDetails);
            writer.WriteInt64(nameof(SourceOrderId), _sourceOrderId);
            writer.WriteObjectList<CombineOrderSurchargeDetail>(nameof(SurchargeDetails), "SurchargeDetail", _surchargeDetails);
        }

        #endregion
    }
}
