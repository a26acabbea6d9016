/*
 * Builds the XML reply to a payment-confirmation request, echoing the request's ids and storing
 * the given response code and text. The constructor leaves BalanceDue, CheckStatus and both
 * message lines unset. They must be assigned afterwards whenever the reply should carry them.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Resources;
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response
{
    /// <summary>
    /// XmlRoot fixes the serialized root name; XmlRootName returns the same text but is not
    /// serialized.
    /// </summary>
    [XmlRoot("PaymentConfirmationResponse")]
    public class PaymentConfirmationResponse : IPaymentConfirmationResponse
    {
        #region Parameters

        [XmlElement(ElementName = "APPID"), StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        /// <summary>
        /// BalanceDue is a decimal value type, so XmlSerializer always writes it, as 0 when it was
        /// never set. The string properties are omitted while they are null.
        /// </summary>
        [XmlElement(ElementName = "BalanceDue")]
        public decimal BalanceDue { get; set; }

        [XmlElement(ElementName = "CCTID"), StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        /// <summary>
        /// CheckStatus and the two message lines carry no length or Required rule, so validation
        /// accepts any text or null.
        /// </summary>
        [XmlElement(ElementName = "CheckStatus")]
        public string CheckStatus { get; set; }

        [XmlElement(ElementName = "MessageLine1")]
        public string MessageLine1 { get; set; }

        [XmlElement(ElementName = "MessageLine2")]
        public string MessageLine2 { get; set; }

        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "ResponseCode")]
        [Required(ErrorMessage = "Valid Response Code is required.")]
        [StringLength(5, ErrorMessage = "Response Code must be no longer than 5")]
        public string ResponseCode { get; set; }

        [XmlElement(ElementName = "ResponseText")]
        [Required(ErrorMessage = "Valid Response Text is required.")]
        [StringLength(75, ErrorMessage = "Response Code must be no longer than 75")]
        public string ResponseText { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        [XmlIgnore]
        public string XmlRootName => "PaymentConfirmationResponse";

        #endregion Parameters

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this constructor; all strings start null and BalanceDue starts at 0.
        /// </summary>
        public PaymentConfirmationResponse() { }

        public PaymentConfirmationResponse(IPaymentConfirmationRequest request, string responseCode, string responseText)
        {
            // A null request throws before anything is copied.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(IPaymentConfirmationRequest));
            }

            PosId = request.PosId;
            ApplicationId = request.ApplicationId;
            BeltetraId = request.BeltetraId;
            SessionId = request.SessionId;
            // Code and text are stored as given; no default success text replaces a blank value.
            ResponseCode = responseCode;
            ResponseText = responseText;
        }

        #endregion
    }
}
