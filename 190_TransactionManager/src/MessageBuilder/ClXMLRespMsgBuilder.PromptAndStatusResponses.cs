/*
 * Builds the reply strings for several prompt and status requests: email option, floor limit
 * override, signature status, cancel last transaction, store-card application, bypass screen, list
 * input and terminal status. Each public method fills its reply object from one of three sources:
 * the reply type's training-mode constructor, identity data that ObjTelbedorBELTETRAHelper parses
 * from the request together with the code and text passed in, or a ClGaldeNoResponse that
 * ParseResponse builds from the register reply. On the register path, fields newer than the
 * caller's spec version are then set to null by comparing the htSpecVersion entry for
 * GlobalVar.AESDKSpecVersion with the entry for a fixed version key. Every method passes its
 * object, the request and LOGFLAG.DEBUG to BuildGenericResponse. An exception anywhere is logged,
 * and the method returns an empty string. The methods only read shared state: the static
 * htSpecVersion table, the static log and the GlobalVar and AESDK_CONFIG settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Xml.Serialization;
using static TransactionManager.MessageBuilder.APIGetDetails;
using log4net;
using Newtonsoft.Json;
using ServiceManager.UtilityManager;
using TransactionManager.MessageBuilder;
using UtilityManager = ServiceManager.UtilityManager;

namespace TransactionManager.MessageBuilder
{
	public partial class ClXMLRespMsgBuilder : IDisposable
	{
		/// <summary>
		/// Builds the email option reply. In training mode, the reply comes from the type's
		/// training constructor. Without a register reply, it uses the identity data from the
		/// request and the code and text passed in. Otherwise, it uses the parsed register reply.
		/// Any failure is logged, and an empty string is returned.
		/// </summary>
		public string BuildEmailOptionResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
		{
			// The result is replaced only by the BuildGenericResponse output at the end, so an
			// exception at any earlier step leaves the empty string as the return value.
			string result = string.Empty;
			try
			{
				// A default instance is created first. The training branch replaces it with the
				// instance from the flagged constructor, while the other two branches fill this
				// one in place.
				EmailOptionResponse emailOptionResponse = new EmailOptionResponse();
				if (flgBuildTrainingModeResponse)
				{
					// The training branch skips request parsing and the spec version check, so
					// whatever fields the training constructor sets reach BuildGenericResponse
					// unchanged.
					emailOptionResponse = new EmailOptionResponse(flgBuildTrainingModeResponse);
				}
				else if (!flgIsBELTETRAResponse)
				{
					// Identity comes from the request text, so the reply repeats the caller's own
					// identifiers. If GetIdentityData throws or returns null, the property reads
					// fail, the outer catch logs the error, and the method returns an empty
					// string.
					IdentityData identityData = this.ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
					emailOptionResponse.APPID = identityData.AppID;
					emailOptionResponse.POSID = identityData.PosID;
					emailOptionResponse.CCTID = identityData.BeltetraID;
					// There is no register answer on this path, so the option code goes out empty,
					// and the outcome travels only in ResponseCode and ResponseText.
					emailOptionResponse.EmailOptionResponseCode = string.Empty;
					emailOptionResponse.ResponseCode = strResponseCode;
					emailOptionResponse.ResponseText = strResponseText;
					identityData = null;
				}
				else
				{
					// The fresh instance is replaced at once by the ParseResponse result. If that
					// result is null, the next line throws, and the outer catch returns an empty
					// string.
					ClGaldeNoResponse clGaldeNoResponse = new ClGaldeNoResponse();
					clGaldeNoResponse = this.ParseResponse(strBELTETRAResponse);
					emailOptionResponse.APPID = clGaldeNoResponse.APPID;
					emailOptionResponse.POSID = clGaldeNoResponse.POSID;
					emailOptionResponse.CCTID = clGaldeNoResponse.CCTID;
					emailOptionResponse.ResponseCode = clGaldeNoResponse.ResponseCode;
					emailOptionResponse.ResponseText = clGaldeNoResponse.ResponseText;
					// The register's answer to the email prompt is kept apart from the general
					// ResponseCode and goes in its own EmailOptionResponseCode field.
					emailOptionResponse.EmailOptionResponseCode = clGaldeNoResponse.EmailOptionResponse;
					// SessionId is copied before the version check so that the check below can
					// clear it for older callers.
					emailOptionResponse.SessionId = clGaldeNoResponse.SessionID;
					try
					{
						// SessionId is sent only from spec 6.128 on. If the spec version is empty,
						// the check is skipped and SessionId is kept. If the version is not in
						// htSpecVersion, the lookup fails, the error is logged, and SessionId is
						// also kept.
						if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
						{
							string key = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
							// The test compares the integers stored in htSpecVersion, not the
							// version strings themselves, so the order of versions is set by that
							// table. For example, if the current version's entry is smaller than
							// the entry for "6.128", SessionId is cleared. A value that is not a
							// valid integer makes int.Parse throw and ends in the catch below.
							if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.128"].ToString()))
							{
								emailOptionResponse.SessionId = null;
							}
						}
					}
					catch (Exception ex)
					{
						// Because the version check has its own catch, a failed lookup costs only
						// the SessionId trimming. The reply is still built and returned.
						TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in Spec Validations BuildEmilOptionResponse => " + ex.Message);
					}
					clGaldeNoResponse = null;
				}
				// All three branches meet here. BuildGenericResponse also receives the request, so
				// the final string is produced in one place for every source.
				result = this.BuildGenericResponse(emailOptionResponse, strRequest, LOGFLAG.DEBUG);
			}
			catch (Exception ex)
			{
				TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildEmailOptionResponse => " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Same three-way build as the email option reply, without an option code.
		/// </summary>
		public string BuildFloorLimitOverrideResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
		{
			string result = string.Empty;
			try
			{
				// Default instance for the identity and register paths. The training branch
				// discards it for the flagged constructor.
				FloorLimitOverrideResponse floorLimitOverrideResponse = new FloorLimitOverrideResponse();
				if (flgBuildTrainingModeResponse)
				{
					floorLimitOverrideResponse = new FloorLimitOverrideResponse(flgBuildTrainingModeResponse);
				}
				else if (!flgIsBELTETRAResponse)
				{
					// As in the other builders, a GetIdentityData failure or null result ends in
					// the outer catch with an empty return value.
					IdentityData identityData = this.ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
					floorLimitOverrideResponse.APPID = identityData.AppID;
					floorLimitOverrideResponse.POSID = identityData.PosID;
					floorLimitOverrideResponse.CCTID = identityData.BeltetraID;
					floorLimitOverrideResponse.ResponseCode = strResponseCode;
					floorLimitOverrideResponse.ResponseText = strResponseText;
					identityData = null;
				}
				else
				{
					ClGaldeNoResponse clGaldeNoResponse = new ClGaldeNoResponse();
					clGaldeNoResponse = this.ParseResponse(strBELTETRAResponse);
					floorLimitOverrideResponse.APPID = clGaldeNoResponse.APPID;
					floorLimitOverrideResponse.POSID = clGaldeNoResponse.POSID;
					floorLimitOverrideResponse.CCTID = clGaldeNoResponse.CCTID;
					floorLimitOverrideResponse.ResponseCode = clGaldeNoResponse.ResponseCode;
					floorLimitOverrideResponse.ResponseText = clGaldeNoResponse.ResponseText;
					// The SessionId trimming below applies only on this register path. The
					// identity path never sets a SessionId.
					floorLimitOverrideResponse.SessionId = clGaldeNoResponse.SessionID;
					try
					{
						if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
						{
							string key = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
							// Same htSpecVersion comparison against "6.128". A missing or
							// non-numeric entry throws into the inner catch, and SessionId stays
							// as copied.
							if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.128"].ToString()))
							{
								floorLimitOverrideResponse.SessionId = null;
							}
						}
					}
					catch (Exception ex)
					{
						// This inner catch is logged with a "Spec Validations" prefix, so log
						// entries tell a version lookup failure apart from a build failure.
						TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in Spec Validations BuildFloorLimitOverrideResponse => " + ex.Message);
					}
					clGaldeNoResponse = null;
				}
				// The floor limit reply goes through the same BuildGenericResponse call as every
				// other reply here.
				result = this.BuildGenericResponse(floorLimitOverrideResponse, strRequest, LOGFLAG.DEBUG);
			}
			catch (Exception ex)
			{
				TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildFloorLimitOverrideResponse => " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Same three-way build. Only the register reply path carries SignatureData.
		/// </summary>
		public string BuildGetSignatureStatusResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
		{
			string result = string.Empty;
			try
			{
				GetSignatureStatusResponse getSignatureStatusResponse = new GetSignatureStatusResponse();
				if (flgBuildTrainingModeResponse)
				{
					// Only the flag is passed to the training constructor. Any training signature
					// content comes from that constructor alone.
					getSignatureStatusResponse = new GetSignatureStatusResponse(flgBuildTrainingModeResponse);
				}
				else if (!flgIsBELTETRAResponse)
				{
					// On this path SignatureData is never set, so the reply carries only the
					// identity, code and text.
					IdentityData identityData = this.ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
					getSignatureStatusResponse.APPID = identityData.AppID;
					getSignatureStatusResponse.POSID = identityData.PosID;
					getSignatureStatusResponse.CCTID = identityData.BeltetraID;
					getSignatureStatusResponse.ResponseCode = strResponseCode;
					getSignatureStatusResponse.ResponseText = strResponseText;
					identityData = null;
				}
				else
				{
					ClGaldeNoResponse clGaldeNoResponse = new ClGaldeNoResponse();
					clGaldeNoResponse = this.ParseResponse(strBELTETRAResponse);
					getSignatureStatusResponse.APPID = clGaldeNoResponse.APPID;
					getSignatureStatusResponse.POSID = clGaldeNoResponse.POSID;
					getSignatureStatusResponse.CCTID = clGaldeNoResponse.CCTID;
					getSignatureStatusResponse.ResponseCode = clGaldeNoResponse.ResponseCode;
					getSignatureStatusResponse.ResponseText = clGaldeNoResponse.ResponseText;
					// SignatureData is copied from the parsed register reply as it stands, with no
					// version check. Only SessionId depends on the spec version.
					getSignatureStatusResponse.SignatureData = clGaldeNoResponse.SignatureData;
					getSignatureStatusResponse.SessionId = clGaldeNoResponse.SessionID;
					try
					{
						if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
						{
							string key = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
							// If the current version sorts below "6.128" in htSpecVersion,
							// SessionId is cleared, while SignatureData is kept whatever the
							// version.
							if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.128"].ToString()))
							{
								getSignatureStatusResponse.SessionId = null;
							}
						}
					}
					catch (Exception ex)
					{
						TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in Spec Validations BuildGetSignatureStatusResponse => " + ex.Message);
					}
					clGaldeNoResponse = null;
				}
				// Built the same way as the other prompt replies. A failure in
				// BuildGenericResponse is caught by the outer handler.
				result = this.BuildGenericResponse(getSignatureStatusResponse, strRequest, LOGFLAG.DEBUG);
			}
			catch (Exception ex)
			{
				TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildGetSignatureStatusResponse => " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Same three-way build. The training reply is also given the request text.
		/// </summary>
		public string BuildCancelLastTransResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
		{
			string result = string.Empty;
			try
			{
				CancelLastTransResponse cancelLastTransResponse = new CancelLastTransResponse();
				if (flgBuildTrainingModeResponse)
				{
					// Unlike most training replies here, this constructor also receives
					// strRequest. The other fields are left to that constructor.
					cancelLastTransResponse = new CancelLastTransResponse(flgBuildTrainingModeResponse, strRequest);
				}
				else if (!flgIsBELTETRAResponse)
				{
					// Identity path for a cancel reply: the code and text come from the caller,
					// not from the register.
					IdentityData identityData = this.ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
					cancelLastTransResponse.APPID = identityData.AppID;
					cancelLastTransResponse.POSID = identityData.PosID;
					cancelLastTransResponse.CCTID = identityData.BeltetraID;
					cancelLastTransResponse.ResponseCode = strResponseCode;
					cancelLastTransResponse.ResponseText = strResponseText;
					identityData = null;
				}
				else
				{
					ClGaldeNoResponse clGaldeNoResponse = new ClGaldeNoResponse();
					clGaldeNoResponse = this.ParseResponse(strBELTETRAResponse);
					cancelLastTransResponse.APPID = clGaldeNoResponse.APPID;
					cancelLastTransResponse.POSID = clGaldeNoResponse.POSID;
					cancelLastTransResponse.CCTID = clGaldeNoResponse.CCTID;
					cancelLastTransResponse.ResponseCode = clGaldeNoResponse.ResponseCode;
					cancelLastTransResponse.ResponseText = clGaldeNoResponse.ResponseText;
					// SessionId is set from the parsed reply and may be cleared by the version
					// check that follows.
					cancelLastTransResponse.SessionId = clGaldeNoResponse.SessionID;
					try
					{
						if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
						{
							string key = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
							// Same "6.128" cutoff as the other prompt replies. A lookup failure
							// keeps the SessionId and logs under the cancel method's name.
							if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.128"].ToString()))
							{
								cancelLastTransResponse.SessionId = null;
							}
						}
					}
					catch (Exception ex)
					{
						TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in Spec Validations BuildCancelLastTransResponse => " + ex.Message);
					}
					clGaldeNoResponse = null;
				}
				// The cancel reply goes through the shared BuildGenericResponse step like the
				// others.
				result = this.BuildGenericResponse(cancelLastTransResponse, strRequest, LOGFLAG.DEBUG);
			}
			catch (Exception ex)
			{
				TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildCancelLastTransResponse => " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Builds the store-card application reply. Without a register reply, every applicant and
		/// card field is sent as an empty string, so the reply has the same shape either way.
		/// </summary>
		public string BuildPLCCApplicationResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
		{
			string result = string.Empty;
			try
			{
				// The application reply has far more fields than the prompt replies. Fields this
				// method never assigns keep whatever the default constructor gives them.
				PLCCApplicationResponse plccapplicationResponse = new PLCCApplicationResponse();
				if (flgBuildTrainingModeResponse)
				{
					plccapplicationResponse = new PLCCApplicationResponse(flgBuildTrainingModeResponse);
				}
				else if (!flgIsBELTETRAResponse)
				{
					// On the identity path, ApplicantID, PreScreenId, the mobile and other
					// numbers, CardExpiryDate, the processor token fields, the rate and the
					// temporary limit fields are never assigned and keep their defaults.
					IdentityData identityData = this.ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
					plccapplicationResponse.APPID = identityData.AppID;
					plccapplicationResponse.POSID = identityData.PosID;
					plccapplicationResponse.CCTID = identityData.BeltetraID;
					// Each listed text field is set to an empty string, not left unset, so these
					// fields carry a value even when there is no register data.
					plccapplicationResponse.Header = string.Empty;
					plccapplicationResponse.KI = string.Empty;
					plccapplicationResponse.KIType = string.Empty;
					plccapplicationResponse.ReferenceNum = string.Empty;
					plccapplicationResponse.ApprovedCreditLimit = string.Empty;
					plccapplicationResponse.SecondaryCardValidationResultCode = string.Empty;
					plccapplicationResponse.PLCCResultCode = string.Empty;
					plccapplicationResponse.PLCCResultMessage = string.Empty;
					plccapplicationResponse.GaldeNoTicketNum = string.Empty;
					plccapplicationResponse.TransactionIdentifier = string.Empty;
					plccapplicationResponse.ApplicantFirstName = string.Empty;
					plccapplicationResponse.ApplicantMiddleName = string.Empty;
					plccapplicationResponse.ApplicantLastName = string.Empty;
					plccapplicationResponse.ApplicantCurrentAddress1 = string.Empty;
					plccapplicationResponse.ApplicantCurrentAddress2 = string.Empty;
					plccapplicationResponse.ApplicantCurrentCity = string.Empty;
					plccapplicationResponse.ApplicantState = string.Empty;
					plccapplicationResponse.ApplicantZip = string.Empty;
					plccapplicationResponse.CardType = string.Empty;
					plccapplicationResponse.BackgroundImage = string.Empty;
					plccapplicationResponse.SubCardType = string.Empty;
					plccapplicationResponse.CardIdentifier = string.Empty;
					// The caller's code and text are the only real content of a reply built
					// without a register answer.
					plccapplicationResponse.ResponseCode = strResponseCode;
					plccapplicationResponse.ResponseText = strResponseText;
					identityData = null;
				}
				else
				{
					ClGaldeNoResponse clGaldeNoResponse = new ClGaldeNoResponse();
					// The result code mapping below changes the parsed object itself, so it must
					// run before the fields are copied onto the reply.
					clGaldeNoResponse = this.ParseResponse(strBELTETRAResponse);
					// Sets PLCCResultMessage from the result code. Code 5 also turns ResponseCode
					// into 10002. Any other code keeps the message that came with the reply.
					if (clGaldeNoResponse.PLCCResultCode == "20001")
					{
						// The codes are matched exactly and case-sensitively. For example, "D"
						// maps to "Denial", while "d" or " 9" fall through and keep the message
						// that came with the reply.
						clGaldeNoResponse.PLCCResultMessage = "CALL FOR AUTH";
					}
					else if (clGaldeNoResponse.PLCCResultCode == "0")
					{
						clGaldeNoResponse.PLCCResultMessage = "Good Response";
					}
					else if (clGaldeNoResponse.PLCCResultCode == "D" || clGaldeNoResponse.PLCCResultCode == "9")
					{
						clGaldeNoResponse.PLCCResultMessage = "Denial";
					}
					else if (clGaldeNoResponse.PLCCResultCode == "5")
					{
						clGaldeNoResponse.ResponseCode = "10002";
						clGaldeNoResponse.PLCCResultMessage = "System unavailable(Offline)";
					}
					// Copying starts only after the result code mapping, so the reply sees the
					// mapped ResponseCode and PLCCResultMessage.
					plccapplicationResponse.APPID = clGaldeNoResponse.APPID;
					plccapplicationResponse.POSID = clGaldeNoResponse.POSID;
					plccapplicationResponse.CCTID = clGaldeNoResponse.CCTID;
					plccapplicationResponse.ResponseCode = clGaldeNoResponse.ResponseCode;
					plccapplicationResponse.ResponseText = clGaldeNoResponse.ResponseText;
					plccapplicationResponse.Header = clGaldeNoResponse.Header;
					plccapplicationResponse.KI = clGaldeNoResponse.KI;
					plccapplicationResponse.KIType = clGaldeNoResponse.KIType;
					plccapplicationResponse.ReferenceNum = clGaldeNoResponse.ReferenceNum;
					plccapplicationResponse.ApprovedCreditLimit = clGaldeNoResponse.ApprovedCreditLimit;
					plccapplicationResponse.SecondaryCardValidationResultCode = clGaldeNoResponse.SecondaryCardValidationResultCode;
					plccapplicationResponse.PLCCResultCode = clGaldeNoResponse.PLCCResultCode;
					plccapplicationResponse.PLCCResultMessage = clGaldeNoResponse.PLCCResultMessage;
					// The ticket number is copied from the parsed field WhizTicketNum into
					// GaldeNoTicketNum. The pairing is set by this assignment, not by matching
					// names.
					plccapplicationResponse.GaldeNoTicketNum = clGaldeNoResponse.WhizTicketNum;
					plccapplicationResponse.TransactionIdentifier = clGaldeNoResponse.TransactionIdentifier;
					plccapplicationResponse.ApplicantID = clGaldeNoResponse.ApplicantID;
					// The applicant fields are copied one to one from the parsed names (FirstName,
					// AddressLine1, StateCode and so on) to the reply's Applicant-prefixed names.
					plccapplicationResponse.ApplicantFirstName = clGaldeNoResponse.FirstName;
					plccapplicationResponse.ApplicantMiddleName = clGaldeNoResponse.MiddleName;
					plccapplicationResponse.ApplicantLastName = clGaldeNoResponse.LastName;
					plccapplicationResponse.ApplicantCurrentAddress1 = clGaldeNoResponse.AddressLine1;
					plccapplicationResponse.ApplicantCurrentAddress2 = clGaldeNoResponse.AddressLine2;
					plccapplicationResponse.ApplicantCurrentCity = clGaldeNoResponse.City;
					plccapplicationResponse.ApplicantState = clGaldeNoResponse.StateCode;
					plccapplicationResponse.ApplicantZip = clGaldeNoResponse.ZipCode;
					plccapplicationResponse.PreScreenId = clGaldeNoResponse.PreScreenId;
					plccapplicationResponse.ApplicantMobileNumber = clGaldeNoResponse.ApplicantMobileNumber;
					plccapplicationResponse.ApplicantOtherNumber = clGaldeNoResponse.ApplicantOtherNumber;
					// The card type is refined only by brand division 88 for PLC and by 176 or 177
					// for CBC. Other combinations pass through unchanged.
					if (Convert.ToString(clGaldeNoResponse.CardType) == "PLC")
					{
						// Example: CardType "PLC" with BrandDivisionNNumber "88" and
						// CardBrandIndicator "1" becomes "APC", and with indicator "2" it becomes
						// "LPC". Division "88" with indicator "3", or any other division, leaves
						// "PLC" unchanged.
						if (Convert.ToString(clGaldeNoResponse.BrandDivisionNNumber) == "88" && Convert.ToString(clGaldeNoResponse.CardBrandIndicator) == "1")
						{
							clGaldeNoResponse.CardType = "APC";
						}
						else if (Convert.ToString(clGaldeNoResponse.BrandDivisionNNumber) == "88" && Convert.ToString(clGaldeNoResponse.CardBrandIndicator) == "2")
						{
							clGaldeNoResponse.CardType = "LPC";
						}
					}
					else if (Convert.ToString(clGaldeNoResponse.CardType) == "CBC")
					{
						// For "CBC", only the division number counts. The CardBrandIndicator is
						// not checked. For example, division "176" gives "ACC" and "177" gives
						// "LCC".
						if (Convert.ToString(clGaldeNoResponse.BrandDivisionNNumber) == "176")
						{
							clGaldeNoResponse.CardType = "ACC";
						}
						else if (Convert.ToString(clGaldeNoResponse.BrandDivisionNNumber) == "177")
						{
							clGaldeNoResponse.CardType = "LCC";
						}
					}
					// The card type is copied only after the brand refinement above, so the reply
					// carries the refined value, not the raw one.
					plccapplicationResponse.CardType = clGaldeNoResponse.CardType;
					// The expiry date is read from the parsed field VC_CardExpiry.
					plccapplicationResponse.CardExpiryDate = clGaldeNoResponse.VC_CardExpiry;
					plccapplicationResponse.ProcessorToken = clGaldeNoResponse.ProcessorToken;
					plccapplicationResponse.ProcessorTokenRespCode = clGaldeNoResponse.ProcessorTokenRespCode;
					plccapplicationResponse.ProcessorTokenRespText = clGaldeNoResponse.ProcessorTokenRespText;
					plccapplicationResponse.AnnualPercentRate = clGaldeNoResponse.AnnualPercentRate;
					plccapplicationResponse.TemporaryLimit = clGaldeNoResponse.TemporaryLimit;
					plccapplicationResponse.TemporaryTxnsCount = clGaldeNoResponse.TemporaryTxnsCount;
					plccapplicationResponse.TemporaryMaxTxnsAmount = clGaldeNoResponse.TemporaryMaxTxnsAmount;
					plccapplicationResponse.ProcessorToken = clGaldeNoResponse.ProcessorToken;
					plccapplicationResponse.AnnualPercentRate = clGaldeNoResponse.AnnualPercentRate;
					plccapplicationResponse.TemporaryLimit = clGaldeNoResponse.TemporaryLimit;
					plccapplicationResponse.TemporaryTxnsCount = clGaldeNoResponse.TemporaryTxnsCount;
					plccapplicationResponse.TemporaryMaxTxnsAmount = clGaldeNoResponse.TemporaryMaxTxnsAmount;
					// The image, sub-type and identifier fields are copied here and may be cleared
					// again by the version steps below.
					plccapplicationResponse.BackgroundImage = clGaldeNoResponse.BackgroundImage;
					plccapplicationResponse.SubCardType = clGaldeNoResponse.SubCardType;
					plccapplicationResponse.CardIdentifier = clGaldeNoResponse.CardIdentifier;
					// The catch below is empty. If the version lookup or parse fails, every field
					// copied above is kept and nothing is logged.
					try
					{
						if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
						{
							string key = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
							// Drops fields in steps based on the caller's spec version. Below 6.9,
							// the expiry date, token reply fields and pre-screen fields are
							// removed. Below 6.129, the pre-screen, image, sub-type and identifier
							// fields are removed. Below 6.139, only the image, sub-type and
							// identifier fields are removed. The checks run from oldest to newest,
							// so only the first matching step applies.
							if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.9"].ToString()))
							{
								// The oldest step clears the largest set of fields.
								// ProcessorToken, AnnualPercentRate and the temporary limit, count
								// and amount fields are never cleared by any step.
								plccapplicationResponse.CardExpiryDate = null;
								plccapplicationResponse.ProcessorTokenRespCode = null;
								plccapplicationResponse.ProcessorTokenRespText = null;
								plccapplicationResponse.PreScreenId = null;
								plccapplicationResponse.BackgroundImage = null;
								plccapplicationResponse.SubCardType = null;
								plccapplicationResponse.CardIdentifier = null;
							}
							else if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.129"].ToString()))
							{
								// The middle step keeps the expiry date and the token reply code
								// and text, but clears the pre-screen, image, sub-type and
								// identifier fields.
								plccapplicationResponse.PreScreenId = null;
								plccapplicationResponse.BackgroundImage = null;
								plccapplicationResponse.SubCardType = null;
								plccapplicationResponse.CardIdentifier = null;
							}
							else if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.139"].ToString()))
							{
								// The newest step clears only the three card display fields. A
								// version at or above "6.139" in htSpecVersion keeps everything.
								plccapplicationResponse.BackgroundImage = null;
								plccapplicationResponse.SubCardType = null;
								plccapplicationResponse.CardIdentifier = null;
							}
						}
					}
					catch
					{
					}
					clGaldeNoResponse = null;
				}
				// The application reply is built by the same BuildGenericResponse call. A failure
				// here is logged under this method's name.
				result = this.BuildGenericResponse(plccapplicationResponse, strRequest, LOGFLAG.DEBUG);
			}
			catch (Exception ex)
			{
				TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildPLCCApplicationResponse=>> " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Same three-way build. The training reply is also given the request text.
		/// </summary>
		public string BuildByPassScreenResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
		{
			string result = string.Empty;
			try
			{
				ByPassScreenResponse byPassScreenResponse = new ByPassScreenResponse();
				if (flgBuildTrainingModeResponse)
				{
					// As with the cancel reply, the training constructor also receives strRequest.
					byPassScreenResponse = new ByPassScreenResponse(flgBuildTrainingModeResponse, strRequest);
				}
				else if (!flgIsBELTETRAResponse)
				{
					// The identity path fills only the identity, code and text. Other bypass
					// fields keep their defaults.
					IdentityData identityData = this.ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
					byPassScreenResponse.APPID = identityData.AppID;
					byPassScreenResponse.POSID = identityData.PosID;
					byPassScreenResponse.CCTID = identityData.BeltetraID;
					byPassScreenResponse.ResponseCode = strResponseCode;
					byPassScreenResponse.ResponseText = strResponseText;
					identityData = null;
				}
				else
				{
					ClGaldeNoResponse clGaldeNoResponse = new ClGaldeNoResponse();
					clGaldeNoResponse = this.ParseResponse(strBELTETRAResponse);
					byPassScreenResponse.APPID = clGaldeNoResponse.APPID;
					byPassScreenResponse.POSID = clGaldeNoResponse.POSID;
					byPassScreenResponse.CCTID = clGaldeNoResponse.CCTID;
					byPassScreenResponse.ResponseCode = clGaldeNoResponse.ResponseCode;
					byPassScreenResponse.ResponseText = clGaldeNoResponse.ResponseText;
					// SessionId is copied from the parsed reply and may be cleared by the "6.128"
					// check below.
					byPassScreenResponse.SessionId = clGaldeNoResponse.SessionID;
					try
					{
						if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
						{
							string key = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
							// If the current version's htSpecVersion entry is lower than the entry
							// for "6.128", SessionId is cleared. A missing key throws into the
							// inner catch.
							if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.128"].ToString()))
							{
								byPassScreenResponse.SessionId = null;
							}
						}
					}
					catch (Exception ex)
					{
						// A version check failure is logged with this method's name, and the reply
						// is still built with the SessionId as copied.
						TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in Spec Validations BuildByPassScreenResponse => " + ex.Message);
					}
					clGaldeNoResponse = null;
				}
				// The bypass reply goes through the shared build step like the others.
				result = this.BuildGenericResponse(byPassScreenResponse, strRequest, LOGFLAG.DEBUG);
			}
			catch (Exception ex)
			{
				TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildByPassScreenResponse => " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Same three-way build. No SessionId is copied here, so no spec version check is needed.
		/// </summary>
		public string BuildGetListInputResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
		{
			string result = string.Empty;
			try
			{
				// The list input reply carries no extra fields in any branch: only identity, code
				// and text, or what the training constructor sets.
				GetListInputResponse getListInputResponse = new GetListInputResponse();
				if (flgBuildTrainingModeResponse)
				{
					getListInputResponse = new GetListInputResponse(flgBuildTrainingModeResponse);
				}
				else if (!flgIsBELTETRAResponse)
				{
					// Identity path: the caller's code and text are sent with the identifiers
					// parsed from the request.
					IdentityData identityData = this.ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
					getListInputResponse.APPID = identityData.AppID;
					getListInputResponse.POSID = identityData.PosID;
					getListInputResponse.CCTID = identityData.BeltetraID;
					getListInputResponse.ResponseCode = strResponseCode;
					getListInputResponse.ResponseText = strResponseText;
					identityData = null;
				}
				else
				{
					ClGaldeNoResponse clGaldeNoResponse = new ClGaldeNoResponse();
					// Only identity, code and text are copied from the parsed register reply. Any
					// other parsed content is not used in this reply.
					clGaldeNoResponse = this.ParseResponse(strBELTETRAResponse);
					getListInputResponse.APPID = clGaldeNoResponse.APPID;
					getListInputResponse.POSID = clGaldeNoResponse.POSID;
					getListInputResponse.CCTID = clGaldeNoResponse.CCTID;
					getListInputResponse.ResponseCode = clGaldeNoResponse.ResponseCode;
					getListInputResponse.ResponseText = clGaldeNoResponse.ResponseText;
					clGaldeNoResponse = null;
				}
				// The list input reply is built by the same BuildGenericResponse call as the other
				// replies.
				result = this.BuildGenericResponse(getListInputResponse, strRequest, LOGFLAG.DEBUG);
			}
			catch (Exception ex)
			{
				// A failure here is logged with the text "Exception in BuildGetStatusResponse", so
				// log entries from this method carry that label rather than their own.
				TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildGetStatusResponse => " + ex.Message);
			}
			return result;
		}

		/// <summary>
		/// Builds the terminal status reply in one of three forms. In training mode it lists fixed
		/// system parameters. Without a register reply, it uses identity data from the request.
		/// Otherwise, it copies the register's status, parameters and diagnostics, matched to the
		/// caller's spec version. Returns an empty string if building fails.
		/// </summary>
		public string BuildGetStatusResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
		{
			string result = string.Empty;
			try
			{
				// The status reply has two parameter block properties, SystemParamters and
				// SystemParameters. Each branch below decides which of them is filled.
				GetStatusResponse getStatusResponse = new GetStatusResponse();
				if (flgBuildTrainingModeResponse)
				{
					// In training mode the spec version is read from the request itself, not from
					// GlobalVar.AESDKSpecVersion, which the other two branches use.
					getStatusResponse = new GetStatusResponse(flgBuildTrainingModeResponse, strRequest);
					try
					{
						// Starts empty, so a request that has neither the JSON tag nor the XML
						// element falls through to the configured version below.
						string strSpecVersion = string.Empty;
						if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
						{
							// With ISJSON set, the request is read as JSON and the version comes
							// from the tag ADSDKSPECVER. Otherwise the text between the XML
							// markers is used.
							strSpecVersion = ServiceManager.UtilityManager.GlobalVar.getJSONTagValue(strRequest, "ADSDKSPECVER");
						}
						else
						{
							strSpecVersion = ServiceManager.UtilityManager.GlobalVar.Between(strRequest, "<ADSDKSpecVer>", "</ADSDKSpecVer>");
						}
						// Uses the ADSDKSpecVer from the request (a JSON tag or an XML element,
						// depending on the configured format). If the request has none, the
						// configured ADSDKSPECVERSION is used instead. SpecVersionChanges turns
						// either value into the key looked up in htSpecVersion.
						strSpecVersion = ((!string.IsNullOrEmpty(strSpecVersion)) ? ServiceManager.UtilityManager.GlobalVar.SpecVersionChanges(strSpecVersion) : ServiceManager.UtilityManager.GlobalVar.SpecVersionChanges(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDKSPECVERSION));
						// The fixed parameter names for the training reply. They are paired by
						// index with parameterValues below.
						string[] parameterNames = new string[]
						{
							"OSVersion",
							"DUKPT Key Status",
							"ADE Key Status"
						};
						// The fixed training values. The loops below pair each with the name at
						// the same index, so the two arrays must stay in step.
						string[] parameterValues = new string[]
						{
							"306251000",
							"Present",
							"Present"
						};
						// For a training status reply, spec 6.124 and later use SystemParameters,
						// while earlier or unknown specs use SystemParamters. A version with no
						// entry in htSpecVersion throws, and the reply is sent without either
						// block.
						if (!string.IsNullOrEmpty(strSpecVersion))
						{
							// Example: if the request's version, after SpecVersionChanges, has an
							// htSpecVersion entry at least as large as the entry for "6.124", the
							// three pairs go into SystemParameters.LineItem, and SystemParamters
							// is not set.
							if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[strSpecVersion].ToString()) >= int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.124"].ToString()))
							{
								getStatusResponse.SystemParameters = new SystemParameters();
								getStatusResponse.SystemParameters.LineItem = new List<SystemItemConfig>();
								for (int i = 0; i < parameterValues.Length; i++)
								{
									// Builds one line item per pair: parameterNames supplies the parameter
									// name and parameterValues the value at the same index. The loop bound
									// is parameterValues.Length, so both arrays must keep the same length
									// and order, or a name is paired with the wrong value or
									// indexing runs past parameterNames.
									SystemItemConfig systemItemConfig = new SystemItemConfig();
									systemItemConfig.ParameterName = parameterNames[i];
									systemItemConfig.ParameterValue = parameterValues[i];
									getStatusResponse.SystemParameters.LineItem.Add(systemItemConfig);
								}
							}
							else
							{
								// For a version whose entry sorts below "6.124", the same three
								// pairs go into SystemParamters instead.
								getStatusResponse.SystemParamters = new SystemParamters();
								getStatusResponse.SystemParamters.LineItem = new List<SystemItemConfig>();
								for (int j = 0; j < parameterValues.Length; j++)
								{
									SystemItemConfig systemItemConfig2 = new SystemItemConfig();
									systemItemConfig2.ParameterName = parameterNames[j];
									systemItemConfig2.ParameterValue = parameterValues[j];
									getStatusResponse.SystemParamters.LineItem.Add(systemItemConfig2);
								}
							}
						}
						else
						{
							// Reached only when SpecVersionChanges returns an empty string. The
							// pairs then go into SystemParamters, the same as for an older spec.
							getStatusResponse.SystemParamters = new SystemParamters();
							getStatusResponse.SystemParamters.LineItem = new List<SystemItemConfig>();
							for (int k = 0; k < parameterValues.Length; k++)
							{
								SystemItemConfig systemItemConfig3 = new SystemItemConfig();
								systemItemConfig3.ParameterName = parameterNames[k];
								systemItemConfig3.ParameterValue = parameterValues[k];
								getStatusResponse.SystemParamters.LineItem.Add(systemItemConfig3);
							}
						}
					}
					catch (Exception ex)
					{
						// This catch covers the version read and the parameter blocks. The
						// training reply is still built with whatever the constructor and any
						// finished steps set.
						TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in TrainingMode BuildGetStatusResponse [Parameters] => " + ex.Message);
					}
				}
				else if (!flgIsBELTETRAResponse)
				{
					// Identity path: the reply carries the caller's code and text, with empty
					// status fields and this component's AESDKVersion.
					IdentityData identityData = this.ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
					getStatusResponse.APPID = identityData.AppID;
					getStatusResponse.POSID = identityData.PosID;
					getStatusResponse.CCTID = identityData.BeltetraID;
					// StatusType starts empty and is replaced only if a digit is found after
					// "StatusType=" in the request below.
					getStatusResponse.StatusType = string.Empty;
					getStatusResponse.BELTETRAScreenName = string.Empty;
					getStatusResponse.BELTETRAVersion = string.Empty;
					getStatusResponse.ResponseCode = strResponseCode;
					getStatusResponse.ResponseText = strResponseText;
					// AESDKVersion comes from GlobalVar on this path and on the register path
					// alike, never from the request.
					getStatusResponse.AESDKVersion = ServiceManager.UtilityManager.GlobalVar.GetAESDKVersion();
					// Both blocks start as empty objects. From spec 6.124 on, the step below swaps
					// the SystemParamters object for an empty SystemParameters one.
					getStatusResponse.SystemParamters = new SystemParamters();
					getStatusResponse.DiagnosticsStatus = new DiagnosticsStatus();
					try
					{
						// From spec 6.124 on, the status reply carries SystemParameters and the
						// SystemParamters object is set to null, so only one of the two blocks is
						// built. An AESDKSpecVersion missing from htSpecVersion makes the lookup
						// fail, and both steps are skipped after logging.
						if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion) && int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion].ToString()) >= int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.124"].ToString()))
						{
							getStatusResponse.SystemParameters = new SystemParameters();
							getStatusResponse.SystemParamters = null;
						}
						// Takes the single character that follows "StatusType=" (11 characters
						// long). If the marker is absent, IndexOf returns -1 and the read starts
						// at index 10 of the request, so a digit found there would be taken as the
						// status type. A request too short for either read throws, which the catch
						// below logs, and StatusType stays empty.
						string strStatusType = strRequest.Substring(strRequest.IndexOf("StatusType=") + 11, 1);
						if (!string.IsNullOrEmpty(strStatusType))
						{
							int statusType;
							// Only a single digit 0 to 9 is accepted; any other character leaves
							// StatusType as the empty string set above.
							if (int.TryParse(strStatusType, out statusType))
							{
								// The parsed digit is turned back into a string, so a read of "7"
								// is sent as "7".
								getStatusResponse.StatusType = Convert.ToString(statusType);
							}
						}
					}
					catch (Exception ex2)
					{
						TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in ADSDK Driven BuildGetStatusResponse [Parameters] => " + ex2.Message);
					}
					// When an older register application is detected, APPID, POSID and CCTID are
					// taken from the stored register request instead of the identity parsed from
					// strRequest, and replace the values set above. If that stored text does not
					// deserialize as GetStatusRequest, the exception ends the method through the
					// outer catch, and the method returns an empty string.
					if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED && !string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest))
					{
						// The serializer is built for GetStatusRequest only, so the stored
						// register request must be XML in that shape for the identity override to
						// work.
						XmlSerializer xmlSerializer = null;
						GetStatusRequest getStatusRequest = new GetStatusRequest();
						xmlSerializer = new XmlSerializer(typeof(GetStatusRequest));
						StringReader textReader = new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest);
						getStatusRequest = (GetStatusRequest)xmlSerializer.Deserialize(textReader);
						// These three values replace the identity parsed from strRequest. Code,
						// text, status type and the parameter blocks set above are left as they
						// are.
						getStatusResponse.APPID = getStatusRequest.APPID;
						getStatusResponse.POSID = getStatusRequest.POSID;
						getStatusResponse.CCTID = getStatusRequest.CCTID;
					}
					identityData = null;
				}
				else
				{
					// Register path: the parsed reply supplies status, screen name and version,
					// and SessionId, while AESDKVersion still comes from GlobalVar.
					ClGaldeNoResponse clGaldeNoResponse = new ClGaldeNoResponse();
					clGaldeNoResponse = this.ParseResponse(strBELTETRAResponse);
					getStatusResponse.APPID = clGaldeNoResponse.APPID;
					getStatusResponse.POSID = clGaldeNoResponse.POSID;
					getStatusResponse.CCTID = clGaldeNoResponse.CCTID;
					getStatusResponse.ResponseCode = clGaldeNoResponse.ResponseCode;
					getStatusResponse.ResponseText = clGaldeNoResponse.ResponseText;
					// StatusType is copied from the parsed reply as is, with none of the digit
					// check used on the identity path.
					getStatusResponse.StatusType = clGaldeNoResponse.StatusType;
					getStatusResponse.BELTETRAScreenName = clGaldeNoResponse.BELTETRAScreenName;
					getStatusResponse.BELTETRAVersion = clGaldeNoResponse.BELTETRAVersion;
					getStatusResponse.AESDKVersion = ServiceManager.UtilityManager.GlobalVar.GetAESDKVersion();
					// SessionId is copied here and checked against "6.128" in the block after the
					// parameter handling.
					getStatusResponse.SessionId = clGaldeNoResponse.SessionID;
					// Parameter and diagnostics blocks are copied only when the raw parameter data
					// names one of them. The checks look for the names SystemParamters and
					// SystemParameters, so both spellings are accepted.
					if (!string.IsNullOrEmpty(clGaldeNoResponse.JParamData) && (clGaldeNoResponse.JParamData.Contains("SystemParamters") || clGaldeNoResponse.JParamData.Contains("SystemParameters") || clGaldeNoResponse.JParamData.Contains("DiagnosticsStatus")))
					{
						try
						{
							// The fresh objects are replaced at once by the parsed ones, so if the
							// parsed DiagnosticsStatus or SystemParamters is null, the reply's
							// block is null too.
							getStatusResponse.DiagnosticsStatus = new DiagnosticsStatus();
							getStatusResponse.DiagnosticsStatus = clGaldeNoResponse.DiagnosticsStatus;
							getStatusResponse.SystemParamters = new SystemParamters();
							getStatusResponse.SystemParamters = clGaldeNoResponse.SystemParamters;
							// With no AESDKSpecVersion, control goes to the branch below, which
							// converts a parsed SystemParameters block into SystemParamters and
							// leaves SystemParameters unset.
							if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
							{
								// A SystemParamters block is moved to SystemParameters only from
								// spec 6.124 on. Serializing it to JSON and reading it back
								// converts between the two types, which works only while their
								// JSON shapes match. Below 6.124 it stays as SystemParamters.
								if (clGaldeNoResponse.JParamData.Contains("SystemParamters"))
								{
									string key = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
									if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key].ToString()) >= int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.124"].ToString()))
									{
										getStatusResponse.SystemParameters = new SystemParameters();
										// Example: for a parsed reply that names SystemParamters
										// and a version at or above "6.124", the block is
										// round-tripped through JSON into SystemParameters, and
										// the older property is cleared so that only one block
										// remains.
										getStatusResponse.SystemParameters = JsonConvert.DeserializeObject<SystemParameters>(JsonConvert.SerializeObject(clGaldeNoResponse.SystemParamters));
										getStatusResponse.SystemParamters = null;
									}
								}
								else if (clGaldeNoResponse.JParamData.Contains("SystemParameters"))
								{
									string key2 = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
									if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key2].ToString()) >= int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.124"].ToString()))
									{
										getStatusResponse.SystemParameters = new SystemParameters();
										// The parsed SystemParameters object is assigned directly,
										// with no JSON round trip, because it is already the newer
										// type.
										getStatusResponse.SystemParameters = clGaldeNoResponse.SystemParameters;
										getStatusResponse.SystemParamters = null;
									}
									else
									{
										// For a version below "6.124", a parsed SystemParameters
										// block is turned back into SystemParamters through JSON.
										// The SystemParamters value assigned above is replaced.
										getStatusResponse.SystemParamters = JsonConvert.DeserializeObject<SystemParamters>(JsonConvert.SerializeObject(clGaldeNoResponse.SystemParameters));
									}
								}
							}
							else if (clGaldeNoResponse.JParamData.Contains("SystemParameters"))
							{
								// Without a spec version, a parsed SystemParameters block is
								// always sent as SystemParamters, the same as for an older spec.
								getStatusResponse.SystemParamters = JsonConvert.DeserializeObject<SystemParamters>(JsonConvert.SerializeObject(clGaldeNoResponse.SystemParameters));
							}
						}
						catch (Exception ex3)
						{
							// The catch also handles a failed htSpecVersion lookup. If the reply
							// named SystemParameters, it falls back to the older SystemParamters
							// form, and the error is then logged as an invalid spec version.
							if (clGaldeNoResponse.JParamData.Contains("SystemParameters"))
							{
								getStatusResponse.SystemParamters = JsonConvert.DeserializeObject<SystemParamters>(JsonConvert.SerializeObject(clGaldeNoResponse.SystemParameters));
							}
							TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildGetStatusResponse as Invalid ADSDKSpecVer received  [Parameters] => " + ex3.Message);
						}
					}
					// The SessionId check runs whether or not the parameter blocks were handled
					// above, and it has its own catch, so a failure here affects only SessionId.
					try
					{
						if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
						{
							string key3 = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
							// If the current version's entry is below the entry for "6.128",
							// SessionId is cleared. A version missing from htSpecVersion throws
							// and is logged, and SessionId is kept.
							if (int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion[key3].ToString()) < int.Parse(TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.htSpecVersion["6.128"].ToString()))
							{
								getStatusResponse.SessionId = null;
							}
						}
					}
					catch (Exception ex4)
					{
						TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in Spec Validations BuildStatusResponse => " + ex4.Message);
					}
					clGaldeNoResponse = null;
				}
				// All three status forms end here. Only an exception outside the inner catches
				// makes the method return an empty string.
				result = this.BuildGenericResponse(getStatusResponse, strRequest, LOGFLAG.DEBUG);
			}
			catch (Exception ex5)
			{
				TransactionManager.MessageBuilder.ClXMLRespMsgBuilder.log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(LOGFLAG.DEBUG) + "Exception in BuildGetStatusResponse => " + ex5.Message);
			}
			return result;
		}
	}
}
