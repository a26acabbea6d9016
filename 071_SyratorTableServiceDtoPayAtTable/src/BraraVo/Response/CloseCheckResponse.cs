/*
 * Builds the XML reply to a close-check request by echoing the request's ids, storing the given
 * response code and choosing the response text. A blank error message yields the shared success
 * text rather than an empty string.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Resources;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response
{
    public class CloseCheckResponse : ICloseCheckResponse
    {
        #region Parameters

        [XmlElement(ElementName = "APPID"), StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID"), StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        // POSID for the transaction
        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "ResponseCode")]
        [Required(ErrorMessage = "ResponseCode is required")]
        [StringLength(5, ErrorMessage = "ResponseCode length must be no longer than 5")]
        public string ResponseCode { get; set; }

        [XmlElement(ElementName = "ResponseText")]
        [Required(ErrorMessage = "ResponseText is required")]
        [StringLength(75, ErrorMessage = "ResponseText length must be no longer than 75")]
        public string ResponseText { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        /// <summary>
        /// This property is get-only, so XmlSerializer does not write it as an element even without
        /// XmlIgnore.
        /// </summary>
        public string XmlRootName => "CloseCheckResponse";

        #endregion Parameters

        #region Constructors

        public CloseCheckResponse() { }

        /// <summary>
        /// Expects a non-null request, because its properties are read directly.
        /// </summary>
        public CloseCheckResponse(ICloseCheckRequest request, string responseCode, string errorMessage)
        {
            ApplicationId = request.ApplicationId;
            PosId = request.PosId;
            BeltetraId = request.BeltetraId;
            SessionId = request.SessionId;
            ResponseCode = responseCode;
            // Null, empty and whitespace-only text all fall back to Messages.ResponseSuccess. For
            // example, errorMessage "  " gives the success text, while "Check not found" is kept
            // as is. The response code is stored unchanged in both cases.
            ResponseText = !string.IsNullOrWhiteSpace(errorMessage)
                ? errorMessage
                : Messages.ResponseSuccess;
        }

        #endregion
    }
}
