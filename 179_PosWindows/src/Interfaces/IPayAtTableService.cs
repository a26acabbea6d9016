using Syrator.Credit;
using Pos.Auditing;
using Pos.State;
using Pos.State.Data;
using Pos.State.Ordering;
using Syrator.TableService.Dto.PayAtTable.Enums;

namespace Pos.Windows.Interfaces
{
    /// <summary>
    /// Defines the functionality for the Pay At Table service
    /// </summary>
    public interface IPayAtTableService
    {
        /// <summary>
        ///  Applies the payments for mobile orders on an order.
        /// </summary>
        int ApplyPaymentForPayAtTable(long orderId, int deviceEmployeeId, int tenderId, decimal amount, decimal tip, int tillNumber, ApplyPaymentInfo additionalInfo, PaymentSource paymentSource);


        /// <summary>
        /// Maps a vendor card type to a POS CardType and also returns the raw code.
        /// </summary>
        CardType ConvertFromTableServiceCardTypeCode(PayAtTableType vendor, TenderType tender, object externalTransactionData, out string cardTypeCode);

        /// <summary>
        /// Converts the table service tender type to POS tender type
        /// </summary>
        /// <param name="tender">Tender type of table service</param>
        /// <returns>Eqivalent POS tender type</returns>
        TenderType ConvertFromTableServiceTenderType(Syrator.TableService.Dto.PayAtTable.Enums.TenderType tender);

        /// <summary>
        /// Finds the active tender that matches both tender type and card type.
        /// </summary>
        Tender GetActiveTender(TenderType tenderType, CardType cardType);

        /// <summary>
        /// For future date orders, requiredDepositPercent sets what share of the order is due now.
        /// </summary>
        decimal GetCalculatedPaymentAmount(Order order, bool isFutureDateOrder, int requiredDepositPercent);

        /// <summary>
        /// Looks up a card type by its name.
        /// </summary>
        CardType GetCardTypeByName(string cardTypeName);

        /// <summary>
        /// Builds a POS payment from the vendor's transaction data.
        /// </summary>
        IPayment MapFromExternalPaymentData(object externalTransactionData, string externalReferenceNumber, PayAtTableType vendor, Tender tender, int tillNumber, int deviceEmployeeId, Syrator.NameValuePairs additionalData);

        /// <summary>
        /// Sends the order to the table device for payment.
        /// </summary>
        void SendOrderForPayAtTable(int deviceEmployeeId, long orderId);

        /// <summary>
        /// Updates the card transaction on order.
        /// </summary>
        bool UpdateCardTransactionOnOrder(Order order, int deviceEmployeeId, IPayment payment, int tillNumber, short terminalTransactionNumber, System.Guid logTransactionId, TenderType tenderType, out int paymentId);

        /// <summary>
        /// auditErrorMessage is empty by default, for a record without an error.
        /// </summary>
        bool WriteCreditCardAuditRecord(CreditCardAuditResult result, CreditCardAuditEventType creditCardAuditEventType, Order order, Employee deviceEmployee, CreditCardPayment payment, decimal amount, System.Guid logTransactionId, string auditErrorMessage = "");
    }
}
