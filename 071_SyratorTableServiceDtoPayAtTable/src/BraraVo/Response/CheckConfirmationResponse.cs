/*
 * Defines the XML reply to a check-confirmation request. The constructor echoes the request's POS,
 * application, CCT and session ids and stores the caller's response code and text unchanged. The
 * DataAnnotations attributes bound lengths only when a validator is run over the object.
 * XmlSerializer does not enforce them, so a 21-character POSID would still serialize.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Resources;
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response
{
    /// <summary>
    /// With no XmlRoot attribute, XmlSerializer names the root element after the class, which
    /// matches the XmlRootName value.
    /// </summary>
    public class CheckConfirmationResponse : ICheckConfirmationResponse
    {
        #region Paramters

        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        /// <summary>
        /// APPID and CCTID carry no Required attribute, so validation accepts them as null, as
        /// happens when the request left them empty.
        /// </summary>
        [XmlElement(ElementName = "APPID"), StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID"), StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        [XmlElement(ElementName = "ResponseCode")]
        [Required(ErrorMessage = "Valid Response Code is required.")]
        [StringLength(5, ErrorMessage = "Response Code must be no longer than 5")]
        public string ResponseCode { get; set; }

        [XmlElement(ElementName = "ResponseText")]
        [Required(ErrorMessage = "Valid Response Text is required.")]
        [StringLength(75, ErrorMessage = "Response Code must be no longer than 75")]
        public string ResponseText { get; set; }

        [XmlIgnore]
        public string XmlRootName => "CheckConfirmationResponse";

        #endregion Paramters

        #region Constructors

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to deserialize; it leaves every
        /// property null.
        /// </summary>
        public CheckConfirmationResponse() { }

        public CheckConfirmationResponse(ICheckConfirmationRequest request, string responseCode, string responseText)
        {
            // A null request throws before any property is assigned, so no half-filled response is
            // ever returned.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(ICheckConfirmationRequest));
            }

            PosId = request.PosId;
            ApplicationId = request.ApplicationId;
            BeltetraId = request.BeltetraId;
            SessionId = request.SessionId;
            ResponseCode = responseCode;
            ResponseText = responseText;
        }

        #endregion
    }
}
