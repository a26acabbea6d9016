/*
 * Declares the PAX POS Link client shell and the plain data types that carry a transaction result
 * and batch, manage and payment responses. None of these types has any logic, validation or
 * conversion, and they are not linked to each other. The three response classes hold every value
 * as a settable string, so an unset value stays null and callers must parse numbers, amounts and
 * dates themselves. ProcessTransactionResult differs from the others: it is fixed at construction
 * and can be built and read only inside this assembly.
 */
using Syrator.Hardware.PaymentDevice.Core;

namespace Syrator.Hardware.PaymentDevice.PaxPosLink
{
    /// <summary>
    /// The <see cref="PaxPosLinkPaymentDeviceHardwareClient" /> type.
    /// </summary>
    /// <seealso cref="Syrator.Hardware.PaymentDevice.Core.PaymentDeviceHardwareClient" />    
    /// <seealso cref="IPaxPosLinkPaymentDeviceHardwareClient" />
    internal partial class PaxPosLinkPaymentDeviceHardwareClient : PaymentDeviceHardwareClient, IPaxPosLinkPaymentDeviceHardwareClient
    {
    }

    /// <summary>
    /// The class is public, but its constructor and both properties are internal, so outside code
    /// can hold an instance yet cannot create one or read Code or Message.
    /// </summary>
    public class ProcessTransactionResult
    {
        /// <summary>
        /// Code and Message are get-only and set once by the constructor, so a result never changes
        /// after it is built.
        /// </summary>
        internal int Code { get; }
        internal string Message { get; }
        internal ProcessTransactionResult(int code, string message)
        {
            Code = code;
            Message = message;
        }

    }

    /// <summary>
    /// Each tender or card brand has an Amount and a Count pair, both kept as text; to total a
    /// batch, a caller must convert each value and handle the nulls left by unset properties.
    /// </summary>
    public class PaxPosLinkBatchResponse
    {
        public string AMEXAmount { get; set; }

        public string AMEXCount { get; set; }

        public string AuthCode { get; set; }

        public string BatchNum { get; set; }

        public string BatchFailedCount { get; set; }

        public string BatchFailedRefNum { get; set; }

        public string CashAmount { get; set; }

        public string CashCount { get; set; }

        public string CHECKAmount { get; set; }

        public string CHECKCount { get; set; }

        public string CreditAmount { get; set; }

        public string CreditCount { get; set; }

        public string DiscoverAmount { get; set; }

        public string DiscoverCount { get; set; }

        public string DinersAmount { get; set; }

        public string DinersCount { get; set; }

        public string DebitAmount { get; set; }

        public string DebitCount { get; set; }

        public string EBTAmount { get; set; }

        public string EBTCount { get; set; }

        public string ExtData { get; set; }

        public string ExtendedAmount { get; set; }

        public string ExtendedCount { get; set; }

        public string enRouteAmount { get; set; }

        public string enRouteCount { get; set; }

        public string GiftAmount { get; set; }

        public string GiftCount { get; set; }

        public string HostCode { get; set; }

        public string HostResponse { get; set; }

        public string HostTraceNum { get; set; }

        public string JCBAmount { get; set; }

        public string JCBCount { get; set; }

        public string LoyaltyAmount { get; set; }

        public string LoyaltyCount { get; set; }

        public string MasterCardAmount { get; set; }

        public string MasterCardCount { get; set; }

        public string Message { get; set; }

        public string MID { get; set; }

        /// <summary>
        /// ResultCode and ResultTxt also appear on the manage and payment responses, but the three
        /// classes share no base type, so code that checks results must handle each class on its
        /// own.
        /// </summary>
        public string ResultCode { get; set; }

        public string ResultTxt { get; set; }

        /// <summary>
        /// The SAF values form their own group, separate from the per-tender totals above.
        /// </summary>
        public string SAFFailedCount { get; set; }

        public string SAFFailedTotal { get; set; }

        public string SAFDeletedCount { get; set; }

        public string SAFTotalAmount { get; set; }

        public string SAFTotalCount { get; set; }

        public string SAFUploadedAmount { get; set; }

        public string SAFUploadedCount { get; set; }

        public string TID { get; set; }

        public string Timestamp { get; set; }

        public string VisaAmount { get; set; }

        public string VisaCount { get; set; }
    }

    /// <summary>
    /// Mixes device details, screen layout, card reads and signature status in one flat object; a
    /// given response may fill only a few of these properties and leave the rest null.
    /// </summary>
    public class PaxPosLinkManageResponse
    {
        public string AuthorizationResult { get; set; }

        public string ButtonNum { get; set; }

        public string CardInsertStatus { get; set; }

        public string CharsPerLine { get; set; }

        public string EMVData { get; set; }

        public string EntryMode { get; set; }

        public string ExtData { get; set; }

        public string ExpiryDate { get; set; }

        public string KSN { get; set; }

        public string LabelSelected { get; set; }

        public string LinesPerScreen { get; set; }
        public string MacAddress { get; set; }

        public string ModelName { get; set; }

        public string OSVersion { get; set; }

        /// <summary>
        /// PAN, the track data, PinBlock and KSN are held as plain strings, so copying or logging
        /// this object carries these card and key values along with it.
        /// </summary>
        public string PAN { get; set; }

        public string PinBlock { get; set; }

        public string QRCode { get; set; }

        public string ResultCode { get; set; }

        public string ResultTxt { get; set; }

        public string SigFileName { get; set; }

        public string SignatureFlag { get; set; }

        public string SignStatus { get; set; }

        public string SN { get; set; }

        public string TagList { get; set; }

        public string Text { get; set; }

        public string Track1Data { get; set; }

        public string Track2Data { get; set; }
        
        public string Track3Data { get; set; }

        /// <summary>
        /// The five variable values are separate named properties rather than a collection, so code
        /// that reads them must name each one.
        /// </summary>
        public string VarValue { get; set; }

        public string VarValue1 { get; set; }

        public string VarValue2 { get; set; }

        public string VarValue3 { get; set; }

        public string VarValue4 { get; set; }
        public string WifiMac { get; set; }

    }

    /// <summary>
    /// RawResponse is a separate string from the fields beside it; nothing here derives one from
    /// the other, so setting one leaves the others unchanged.
    /// </summary>
    public class PaxPosLinkPaymentResponse
    {
        public string AuthCode { get; set; }
        public string ApprovedAmount { get; set; }
        public string AvsResponse { get; set; }
        public string BogusAccountNum { get; set; }
        public string CardType { get; set; }
        public string CvResponse { get; set; }
        public string HostCode { get; set; }
        public string HostResponse { get; set; }
        public string Message { get; set; }
        public string RefNum { get; set; }
        public string RawResponse { get; set; }
        /// <summary>
        /// RemainingBalance and ExtraBalance are text with no numeric check; an empty or malformed
        /// value reaches the caller as is.
        /// </summary>
        public string RemainingBalance { get; set; }
        public string ExtraBalance { get; set; }
        public string RequestedAmount { get; set; }
        public string ResultCode { get; set; }
        public string ResultTxt { get; set; }
        public string Timestamp { get; set; }
        public string ExtData { get; set; }
        public string SigFileName { get; set; }
    }   
}
