/*
 * Adapts the point-of-sale payment client calls for card, gift card and unified sales to a
 * FreedomPay-style payment device. Device settings are loaded once in the constructor and reused
 * to stamp merchant and terminal ids onto each request. Most operations follow the same path:
 * validate the request, pack fields into a property bag, call the device, and then either turn a
 * failed result into a typed error through ProcessUnsuccessfulResult or turn a success into a
 * typed result using the additional-data builder. Sales, refunds and voids also print receipts
 * from the device's print data before the result code is checked. Order id, tax and line items
 * come from the current order, read through the overridable GetCurrentOrder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Polly;
using Syrator.Hardware.PaymentDevice.Core;
using Syrator.Hardware.PaymentDevice.FreedomPay.Structures;
using Syrator.Integration.Settings;
using Syrator.Services;
using Pos.Settings;
using Pos.State;
using Pos.State.Ordering;
using Pos.Utilities;
using Pos.Windows;
using Payment.Common;

namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
	/// <summary>
	/// Serves both the general payment-device contract and the gift-card and unified-sale
	/// contracts, so Adjust, Sale, Refund and Void each exist in two overloads told apart by
	/// request type.
	/// </summary>
	public class FreedomPayPaymentDeviceClient :
		PaymentDeviceClient,
		IGiftCardPaymentDeviceClient,
		IUnifiedSalePaymentDeviceClient
	{
		/// <summary>
		/// Turns a successful device result into the name/value data carried by credit, gift card
		/// and void results.
		/// </summary>
		private readonly IFreedomPayAdditionalDataBuilder _additionalDataBuilder;
		/// <summary>
		/// Supplies both the per-terminal device settings and, at print time, the credit card
		/// options that decide whether a receipt prints.
		/// </summary>
		private readonly IIntegrationSettingsFactory _integrationSettingsFactory;
		/// <summary>
		/// Read once at construction and not reassigned in this class, so settings changed later
		/// take effect only in a new client instance; Initialize returns a failure when this is
		/// null.
		/// </summary>
		private FreedomPayPaymentDeviceSettings _freedomPaySettings;

		public FreedomPayPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService, IFreedomPayAdditionalDataBuilder additionalDataBuilder, IIntegrationSettingsFactory integrationSettingsFactory)
			: base(clientInterface, locationSettings, orderingPrintService)
		{
			this._additionalDataBuilder = additionalDataBuilder;
			this._integrationSettingsFactory = integrationSettingsFactory ?? throw new ArgumentNullException("integrationSettingsFactory");
			// Settings are keyed by location and the current terminal id, so each terminal can
			// carry its own host, ports and merchant/terminal ids.
			this._freedomPaySettings = this._integrationSettingsFactory.GetPaymentDeviceSettings<FreedomPayPaymentDeviceSettings>(locationSettings, clientInterface.CurrentTerminalId);
		}

		/// <summary>
		/// Convenience constructor that supplies a default additional-data builder and resolves the
		/// settings factory from the global service provider.
		/// </summary>
		public FreedomPayPaymentDeviceClient(IClientInterface clientInterface, ILocationSettings locationSettings, IOrderingPrintService orderingPrintService)
			: this(clientInterface, locationSettings, orderingPrintService, (IFreedomPayAdditionalDataBuilder)new FreedomPayAdditionalDataBuilder(), Syrator.Services.ServiceProvider.Instance.ResolveInstance<IIntegrationSettingsFactory>(false))
		{
		}

		/// <summary>
		/// Only the gift-card Adjust overload exists as a separate method, and it throws too, so no
		/// adjust path is reachable through this client.
		/// </summary>
		public override PaymentDeviceAdjustResult Adjust(PaymentDeviceAdjustRequest request)
		{
			throw new NotSupportedException();
		}

		public override PaymentDeviceBeginSessionResult BeginSession(PaymentDeviceBeginSessionRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			Guard.ArgumentNotDefault(request.InvoiceNumber, "request.InvoiceNumber");
			// The invoice number is the only field sent to open a session; a default value was
			// already rejected by the guard above.
			IDictionary<string, object> parameters = new PaymentDevicePackager().Pack(PaymentDeviceField.InvoiceNumber, request.InvoiceNumber).PropertyBag;
			IPaymentDevice paymentDevice = request.PaymentDevice;
			PaymentDeviceResult paymentDeviceResult = paymentDevice.BeginSession(parameters);
			if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
			{
				return this.ProcessUnsuccessfulResult<PaymentDeviceBeginSessionResult>(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceBeginSessionResult(i, j), true);
			}
			// A successful session carries no result data back to the caller.
			return new PaymentDeviceBeginSessionResult(paymentDeviceResult.ResultCode, (NameValuePairs)null);
		}

		public override PaymentDeviceCancelResult Cancel(PaymentDeviceCancelRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			// An empty bag is sent; the device needs no fields to cancel what it is doing.
			IDictionary<string, object> parameters = new PaymentDevicePackager().PropertyBag;
			IPaymentDevice paymentDevice = request.PaymentDevice;
			PaymentDeviceResult paymentDeviceResult = paymentDevice.Cancel(parameters);
			if (paymentDeviceResult.ResultCode != PaymentDeviceResultCode.Success)
			{
				return this.ProcessUnsuccessfulResult<PaymentDeviceCancelResult>(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceCancelResult(i, j));
			}
			return new PaymentDeviceCancelResult(paymentDeviceResult.ResultCode, (NameValuePairs)null);
		}

		public override PaymentDeviceCaptureCardDataResult CaptureCardData(PaymentDeviceCaptureCardDataRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			IPaymentDevice paymentDevice = request.PaymentDevice;
			// With no current order the device receives 0 as the order id, a pattern repeated
			// across the methods below.
			long orderId = GetCurrentOrder()?.Id ?? 0L;
			IDictionary<string, object> parameters = new PaymentDevicePackager().PropertyBag;
			parameters.Add("OrderId", orderId);
			PaymentDeviceResult paymentDeviceResult = paymentDevice.CaptureCardData(parameters);
			PaymentDevicePackager paymentDevicePackager = new PaymentDevicePackager(paymentDeviceResult.ResultData);
			if (paymentDeviceResult.ResultCode == PaymentDeviceResultCode.Success)
			{
				// The value the device returns as AccountNumber is handed back under the CardBin
				// key, which is the only data a successful capture returns.
				string accountNumber = paymentDevicePackager.Unpack<string>(PaymentDeviceField.AccountNumber);
				NameValuePairs data = new NameValuePairs
				{
					{
						PaymentDeviceField.CardBin.ToString(),
						accountNumber
					}
				};
				return new PaymentDeviceCaptureCardDataResult(paymentDeviceResult.ResultCode, data);
			}
			return this.ProcessUnsuccessfulResult<PaymentDeviceCaptureCardDataResult>(paymentDevice, paymentDeviceResult, (PaymentDeviceResultCode i, string j) => new PaymentDeviceCaptureCardDataResult(i, j), true);
		}

		public override PaymentDeviceCloseBatchResult CloseBatch(PaymentDeviceCloseBatchRequest request)
		{
			// Reports success without contacting the device, so callers that close batches see
			// nothing fail here.
			return new PaymentDeviceCloseBatchResult(PaymentDeviceResultCode.Success, "");
		}

		public override PaymentDeviceEndSessionResult EndSession(PaymentDeviceEndSessionRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			IDictionary<string, object> parameters = new PaymentDevicePackager().PropertyBag;
			return new PaymentDeviceEndSessionResult(request.PaymentDevice.EndSession(parameters).ResultCode);
		}

		/// <summary>
		/// Every order-dependent method reads the order through this one call, so overriding it
		/// changes the order source for all of them at once.
		/// </summary>
		protected virtual Order GetCurrentOrder()
		{
			return OrderController.GetCurrent();
		}

		public override PaymentDeviceGetCustomerEmailAddressResult GetCustomerEmailAddress(PaymentDeviceGetCustomerEmailAddressRequest request)
		{
			throw new NotSupportedException();
		}

		public override PaymentDeviceGetCustomerPhoneNumberResult GetCustomerPhoneNumber(PaymentDeviceGetCustomerPhoneNumberRequest request)
		{
			throw new NotSupportedException();
		}

		public override PaymentDeviceInitializeResult Initialize(PaymentDeviceInitializeRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			// A null here means the settings factory found nothing for this location and terminal;
			// the device is never called in that case.
			if (_freedomPaySettings == null)
			{
				return new PaymentDeviceInitializeResult(PaymentDeviceResultCode.Failure, "Error retrieving settings");
			}
			var parameters = new PaymentDevicePackager().PropertyBag;
			parameters.Add("Hostname", _freedomPaySettings.UriAddress);
			parameters.Add("Port", _freedomPaySettings.Port);
			parameters.Add("TerminalId", _freedomPaySettings.TerminalId);
			// A missing PromptForTip setting is sent as false.
			parameters.Add("PromptForTip", _freedomPaySettings.PromptForTip.GetValueOrDefault());
			parameters.Add("SecondaryPort", _freedomPaySettings.SecondaryPort);
			parameters.Add("Timeout", _freedomPaySettings.Timeout);
			parameters.Add("ShowLineItems", _freedomPaySettings.ShowLineItems);
			// Null when the client has no current terminal, and the key is still added with that
			// null value.
			parameters.Add("RegisterNumber", base.ClientInterface.CurrentTerminal?.Number);
			parameters.Add("ParPaymentEnabled", _freedomPaySettings.ParPaymentEnabled);
			parameters.Add("ParPaymentChainCode", _freedomPaySettings.ParPaymentChainCode);
			parameters.Add("WirelessEnabled", _freedomPaySettings.WirelessEnabled);
			var paymentDevice = request.PaymentDevice;
			var result = paymentDevice.Initialize(parameters);

			// On success only the result code is returned; any data the device sent back is
			// dropped.
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				return this.ProcessUnsuccessfulResult<PaymentDeviceInitializeResult>(paymentDevice, result, (i, j) => new PaymentDeviceInitializeResult(i, j));
			}
			return new PaymentDeviceInitializeResult(result.ResultCode);
		}

		public override PaymentDeviceManageResult Manage(PaymentDeviceManageRequest request)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Prints the customer receipt and draft copies from the device's PrintData, and is called
		/// before the result code is checked, so a failed result that still carries print data is
		/// printed too.
		/// </summary>
		private void ProcessPrintData(PaymentDeviceResult result)
		{
			Guard.ArgumentNotNull(result, nameof(result));
			Guard.ArgumentNotNull(result.ResultData, "result.ResultData");
			// Results without a PrintData entry print nothing, and the settings lookup and
			// unpacking below are skipped.
			if (result.ResultData.ContainsKey(PaymentDeviceField.PrintData.ToString()))
			{
				PaymentDevicePackager paymentDevicePackager = new PaymentDevicePackager(result.ResultData);
				// Options come from the base class Settings and are fetched on every print rather
				// than held in a field.
				var creditCardOptions = this._integrationSettingsFactory.GetCreditCardOptionSettings<CreditCardOptionsSettings>(Settings);
				var printData = paymentDevicePackager.Unpack<string>(PaymentDeviceField.PrintData);
				var total = paymentDevicePackager.Unpack<decimal>(PaymentDeviceField.TotalAmount);
				// Example: with the ceiling applied to swiped cards and a signature ceiling of
				// 25.00, a total of 18.50 prints nothing while 30.00 prints; a null print text
				// also stops printing.
				if ((creditCardOptions.ApplyCeilingToSwipedCards && creditCardOptions.SignatureRequiredCeiling > total) || printData == null)
				{
					return;
				}
				// The literal key matches the one checked above, because an enum member's ToString
				// returns its name.
				if (result.ResultData.TryGetValue("PrintData", out var value))
				{
					// Lines are split only on '\n', so any '\r' the device sends stays at the end
					// of each printed line.
					List<string> list = value.ToString().Split('\n').ToList();
					Print(list);
					// The customer copy prints first, then one extra copy per configured draft
					// copy; with DraftCopies set to 2 this gives three prints in total, and 0
					// prints only the first.
					for (int i = 1; i <= base.Settings.Options.Printing.Credit.DraftCopies; i++)
					{
						string draftTextCopy = GetDraftTextCopy(i);
						List<string> list2 = value.ToString().Split('\n').ToList();
						// Each draft copy is the same receipt with that copy's label appended as a
						// final line, right-aligned to a width of 27 characters.
						list2.Add(draftTextCopy.PadLeft(27));
						Print(list2);
					}
				}
			}
		}

		public override PaymentDeviceRefundResult Refund(PaymentDeviceRefundRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			var order = GetCurrentOrder();
			long orderId = order?.Id ?? 0;
			decimal taxAmount = order?.Tax ?? 0m;
			// The request's payment type is mapped to the device's own enumeration before it is
			// packed.
			PaymentDevicePaymentType paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(PaymentDevicePacker.GetPaymentType(request.AdditionalData));
			IDictionary<string, object> propertyBag = (new PaymentDevicePackager()).Pack(PaymentDeviceField.MerchantId, this._freedomPaySettings.MerchantId).Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType)
                                                                                   .Pack(PaymentDeviceField.TerminalId, this._freedomPaySettings.TerminalId).Pack(PaymentDeviceField.AltTotalAmount, Math.Abs(request.Amount)).PropertyBag;
			propertyBag.Add("OrderId", orderId);
			// Order tax is made unsigned the same way, and is 0 with no current order.
			propertyBag.Add("TaxAmount", Math.Abs(taxAmount));
			var paymentDevice = request.PaymentDevice;
			var result = paymentDevice.Refund(propertyBag);
			ProcessPrintData(result);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				return this.ProcessUnsuccessfulResult<PaymentDeviceRefundResult>(paymentDevice, result, (i, j) => new PaymentDeviceRefundResult(i, j));
			}
			NameValuePairs additionalDataForCreditCard = this._additionalDataBuilder.GetAdditionalDataForCreditCard(result);
			// The refunded amount reported back is the total the device returned, which can differ
			// from the amount requested.
			decimal totalAmount = base.GetValue<decimal>(additionalDataForCreditCard, PaymentDeviceField.TotalAmount);
			return new PaymentDeviceRefundResult(result.ResultCode, totalAmount, additionalDataForCreditCard);
		}

		public override PaymentDeviceRegisterResult Register(PaymentDeviceRegisterRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			IDictionary<string, object> parameters = new PaymentDevicePackager().PropertyBag;
			// Register sends the same empty request as VerifyRegistration and returns only that
			// result code.
			return new PaymentDeviceRegisterResult(request.PaymentDevice.VerifyRegistration(parameters).ResultCode);
		}

		public override PaymentDeviceSaleResult Sale(PaymentDeviceSaleRequest request)
		{
			return null;
		}

		/// <summary>
		/// Runs one sale that the device may settle as either a gift card or a credit card, which
		/// is why the return type is the shared base result rather than a sale result.
		/// </summary>
		public PaymentDeviceBaseResult Sale_Unified(PaymentDeviceSaleRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			var order = GetCurrentOrder();
			long orderId = order?.Id ?? 0;
			decimal taxAmount = order?.Tax ?? 0m;
			// The order date is built from the local clock as month/day/year with no zero padding.
			string customFieldValue = $"{DateTime.Now.Month}/{DateTime.Now.Day}/{DateTime.Now.Year}";
			PaymentDevicePaymentType paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(PaymentDevicePacker.GetPaymentType(request.AdditionalData));
			bool useManualEntry = PaymentDevicePacker.GetUseManualEntry(request.AdditionalData);
			// With no current order an empty item list is serialized, so OrderItems is still sent.
			List<OrderItem> orderItems = order?.GetActiveItems().ToList() ?? new List<OrderItem>();
			var itemString = GenerateItemDetails(orderItems);
			PaymentDevicePackager paymentPackager = new PaymentDevicePackager();
			paymentPackager.Pack(
				PaymentDeviceField.MerchantId, _freedomPaySettings.MerchantId)
				.Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType)
				.Pack(PaymentDeviceField.TerminalId, _freedomPaySettings.TerminalId)
				.Pack(PaymentDeviceField.AltTotalAmount, request.Amount)
				.Pack(PaymentDeviceField.UseManualEntry, useManualEntry);
			IDictionary<string, object> propertyBag = paymentPackager.PropertyBag;

			propertyBag.Add("OrderId", orderId);
			// Unlike Refund, tax is sent with its sign unchanged.
			propertyBag.Add("TaxAmount", taxAmount);
			propertyBag.Add("OrderItems", itemString);
			propertyBag.Add("OrderDate", customFieldValue);
			var paymentDevice = request.PaymentDevice;
			var result = paymentDevice.Sale(propertyBag);
			ProcessPrintData(result);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				return this.ProcessUnsuccessfulResult<PaymentDeviceSaleResult>(paymentDevice, result, (i, j) => new PaymentDeviceSaleResult(i, j));
			}
			// The device's own PaymentType entry decides the branch, not the type the request
			// asked for, since the customer may present a gift card on a credit sale.
			if ((PaymentDevicePaymentType)result.ResultData[PaymentDeviceField.PaymentType.ToString()] == PaymentDevicePaymentType.Gift)
			{
				NameValuePairs giftCardAdditionalData = this._additionalDataBuilder.GetAdditionalDataForGiftCard(result);
				// The gift branch returns no amount; the figures stay inside the gift card
				// additional data.
				return new PaymentDeviceGiftCardResult(result.ResultCode, string.Empty, giftCardAdditionalData);
			}
			NameValuePairs additionalDataForCreditCard = this._additionalDataBuilder.GetAdditionalDataForCreditCard(result);
			decimal totalAmount = base.GetValue<decimal>(additionalDataForCreditCard, PaymentDeviceField.TotalAmount);
			decimal tipAmount = base.GetValue<decimal>(additionalDataForCreditCard, PaymentDeviceField.TipAmount);
			// The device total includes the tip, so the sale amount is total minus tip; a total of
			// 54.00 with a 9.00 tip returns an amount of 45.00 and a tip of 9.00.
			decimal amount = totalAmount - tipAmount;
			return new PaymentDeviceSaleResult(result.ResultCode, amount, tipAmount, additionalDataForCreditCard);
		}

		public override PaymentDeviceSummarizeBatchResult SummarizeBatch(PaymentDeviceSummarizeBatchRequest request)
		{
			// Reports success with a count of zero and empty data without contacting the device.
			return new PaymentDeviceSummarizeBatchResult(PaymentDeviceResultCode.Success, 0uL, new NameValuePairs());
		}

		public override PaymentDeviceVerifyRegistrationResult VerifyRegistration(PaymentDeviceVerifyRegistrationRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			IDictionary<string, object> parameters = new PaymentDevicePackager().PropertyBag;
			return new PaymentDeviceVerifyRegistrationResult(request.PaymentDevice.VerifyRegistration(parameters).ResultCode);
		}

		public override PaymentDeviceUploadOrderDetailsResult UploadOrderDetails(PaymentDeviceUploadOrderDetailsRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			var orderPackager = new PaymentDevicePackager();
			// The order details go to the device exactly as given by the caller; nothing is taken
			// from the current order here.
			orderPackager.Pack(PaymentDeviceField.OrderDetails, request.OrderedDetails);
			IDictionary<string, object> propertyBag = orderPackager.PropertyBag;
			PaymentDeviceResult result = request.PaymentDevice.UploadOrderDetails(propertyBag);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				return this.ProcessUnsuccessfulResult<PaymentDeviceUploadOrderDetailsResult>(request.PaymentDevice, result, (i, j) => new PaymentDeviceUploadOrderDetailsResult(i, j));
			}
			// Success carries an empty message and no data.
			return new PaymentDeviceUploadOrderDetailsResult(result.ResultCode, string.Empty);
		}

		public override PaymentDeviceVoidResult Void(PaymentDeviceVoidRequest request)
		{
			// Debit payments cannot be voided directly, so they are undone as a refund; every
			// other payment type, including an unknown one, goes to VoidInternal.
			if (PaymentDevicePacker.GetPaymentType(request.AdditionalData) != PaymentType.Debit)
			{
				return VoidInternal(request);
			}
			return VoidDebit(request);
		}

		private PaymentDeviceVoidResult VoidDebit(PaymentDeviceVoidRequest request)
		{
			// The tip is added back so the whole charge is returned: an amount of 40.00 with a
			// 6.00 tip refunds 46.00.
			var totalAmount = request.Amount + request.TipAmount;
			var paymentDeviceRefundRequest = new PaymentDeviceRefundRequest(request.PaymentDevice, totalAmount, request.AdditionalData);
			// Refund prints its own receipt and reads the current order's tax, and its code,
			// message and data are carried over into the void result unchanged.
			var paymentDeviceRefundResult = Refund(paymentDeviceRefundRequest);
			return new PaymentDeviceVoidResult(paymentDeviceRefundResult.ResultCode, paymentDeviceRefundResult.Message, paymentDeviceRefundResult.AdditionalData);
		}

		/// <summary>
		/// Lines sharing an ItemId are merged into one entry before serialization, so the device
		/// sees one line per distinct item.
		/// </summary>
		private string GenerateItemDetails(List<OrderItem> orderItems)
		{
			List<Item> items = orderItems.GroupBy(p => p.ItemId)
									   .Select(g =>
									   {
										   // The first line in a group supplies the description,
										   // item id and unit price, so a group whose lines have
										   // different prices reports the first line's price as
										   // the unit price.
										   var g1 = g.First();
										   // Tax is summed over every line's taxes, leaving out
										   // deleted ones: two lines with taxes of 0.25 each plus
										   // a deleted 0.10 give 0.50.
										   decimal itemTax = g.Sum(t => t.Taxes.Sum(s =>
																				s.Deleted ? 0m : s.Amount)
																	  );
										   var totalQty = g.Sum(p => p.Quantity);
										   // Line prices are summed without multiplying by
										   // quantity, so two lines priced 3.00 give a total of
										   // 6.00 whatever their quantities are.
										   var itemTotal = g.Sum(p => p.Price);
										   // A tax-free item always carries an explicit tax
										   // figure, 0 included, while a taxed item whose summed
										   // tax is 0 carries null.
										   decimal? TaxAmount = (g1.IsTaxFree || itemTax != 0) ? (decimal?)itemTax : null;
										   return new Item()
										   {
											   ProductName = g1.Description,
											   ProductDescription = g1.Description,
											   ProductCode = g1.ItemId.ToString(),
											   Quantity = totalQty,
											   UnitPrice = g1.Price,
											   TotalAmount = itemTotal,
											   TaxAmount = TaxAmount,
											   SaleCode = "S"
										   };
									   }).ToList();

			return SerializeItems(items);
		}

		/// <summary>
		/// Produces the item list as a single-line XML fragment, with no declaration and no
		/// indentation or line breaks, to travel as one property value.
		/// </summary>
		public string SerializeItems(List<Item> items)
		{
			var builder = new StringBuilder();
			var settings = new XmlWriterSettings
			{
				Indent = false,
				NewLineHandling = NewLineHandling.None,
				OmitXmlDeclaration = true,
				NewLineOnAttributes = false,
				IndentChars = ""
			};

			var xmlnsEmpty = new XmlSerializerNamespaces();
			// Mapping the empty prefix to the empty namespace stops the serializer from adding its
			// default xsi and xsd namespace attributes to the root element.
			xmlnsEmpty.Add("", "");

			// The writer is disposed before the builder is read, which flushes any buffered output
			// into the builder.
			using (XmlWriter writer = XmlWriter.Create(builder, settings))
			{
				var serializer = new XmlSerializer(typeof(List<Item>));

				serializer.Serialize(writer, items, xmlnsEmpty);
			}

			return builder.ToString();
		}

		public PaymentDeviceVoidResult VoidInternal(PaymentDeviceVoidRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
			Guard.ArgumentNotNull(request.PaymentDevice, "request.PaymentDevice");
			// Submission type and token are copied from the data recorded with the original
			// payment, so a void can only follow a payment whose additional data carries them.
			string submissionType = base.GetValue<string>(request.AdditionalData, PaymentDeviceField.SubmissionType);
			// Unlike the other methods, a missing order is sent as null rather than 0.
			long? orderId = GetCurrentOrder()?.Id;
			PaymentType? paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
			string altToken = base.GetValue(request.AdditionalData, PaymentDeviceField.AltToken);
			var requestId = request.AdditionalData.GetValue("RequestId");
			PaymentDevicePaymentType paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);
			// The merchant goes under MerchantAccountId, as the device's void reads it (and its card type mismatch reversal packs it).
			IDictionary<string, object> propertyBag = new PaymentDevicePackager().Pack(PaymentDeviceField.MerchantAccountId, _freedomPaySettings.MerchantId).Pack(PaymentDeviceField.SubmissionType, submissionType)
				.Pack(PaymentDeviceField.IsOrigPosted, request.IsRefund).Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType).Pack(PaymentDeviceField.TerminalId, _freedomPaySettings.TerminalId)
				.Pack(PaymentDeviceField.AltToken, altToken).PropertyBag;
			// IsOrigPosted above is taken from the request's IsRefund flag.
			propertyBag.Add("OrderId", orderId);
			// The request id is copied under the same key it was read from, or as null when
			// absent.
			propertyBag.Add("RequestId", requestId);
			var paymentDevice = request.PaymentDevice;
			var result = paymentDevice.Void(propertyBag);
			ProcessPrintData(result);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				return this.ProcessUnsuccessfulResult<PaymentDeviceVoidResult>(paymentDevice, result, (i, j) => new PaymentDeviceVoidResult(i, j));
			}
			// A successful void returns void-specific data and no amount.
			NameValuePairs additionalDataForVoid = this._additionalDataBuilder.GetAdditionalDataForVoid(result);
			return new PaymentDeviceVoidResult(result.ResultCode, additionalDataForVoid);
		}

		public PaymentDeviceGiftCardResult Activate(PaymentDeviceGiftCardRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.GiftPaymentDevice, "request.GiftPaymentDevice");
			// Gift card activation sends the card number, merchant and terminal ids, the amount
			// and the order id; no tax or items are sent.
			long orderId = GetCurrentOrder()?.Id ?? 0;
			IDictionary<string, object> parameters = new PaymentDevicePackager()
				.Pack(PaymentDeviceField.GiftCardNumber, request.GiftCardNumber)
				.Pack(PaymentDeviceField.MerchantId, _freedomPaySettings.MerchantId)
				.Pack(PaymentDeviceField.TerminalId, _freedomPaySettings.TerminalId)
				.Pack(PaymentDeviceField.AltTotalAmount, request.Amount).PropertyBag;
			parameters.Add("OrderId", orderId);
			IGiftCardPaymentDevice giftPaymentDevice = request.GiftPaymentDevice;
			PaymentDeviceResult result = giftPaymentDevice.GiftCardActivate(parameters);

			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				// The gift device is cast to the general device type because the failure handling
				// takes an IPaymentDevice.
				return this.ProcessUnsuccessfulResult<PaymentDeviceGiftCardResult>((IPaymentDevice)giftPaymentDevice, result, (i, j) => new PaymentDeviceGiftCardResult(i, j));
			}
			NameValuePairs additionalDataForGiftCard = this._additionalDataBuilder.GetAdditionalDataForGiftCard(result);
			return new PaymentDeviceGiftCardResult(result.ResultCode, string.Empty, additionalDataForGiftCard);
		}

		public PaymentDeviceGiftCardResult Adjust(PaymentDeviceGiftCardRequest request)
		{
			throw new NotSupportedException();
		}

		public PaymentDeviceGiftCardResult CashOut(PaymentDeviceGiftCardRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			long orderId = GetCurrentOrder()?.Id ?? 0;
			// Cash-out sends no amount; the device works from the card number alone.
			IDictionary<string, object> parameters = (new PaymentDevicePackager()).Pack(PaymentDeviceField.GiftCardNumber, request.GiftCardNumber).Pack(PaymentDeviceField.MerchantId, this._freedomPaySettings.MerchantId).Pack(PaymentDeviceField.TerminalId, this._freedomPaySettings.TerminalId).PropertyBag;
			parameters.Add("OrderId", orderId);
			PaymentDeviceResult result = request.GiftPaymentDevice.GiftCardCashOut(parameters);
			
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;
				return this.ProcessUnsuccessfulResult<PaymentDeviceGiftCardResult>(paymentDevice, result, (i, j) => new PaymentDeviceGiftCardResult(i, j));
			}
			NameValuePairs additionalDataForGiftCard = this._additionalDataBuilder.GetAdditionalDataForGiftCard(result);
			return new PaymentDeviceGiftCardResult(result.ResultCode, string.Empty, additionalDataForGiftCard);
		}

		public PaymentDeviceGiftCardResult CheckBalance(PaymentDeviceGiftCardRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			long orderId = GetCurrentOrder()?.Id ?? 0;
			// Balance checks send the same fields as cash-out, and the balance comes back in the
			// gift card additional data.
			IDictionary<string, object> parameters = (new PaymentDevicePackager()).Pack(PaymentDeviceField.GiftCardNumber, request.GiftCardNumber).Pack(PaymentDeviceField.MerchantId, this._freedomPaySettings.MerchantId).Pack(PaymentDeviceField.TerminalId, this._freedomPaySettings.TerminalId).PropertyBag;
			parameters.Add("OrderId", orderId);
			// No receipt is printed for a balance check, unlike gift sale, refund and void.
			PaymentDeviceResult result = request.GiftPaymentDevice.GiftCardCheckBalance(parameters);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;				
				return this.ProcessUnsuccessfulResult<PaymentDeviceGiftCardResult>(paymentDevice, result, (i, j) => new PaymentDeviceGiftCardResult(i, j));
			}
			NameValuePairs additionalDataForGiftCard = this._additionalDataBuilder.GetAdditionalDataForGiftCard(result);
			return new PaymentDeviceGiftCardResult(result.ResultCode, string.Empty, additionalDataForGiftCard);
		}

		public PaymentDeviceGiftCardResult Refund(PaymentDeviceGiftCardRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			var order = GetCurrentOrder();
			long orderId = order?.Id ?? 0;
			decimal taxAmount = order?.Tax ?? 0m;
			// Unlike the other gift calls, a refund also sends the invoice number.
			IDictionary<string, object> parameters = new PaymentDevicePackager()
				.Pack(PaymentDeviceField.GiftCardNumber, request.GiftCardNumber)
				.Pack(PaymentDeviceField.InvoiceNumber, request.Invoice)
				.Pack(PaymentDeviceField.MerchantId, this._freedomPaySettings.MerchantId)
				.Pack(PaymentDeviceField.TerminalId, this._freedomPaySettings.TerminalId)
				.Pack(PaymentDeviceField.AltTotalAmount, Math.Abs(request.Amount)).PropertyBag;
			parameters.Add("OrderId", orderId);
			parameters.Add("TaxAmount", Math.Abs(taxAmount));
			PaymentDeviceResult result = request.GiftPaymentDevice.GiftCardRefund(parameters);
			ProcessPrintData(result);
			// The display message is unpacked before the result code check but is returned only on
			// success, in place of the empty message the other gift results use.
			var displayMessage = new PaymentDevicePackager(result.ResultData).Unpack<string>(PaymentDeviceField.DisplayMessage);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;
				return this.ProcessUnsuccessfulResult<PaymentDeviceGiftCardResult>(paymentDevice, result, (i, j) => new PaymentDeviceGiftCardResult(i, j));
			}
			NameValuePairs additionalDataForGiftCard = this._additionalDataBuilder.GetAdditionalDataForGiftCard(result);
			return new PaymentDeviceGiftCardResult(result.ResultCode, displayMessage, additionalDataForGiftCard);
		}

		public PaymentDeviceGiftCardResult Reload(PaymentDeviceGiftCardRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			long orderId = GetCurrentOrder()?.Id ?? 0;
			IDictionary<string, object> parameters = new PaymentDevicePackager()
				.Pack(PaymentDeviceField.GiftCardNumber, request.GiftCardNumber)
				.Pack(PaymentDeviceField.MerchantId, this._freedomPaySettings.MerchantId)
				.Pack(PaymentDeviceField.TerminalId, this._freedomPaySettings.TerminalId)
				.Pack(PaymentDeviceField.AltTotalAmount, request.Amount).PropertyBag;
			parameters.Add("OrderId", orderId);
			PaymentDeviceResult result = request.GiftPaymentDevice.GiftCardReload(parameters);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;
				return this.ProcessUnsuccessfulResult<PaymentDeviceGiftCardResult>(paymentDevice, result, (i, j) => new PaymentDeviceGiftCardResult(i, j));
			}
			NameValuePairs additionalDataForGiftCard = this._additionalDataBuilder.GetAdditionalDataForGiftCard(result);
			return new PaymentDeviceGiftCardResult(result.ResultCode, string.Empty, additionalDataForGiftCard);
		}

		public PaymentDeviceGiftCardResult Sale(PaymentDeviceGiftCardRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			long orderId = GetCurrentOrder()?.Id ?? 0;
			IDictionary<string, object> parameters = new PaymentDevicePackager()
				.Pack(PaymentDeviceField.GiftCardNumber, request.GiftCardNumber)
				.Pack(PaymentDeviceField.MerchantId, this._freedomPaySettings.MerchantId)
				.Pack(PaymentDeviceField.TerminalId, this._freedomPaySettings.TerminalId)
				.Pack(PaymentDeviceField.AltTotalAmount, request.Amount).PropertyBag;
			parameters.Add("OrderId", orderId);
			// The security code is added only when the request carries one, so devices that do not
			// take it never receive the key.
			string securityCode = request.AdditionalData.GetValue("GiftCardSecurityCode");
			if (securityCode != null)
			{
				parameters.Add("GiftCardSecurityCode", securityCode);
			}
			PaymentDeviceResult result = request.GiftPaymentDevice.GiftCardSale(parameters);
			ProcessPrintData(result);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;
				return this.ProcessUnsuccessfulResult<PaymentDeviceGiftCardResult>(paymentDevice, result, (i, j) => new PaymentDeviceGiftCardResult(i, j));
			}
			NameValuePairs additionalDataForGiftCard = this._additionalDataBuilder.GetAdditionalDataForGiftCard(result);
			return new PaymentDeviceGiftCardResult(result.ResultCode, string.Empty, additionalDataForGiftCard);
		}

		public PaymentDeviceGiftCardResult Void(PaymentDeviceGiftCardRequest request)
		{
			Guard.ArgumentNotNull(request, nameof(request));
			Guard.ArgumentNotNull(request.AdditionalData, "request.AdditionalData");
			string submissionType = base.GetValue<string>(request.AdditionalData, PaymentDeviceField.SubmissionType);
			long orderId = GetCurrentOrder()?.Id ?? 0;
			PaymentType? paymentType = PaymentDevicePacker.GetPaymentType(request.AdditionalData);
			string altToken = base.GetValue(request.AdditionalData, PaymentDeviceField.AltToken);
			string requestId = request.AdditionalData.GetValue("RequestId");
			PaymentDevicePaymentType paymentDevicePaymentType = PaymentDeviceHelper.GetPaymentDevicePaymentType(paymentType);
			// Unlike VoidInternal, the merchant is packed under MerchantId and IsOrigPosted is
			// always false.
			IDictionary<string, object> parameters = (new PaymentDevicePackager()).Pack(PaymentDeviceField.MerchantId, this._freedomPaySettings.MerchantId).Pack(PaymentDeviceField.SubmissionType, submissionType).Pack(PaymentDeviceField.PaymentType, paymentDevicePaymentType).Pack(PaymentDeviceField.TerminalId, this._freedomPaySettings.TerminalId).Pack(PaymentDeviceField.AltToken, altToken).Pack(PaymentDeviceField.IsOrigPosted, false).PropertyBag;
			parameters.Add("OrderId", orderId);
			parameters.Add("RequestId", requestId);
			PaymentDeviceResult result = request.GiftPaymentDevice.GiftCardVoid(parameters);
			// Receipts print before the result code is checked, as in the other voids.
			ProcessPrintData(result);
			if (result.ResultCode != PaymentDeviceResultCode.Success)
			{
				IPaymentDevice paymentDevice = request.GiftPaymentDevice as IPaymentDevice;
				return this.ProcessUnsuccessfulResult<PaymentDeviceGiftCardResult>(paymentDevice, result, (i, j) => new PaymentDeviceGiftCardResult(i, j));
			}
			// Success returns void-specific data in a gift card result with an empty message.
			NameValuePairs additionalDataForVoid = this._additionalDataBuilder.GetAdditionalDataForVoid(result);
			return new PaymentDeviceGiftCardResult(result.ResultCode, string.Empty, additionalDataForVoid);
		}
	}
}
