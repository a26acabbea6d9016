/*
 * Builds the XML reply to a get-config request, describing a login prompt, search options,
 * configuration flags and split choices. The constructor echoes the request's session, POS,
 * application and CCT ids, then fills every nested model with fixed values; only the PIN length
 * bounds come from the caller. Numeric settings are written as decimal strings through ToString,
 * and flag texts come from enum Description attributes through EnumsNET. ResponseCode and
 * ResponseText start empty, so a caller that runs DataAnnotations validation must set them first,
 * because Required rejects empty strings by default.
 */
using Syrator.TableService.Dto.PayAtTable.BraraVo.Enums;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Interfaces;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Resources;
using Syrator.TableService.Dto.PayAtTable.BraraVo.Response.Model;
using EnumsNET;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Response
{
    /// <summary>
    /// The XmlRoot attribute fixes the serialized root name; XmlRootName returns the same text but
    /// is ignored by XmlSerializer.
    /// </summary>
    [XmlRoot("GetConfigResponse")]
    public class GetConfigResponse : IGetConfigResponse
    {
        #region Parameters

        [XmlElement(ElementName = "ResponseCode")]
        [Required(ErrorMessage = "ResponseCode is required")]
        [StringLength(5, ErrorMessage = "ResponseCode length must be no longer than 5")]
        public string ResponseCode { get; set; }

        [XmlElement(ElementName = "ResponseText")]
        [Required(ErrorMessage = "ResponseText is required")]
        [StringLength(75, ErrorMessage = "ResponseText length must be no longer than 75")]
        public string ResponseText { get; set; }

        /// <summary>
        /// 0 here is what the constructor sends.
        /// </summary>
        [XmlElement(ElementName = "AllowCancel")]
        [Required(ErrorMessage = "AllowCancel is required")]
        [Range(0, 9, ErrorMessage = "AllowCancel length must be no longer than 1")]
        public short AllowCancellation { get; set; }

        [XmlElement(ElementName = "POSID")]
        [Required(ErrorMessage = "POSID is required")]
        [StringLength(20, ErrorMessage = "POSID length must be no longer than 20")]
        public string PosId { get; set; }

        [XmlElement(ElementName = "APPID"), StringLength(10, ErrorMessage = "APPID length must be no longer than 10")]
        public string ApplicationId { get; set; }

        [XmlElement(ElementName = "CCTID"), StringLength(25, ErrorMessage = "CCTID length must be no longer than 25")]
        public string BeltetraId { get; set; }

        /// <summary>
        /// LoginInfo, SearchOption, Configuration and SplitOptions carry no validation attributes,
        /// and DataAnnotations validation does not descend into nested objects on its own.
        /// </summary>
        [XmlElement(ElementName = "LoginInfo")]
        public LoginInfoModel LoginInfo { get; set; }

        [XmlElement(ElementName = "SearchOptions")]
        public SearchOptionsModel SearchOption { get; set; }

        [XmlElement(ElementName = "Configurations")]
        public ConfigurationsModel Configuration { get; set; }

        [XmlElement(ElementName = "SessionId")]
        [Required(ErrorMessage = "SessionId is required")]
        [StringLength(40, ErrorMessage = "SessionId length must be no longer than 40")]
        public string SessionId { get; set; }

        [XmlElement(ElementName = "SplitOptions")]
        public SplitOptionsModel SplitOptions { get; set; }

        [XmlIgnore]
        public string XmlRootName => "GetConfigResponse";

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every property null or zero for XmlSerializer; only the other constructor builds
        /// the nested models.
        /// </summary>
        public GetConfigResponse() { }

        public GetConfigResponse(IGetConfigRequest request, int minPinLength, int maxPinLength)
        {
            if (request == null)
            {
                // A null request throws before any model is built.
                throw new ArgumentNullException(nameof(IGetConfigRequest));
            }
            // SessionId, POSID, APPID and CCTID are copied from the request.
            SessionId = request.SessionId;
            PosId = request.PosId;
            ApplicationId = request.ApplicationId;
            BeltetraId = request.BeltetraId;
            // Exactly one prompt is sent: type "2", format "1", a 140 screen time-out, OK and
            // Cancel buttons, and input bounds taken from the arguments. For example, 4 and 6
            // become "4" and "6".
            LoginInfo = new LoginInfoModel
            {
                Prompts = new List<PromptModel>
                {
                    new PromptModel
                    {
                        Type = 2.ToString(),
                        HeaderText = Messages.LoginHeaderText,
                        MessageLine1 = Messages.LoginMessageLineOne,
                        MessageLine2 = String.Empty,
                        ButtonText1 = Messages.ButtonOkText,
                        ButtonText2 = Messages.ButtonCancelText,
                        ButtonText3 = String.Empty,
                        Format = 1.ToString(),
                        ScreenTimeOut = 140.ToString(),
                        MinimumInputLength = minPinLength.ToString(),
                        MaximumInputLength = maxPinLength.ToString()
                    }
                }
            };
            // The search screen offers a single option, id "3". Its button text is the enum member
            // name from OptionTypes.Table.ToString(), and it accepts 0 to 30 characters in format
            // "0".
            SearchOption = new SearchOptionsModel
            {
                SearchHeaderText = Messages.SearchHeaderText,
                SearchMessageLine1 = Messages.SearchMessageLineOne,
                SearchScreenTimeOut = 140.ToString(),
                Options = new SearchOptionsOptionsModel
                {
                    Options = new List<SearchOptionsOptionModel>
                    {
                        new SearchOptionsOptionModel
                        {
                            OptionId = 3.ToString(),
                            SearchButtonText = OptionTypes.Table.ToString(),
                            HeaderText = Messages.SearchByTableHeaderText,
                            MessageLine1 = Messages.SearchByTableMessageLineOne,
                            MessageLine2 = String.Empty,
                            ButtonText1 = Messages.ButtonOkText,
                            ButtonText2 = Messages.ButtonCancelText,
                            ButtonText3 = String.Empty,
                            MinimumInputLength = 0.ToString(),
                            MaximumInputLength = 30.ToString(),
                            Format = 0.ToString(),
                            ScreenTimeOut = 140.ToString()
                        }
                    }
                }
            };

            // EnumsNET's AsString with EnumFormat.Description returns the text of each member's
            // Description attribute, not its name. Editing those attributes therefore changes what
            // is sent for the AVS and signature flags. Tip eligibility is fixed at "0".
            Configuration = new ConfigurationsModel
            {
                TipEligible = 0.ToString(),
                KeyedEntryAVSFlag = EnumsNET.Enums.AsString(KeyedEntryAvsFlagTypes.NoPrompt, EnumFormat.Description),
                SignatureFlag = EnumsNET.Enums.AsString(SignatureFlagTypes.Prompt, EnumFormat.Description)
            };

            // Three split options are listed in order. Types "0", "1" and "2" pair with the All,
            // Even and Custom descriptions, and each is marked with the Enabled description.
            SplitOptions =
                new SplitOptionsModel
                {
                    SplitOptions = new List<SplitOptionModel>()
                    {
                        new SplitOptionModel
                        {
                            SplitType = 0.ToString(),
                            ButtonText = EnumsNET.Enums.AsString(SplitTypeTypes.All, EnumFormat.Description),
                            IsEnabled = EnumsNET.Enums.AsString(SplitIsEnabledTypes.Enabled, EnumFormat.Description)
                        },
                        new SplitOptionModel
                        {
                            SplitType = 1.ToString(),
                            ButtonText = EnumsNET.Enums.AsString(SplitTypeTypes.Even, EnumFormat.Description),
                            IsEnabled = EnumsNET.Enums.AsString(SplitIsEnabledTypes.Enabled, EnumFormat.Description)
                        },
                        new SplitOptionModel
                        {
                            SplitType = 2.ToString(),
                            ButtonText = EnumsNET.Enums.AsString(SplitTypeTypes.Custom, EnumFormat.Description),
                            IsEnabled = EnumsNET.Enums.AsString(SplitIsEnabledTypes.Enabled, EnumFormat.Description)
                        }
                    }
                };

            // These are left empty rather than null, so XmlSerializer still writes both elements,
            // as empty elements.
            ResponseCode = String.Empty;
            ResponseText = String.Empty;
            // Zero lies inside the Range(0, 9) rule on AllowCancellation.
            AllowCancellation = 0;
        }

        #endregion
    }
}
