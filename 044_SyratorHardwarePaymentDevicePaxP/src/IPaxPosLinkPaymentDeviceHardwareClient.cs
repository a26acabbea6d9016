/*
 * Declares a payment-terminal client: Initialize takes a host and port, and report, batch, manage
 * and payment work is split into void request methods and separate response methods.
 */
namespace Syrator.Hardware.PaymentDevice.PaxPosLink;

public interface IPaxPosLinkPaymentDeviceHardwareClient
{
    void ReportRequest(PaxPosLinkPaymentDevice.ReportTransactionType transType, int edcType, PaxPosLinkPaymentDevice.SAFIndicator indicator = PaxPosLinkPaymentDevice.SAFIndicator.None);
    void BatchRequest(PaxPosLinkPaymentDevice.BatchTransactionType transType, PaxPosLinkPaymentDevice.SAFIndicator indicator = PaxPosLinkPaymentDevice.SAFIndicator.None);
    void Initialize(string hostname, ushort port);
    void ManageRequest(int transType);
    void ManageResponse();
    void CancelRequest();
    PaxPosLinkReportResponse ReportResponse();
    PaxPosLinkBatchResponse BatchReponse();
    /// <summary>
    /// The amount is passed as a string, and referenceNumber may be omitted, in which case it
    /// defaults to null.
    /// </summary>
    void PaymentRequest(string amount, string invoice, bool promptForGratuity, int tenderType, int transactionType, string referenceNumber = null);
    PaxPosLinkPaymentResponse PaymentResponse();
    ProcessTransactionResult ProcessTransaction();
}
