using Chef.Common.Mapping;
using Chef.Common.Persistence.Historical;
using Chef.Common.Persistence.Settings;
using Chef.Common.TLog.Tender;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Chef.Transformer.Services.Mapper.SaleTender
{
	/// <summary>
	/// Tender options type to be injected
	/// </summary>
	public class TenderOptions
	{
		/// <summary>
		/// Default value to be used if no mapping is found
		/// </summary>
		public string Default { get; set; }

		/// <summary>
		/// List of all the tender mappings
		/// </summary>
		public List<GenericMap> Tenders { get; set; }
	}

	/// <summary>
	/// Service for mapping order values to the TransactionBuilder  object
	/// </summary>
	public class TenderMappingService : ITenderMappingService
	{
		readonly ILogger _logger;
		readonly TenderOptions _tenderOptions;

		/// <summary>
		/// Constructor for the Tender Mapping Service
		/// </summary>
		public TenderMappingService(ILogger logger, IOptions<TenderOptions> options)
		{
			_logger = logger;
			if (options?.Value == null) { throw new ArgumentNullException(nameof(options)); }
			_tenderOptions = options.Value;
		}

		/// <summary>
		/// Update the Tender Name
		/// </summary>
		/// <param name="orderPayment"></param>
		/// <param name="tenders"></param>
		/// <param name="destinationName"></param>
		/// <param name="saleTender"></param>
		/// <returns></returns>
		public string UpdateTenderName(FlattenedOrderPayment orderPayment, Dictionary<int, Tender> tenders, string destinationName, TLogSaleTender saleTender)
		{
			// First throws if the payment's tender id is not in the dictionary. Tender names are
			// matched uppercase against each mapping's ids, and the configured default is used
			// when nothing matches.
			var tender = tenders.First(t => t.Key == orderPayment.TenderId).Value;

			var bkID = _tenderOptions.Tenders.FirstOrDefault(i => i.Ids.Contains(tender.Name.ToUpper()))?.BKId 
				?? _tenderOptions.Default;

			// Cash is checked first, so a cash tender is named "cash" even on delivery or mobile
			// orders.
			if (bkID == MappingConstants.CashBKId)
			{
				return "cash";
			}

			// Only these destinations override the tender name. destinationName must not be null.
			switch (destinationName.ToUpper())
			{
				case "DELIVERY":
					return "SKIP CREDIT";

				case "MOBILE ORDER EAT IN":
				case "MOBILE ORDER TAKE OUT":
				case "MOBILE ORDER DRIVE THROUGH":
					return "DIGITAL";
			}

			return tender.Name;
		}

		/// <summary>
		/// Update the TLog Entries
		/// </summary>
		/// <param name="order"></param>
		/// <param name="orderPayment"></param>
		/// <param name="saleTender"></param>
		/// <returns></returns>
		public int UpdateMode(Order order, FlattenedOrderPayment orderPayment, TLogSaleTender saleTender)
		{
			// Modes for a deleted payment: 3 if the order balance is 0; otherwise 1 if it was paid
			// before the order was first sent, else 2. A payment that was not deleted is always 0.
			if (orderPayment.WasDeleted)
			{
				if (order.Balance == 0)
				{
					return 3;
				}
				// The payment time is compared with the first send time in UTC, so PaymentTime is
				// assumed to be UTC as well.
				if (orderPayment.PaymentTime < order.FirstSendTime.UtcDateTime)
				{
					return 1;
				}
				return 2;
			}

			return 0;
		}

		/// <summary>
		/// Get the Third Party ID
		/// </summary>
		/// <param name="orderPayment"></param>
		/// <param name="tenders"></param>
		/// <param name="destinationName"></param>
		/// <returns></returns>
		public string GetThirdPartyId(FlattenedOrderPayment orderPayment, Dictionary<int, Tender> tenders, string destinationName)
		{
			var tenderName = tenders.First(t => t.Key == orderPayment.TenderId).Value.Name.ToUpper();

			var bkID = _tenderOptions.Tenders.FirstOrDefault(i => i.Ids.Contains(tenderName))?.BKId
				?? _tenderOptions.Default;

			// The key is the destination and tender name in uppercase joined by a space. A
			// destination of "Catering" with a tender named "Catering Visa" gives "CATERING
			// CATERING VISA". These fixed codes take priority over the configured mapping.
			switch (destinationName.ToUpper() + " " + tenderName.ToUpper())
			{
				case "CATERING CATERING CASH":
					return "605717";
				case "CATERING CATERING VISA":
					return "605718";
				case "CATERING CATERING MASTER CARD":
					return "605719";
				case "CATERING CATERING TIM CARD":
					return "605720";
				case "CATERING CATERING DEBIT":
					return "605721";
			}

			return bkID;
		}

		/// <summary>
		/// Convert an Order Payment and Adjustment types to multiple payment to follow MR Rules
		/// </summary>
		/// <param name="orderPayment"></param>
		/// <returns></returns>
		public List<FlattenedOrderPayment> ConvertOrderPaymentToFlattenedOrderPayment(OrderPayment orderPayment)
		{
			// Produces one flattened payment per detail line. Tender id and card holder name come
			// from the parent payment; the other fields come from each detail. No details gives an
			// empty list.
			List<FlattenedOrderPayment> orderPayments = new List<FlattenedOrderPayment>();

			foreach (var item in orderPayment.Details)
			{
				var flattenedPayment = new FlattenedOrderPayment()
				{
					TenderId = orderPayment.TenderId,
					AdjustmentType = item.AdjustmentType,
					Amount = item.Amount,
					CardHolderName = orderPayment.CardHolderName,
					CardToken = item.CardToken,
					WasDeleted = item.WasDeleted,
					PaymentTime = item.PaymentTime
				};

				orderPayments.Add(flattenedPayment);
			}

			return orderPayments;
		}
    }
}
