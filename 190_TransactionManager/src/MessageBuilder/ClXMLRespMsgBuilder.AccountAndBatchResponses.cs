/*
 * Turns a BELTETRA reply into the XML reply string for several request types: account lookup,
 * stored batch, WIC card, batch upload, return amount, cash-back limit, customer ID, restart and
 * calibrate. Every builder takes one of three paths. Training mode uses the type's bool
 * constructor. When the BELTETRA is not active, the reply is filled from identity values in the
 * POS request plus a result code and text supplied by the caller. Otherwise, ParseResponse parses
 * the BELTETRA reply and its values are copied field by field. In that last path, most builders
 * then set to null any field newer than GlobalVar.AESDKSpecVersion, comparing the integer ordinals
 * held in the shared htSpecVersion table. The finished object always goes to BuildGenericResponse
 * with the original request, and any exception is logged and becomes an empty string.
 */
using AESDK.AES;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using log4net;
using ServiceManager;
using ServiceManager.UtilityManager;

namespace TransactionManager.MessageBuilder
{
    public partial class ClXMLRespMsgBuilder : IDisposable
    {
        #region Build Get Account Lookup Response        

        /// <summary>
        /// Builds the account lookup reply in one of three ways: a training-mode instance, a
        /// placeholder when the BELTETRA is not active, or a parse of the BELTETRA reply. If anything throws,
        /// the error is logged and an empty string is returned, so callers must handle an empty
        /// result.
        /// </summary>
        public string BuildGetAccountLookupResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // The reply stays empty until BuildGenericResponse returns, so every exception caught
            // by the outer handler leaves the caller with an empty string.
            string strFinalResponse = string.Empty;
            // One helper instance serves every account and rewards record in the BELTETRA branch.
            // The training and placeholder branches never call it.
            ResponseMessageHelper respMsgHelper = new ResponseMessageHelper();
            try
            {
                // A default instance is created up front so both non-training branches can fill it
                // one property at a time. The training branch replaces it entirely.
                GetAccountLookupResponse getAccountLookupResponse = new GetAccountLookupResponse();
                string strAccountLookupAttribues = string.Empty;

                // Training mode builds its reply entirely through the type's bool constructor and
                // ignores the request and the BELTETRA reply.
                if (flgBuildTrainingModeResponse)
                {
                    // Nothing else touches this instance before serialization, so no spec version
                    // filtering is applied to a training reply.
                    getAccountLookupResponse = new GetAccountLookupResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {

                   
                    // Identity values are taken from the POS request because there is no terminal
                    // reply to read them from.
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);

                    // The request's BeltetraID is written to CCTID, the same property that the
                    // BELTETRA branch fills from the parsed reply's CCTID.
                    getAccountLookupResponse.APPID = objIdentityData.AppID;
                    getAccountLookupResponse.POSID = objIdentityData.PosID;
                    getAccountLookupResponse.CCTID = objIdentityData.BeltetraID;
                    // The result code and text come from the caller's parameters here, because
                    // there is no BELTETRA reply to supply them.
                    getAccountLookupResponse.ResponseCode = strResponseCode;
                    getAccountLookupResponse.ResponseText = strResponseText;
                    // Every placeholder field is set to string.Empty rather than left null, so the
                    // serialized reply still contains each element, only empty. This keeps the
                    // shape of a real lookup reply when no terminal answered.
                    getAccountLookupResponse.AccountAttributes = new AccountAttributes();
                    getAccountLookupResponse.Header = string.Empty;
                    getAccountLookupResponse.LookupType = string.Empty;
                    getAccountLookupResponse.ProcessorResponseCode = string.Empty;
                    getAccountLookupResponse.TransactionIdentifier = string.Empty;
                    getAccountLookupResponse.AuthorizationID = string.Empty;

                    // The list receives exactly one account, so the serialized placeholder shows a
                    // single Account element with empty children.
                    getAccountLookupResponse.AccountAttributes.Account = new List<Account>();
                    // Only the properties set below are emptied. Others, such as ExpiryDate or
                    // RewardsCardDetails, keep whatever the Account constructor gives them, so how
                    // they serialize depends on that constructor.
                    Account objAccount = new Account();
                    objAccount.CardToken = string.Empty;
                    objAccount.CardType = string.Empty;
                    objAccount.KI = string.Empty;
                    objAccount.KIType = string.Empty;
                    objAccount.FirstName = string.Empty;
                    objAccount.MiddleName = string.Empty;
                    objAccount.LastName = string.Empty;
                    objAccount.AddressLine1 = string.Empty;
                    objAccount.AddressLine2 = string.Empty;
                    objAccount.AddressLine3 = string.Empty;
                    objAccount.City = string.Empty;
                    objAccount.StateCode = string.Empty;
                    objAccount.Country = string.Empty;
                    objAccount.ZipCode = string.Empty;
                    objAccount.HomePhone = string.Empty;
                    objAccount.BusinessPhone = string.Empty;
                    objAccount.Email = string.Empty;
                    objAccount.CreditLimit = string.Empty;
                    objAccount.InCircleLevel = string.Empty;
                    objAccount.PreScreenId = string.Empty;
                    objAccount.CurrentMinAmountDue = string.Empty;
                    objAccount.MinPaymentDueDate = string.Empty;
                    objAccount.CustomerIdentifier = string.Empty;
                    objAccount.CustomerServicePhone = string.Empty;
                    objAccount.CustomerServiceExt = string.Empty;
                    objAccount.CardIdentifier = string.Empty;
                    objAccount.SubCardType = string.Empty;                    

                    // The placeholder is added only after all of its fields are set, and it is the
                    // only account in this branch.
                    getAccountLookupResponse.AccountAttributes.Account.Add(objAccount);
                    objIdentityData = null;
                }
                else
                {
                    // The new instance is replaced at once by the result of ParseResponse. It only
                    // gives the variable a value before that call.
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // ParseResponse reads the whole reply, but only its header-level fields are
                    // used here. Accounts are parsed again from the raw text further down.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);

                    // In this branch, identity comes from the BELTETRA reply and not from the POS
                    // request, so strRequest is used only for serialization.
                    getAccountLookupResponse.APPID = objClGaldeNoResponse.APPID;
                    getAccountLookupResponse.POSID = objClGaldeNoResponse.POSID;
                    getAccountLookupResponse.CCTID = objClGaldeNoResponse.CCTID;
                    getAccountLookupResponse.Header = objClGaldeNoResponse.Header;
                    getAccountLookupResponse.LookupType = objClGaldeNoResponse.LookupType;
                    getAccountLookupResponse.ProcessorResponseCode = objClGaldeNoResponse.ProcessorResponseCode;
                    // The device's own result code and text are used here, and the strResponseCode
                    // and strResponseText parameters are ignored.
                    getAccountLookupResponse.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    getAccountLookupResponse.ResponseText = objClGaldeNoResponse.ResponseText;
                    getAccountLookupResponse.TransactionIdentifier = objClGaldeNoResponse.TransactionIdentifier;
                    getAccountLookupResponse.AuthorizationID = objClGaldeNoResponse.AuthorizationID;
                    // The container and an empty list exist before any splitting, so the reply
                    // always holds an AccountAttributes element, even when no account record is
                    // found.
                    getAccountLookupResponse.AccountAttributes = new AccountAttributes();
                    getAccountLookupResponse.AccountAttributes.Account = new List<Account>();

                    // The separator character is turned into a one-character string so that
                    // Contains and Regex.Split can take it as text. A reply with no 0x1E is
                    // treated as a header alone.
                    if (strBELTETRAResponse.Contains(Convert.ToChar(0x1E) + string.Empty))
                    {
                        // Records are separated by 0x1E, and item 0 is the header part already
                        // read by ParseResponse, so accounts start at index 1. For example,
                        // "H<1E>A1<1D>R1<1D>R2<1E>A2" gives two accounts: A1 with two rewards
                        // cards and A2 with an empty rewards list.
                        string[] strDataItemsxxxx = Regex.Split(strBELTETRAResponse.ToString(), Convert.ToChar(0x1E) + string.Empty);

                        // If there is no 0x1E at all, this loop never runs and the reply carries
                        // an empty Account list, not the placeholder account.
                        for (int dataItems = 1; dataItems < strDataItemsxxxx.Length; dataItems++)
                        {
                            // A new result object is created for each record, so values parsed for
                            // one account never carry into the next.
                            ClGaldeNoResponse objClGaldeNoResponse1 = new ClGaldeNoResponse();
                            // The full account segment, including its rewards entries after 0x1D,
                            // goes to the parser. Those entries are split out and parsed again on
                            // their own below.
                            objClGaldeNoResponse1 = respMsgHelper.ParseAccountLookupResponse(strDataItemsxxxx[dataItems]);

                            // The whole BELTETRA reply is passed alongside the parsed record, so the
                            // customization can read values outside this account's segment.
                            Account account = respMsgHelper.GetAccountLookupValuesCustomization(objClGaldeNoResponse1, strBELTETRAResponse);

                            // Inside one account record, 0x1D separates the account's own fields
                            // (item 0) from each rewards card entry (items 1 and up).
                            string[] strDataItemsss = Regex.Split(strDataItemsxxxx[dataItems].ToString(), Convert.ToChar(0x1D) + string.Empty);

                            // Regex.Split always returns at least one element, so this holds every
                            // time. Each account therefore gets a RewardsCardDetails object, even
                            // when its list stays empty.
                            if (strDataItemsss.Length != 0)
                            {
                                // This new container replaces anything that
                                // GetAccountLookupValuesCustomization may have put on the
                                // account's RewardsCardDetails.
                                account.RewardsCardDetails = new RewardsCardDetails();
                                account.RewardsCardDetails.RewardsCardDetail = new List<RewardsCardDetail>();

                                // Index 0 is the account's own field block, already parsed above,
                                // so rewards entries start at 1. An account segment with no 0x1D
                                // keeps an empty rewards list.
                                for (int dataItemsss = 1; dataItemsss < strDataItemsss.Length; dataItemsss++)
                                {
                                    ClGaldeNoResponse objGaldeNoResponse2 = new ClGaldeNoResponse();
                                    // Each rewards entry is parsed by itself and cannot see the
                                    // fields of the account it belongs to.
                                    objGaldeNoResponse2 = respMsgHelper.ParseAccountLookupResponse(strDataItemsss[dataItemsss]);

                                    RewardsCardDetail rewardCardValues = respMsgHelper.RewardCardValuesForCustomization(objGaldeNoResponse2);
                                    // Rewards cards are added in the order they appear in the
                                    // segment, and duplicates are kept.
                                    account.RewardsCardDetails.RewardsCardDetail.Add(rewardCardValues);
                                }
                            }

                            #region SPEC OLD VERSIONS Validations
                            // The version check runs per account, after rewards parsing, so
                            // RewardsCardDetails built above can still be dropped for old specs.
                            // Any exception here, such as a spec string missing from htSpecVersion
                            // or a non-numeric value, is swallowed silently and the account is
                            // added with every field kept.
                            try
                            {
                                // When no spec version is configured, every check is skipped and
                                // the account keeps all its fields, including the header-level
                                // ones.
                                if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                                {
                                    string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                                    // htSpecVersion maps a version string to an integer ordinal,
                                    // and the ordinals are compared, not the version text. The
                                    // branches run in ascending order and the first match wins, so
                                    // each branch nulls only the fields added at or after the next
                                    // threshold. For example, a spec whose ordinal lies between
                                    // those of 6.115 and 6.129 loses PreScreenId through
                                    // SubCardType but keeps OpenDate. Setting a property to null
                                    // makes XmlSerializer leave out its element, unlike
                                    // string.Empty, which still writes an empty element.
                                    if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.8"].ToString()))//6.8
                                    {
                                        // Below the 6.8 ordinal the widest set is dropped:
                                        // ExpiryDate, the temporary limit and points fields, and
                                        // the whole rewards block built above.
                                        account.ExpiryDate = null;
                                        account.ProcessorTokenRespCode = null;
                                        account.TemporaryLimit = null;
                                        account.TemporaryTxnsCount = null;
                                        account.TemporaryMaxTxnsAmount = null;
                                        account.CurrentPointsBalance = null;
                                        account.PointsToNextRewardsCard = null;
                                        account.RewardsCardDetails = null;
                                        account.CardLevelIndicator = null;
                                        account.OpenDate = null;
                                        account.PreScreenId = null;
                                        account.CurrentMinAmountDue = null;
                                        account.MinPaymentDueDate = null;
                                        account.CustomerIdentifier = null;
                                        account.CustomerServicePhone = null;
                                        account.CustomerServiceExt = null;
                                        account.CardIdentifier = null;
                                        account.SubCardType = null;
                                        // These header-level fields are reset inside the account
                                        // loop. Setting them again for each account gives the same
                                        // result.
                                        getAccountLookupResponse.TransactionIdentifier = null;
                                        getAccountLookupResponse.AuthorizationID = null;
                                    }
                                    else if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.113"].ToString()))
                                    {
                                        // Between the 6.8 and 6.113 ordinals, ExpiryDate, the
                                        // temporary limit fields, the points fields and
                                        // RewardsCardDetails are kept, and CardLevelIndicator and
                                        // the fields after it are dropped.
                                        account.CardLevelIndicator = null;
                                        account.OpenDate = null;
                                        account.PreScreenId = null;
                                        account.CurrentMinAmountDue = null;
                                        account.MinPaymentDueDate = null;
                                        account.CustomerIdentifier = null;
                                        account.CustomerServicePhone = null;
                                        account.CustomerServiceExt = null;
                                        account.CardIdentifier = null;
                                        account.SubCardType = null;
                                        getAccountLookupResponse.TransactionIdentifier = null;
                                        getAccountLookupResponse.AuthorizationID = null;
                                    }
                                    else if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.115"].ToString()))
                                    {

                                        // Between the 6.113 and 6.115 ordinals, CardLevelIndicator
                                        // survives as well, and the drop starts at OpenDate.
                                        account.OpenDate = null;
                                        account.PreScreenId = null;
                                        account.CurrentMinAmountDue = null;
                                        account.MinPaymentDueDate = null;
                                        account.CustomerIdentifier = null;
                                        account.CustomerServicePhone = null;
                                        account.CustomerServiceExt = null;
                                        account.CardIdentifier = null;
                                        account.SubCardType = null;
                                        getAccountLookupResponse.TransactionIdentifier = null;
                                        getAccountLookupResponse.AuthorizationID = null;
                                    }
                                    else if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.129"].ToString()))
                                    {

                                        // Between the 6.115 and 6.129 ordinals, OpenDate is kept
                                        // too.
                                        account.PreScreenId = null;
                                        account.CurrentMinAmountDue = null;
                                        account.MinPaymentDueDate = null;
                                        account.CustomerIdentifier = null;
                                        account.CustomerServicePhone = null;
                                        account.CustomerServiceExt = null;
                                        account.CardIdentifier = null;
                                        account.SubCardType = null;
                                        getAccountLookupResponse.TransactionIdentifier = null;
                                        getAccountLookupResponse.AuthorizationID = null;
                                    }

                                    else if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.139"].ToString()))
                                    {
                                       

                                        // Between the 6.129 and 6.139 ordinals, PreScreenId is
                                        // also kept, and the drop starts at CurrentMinAmountDue.
                                        account.CurrentMinAmountDue = null;
                                        account.MinPaymentDueDate = null;
                                        account.CustomerIdentifier = null;
                                        account.CustomerServicePhone = null;
                                        account.CustomerServiceExt = null;
                                        account.CardIdentifier = null;
                                        account.SubCardType = null;
                                        getAccountLookupResponse.TransactionIdentifier = null;
                                        getAccountLookupResponse.AuthorizationID = null;
                                    }
                                    else if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.140"].ToString()))
                                    {
                                        

                                        // Between the 6.139 and 6.140 ordinals,
                                        // CurrentMinAmountDue through CustomerServiceExt are kept.
                                        // Only CardIdentifier, SubCardType and the two
                                        // header-level fields are dropped.
                                        getAccountLookupResponse.TransactionIdentifier = null;
                                        account.CardIdentifier = null;
                                        account.SubCardType = null;
                                        getAccountLookupResponse.AuthorizationID = null;
                                    }
                                    else if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.151"].ToString()))
                                    {
                                        // Between the 6.140 and 6.151 ordinals, only
                                        // AuthorizationID is dropped. At or above the 6.151
                                        // ordinal no branch matches and every field stays.
                                        getAccountLookupResponse.AuthorizationID = null;
                                    }
                                    // SPEC VALIDATIONS ENDS HERE!!!!!!!
                                }

                            }
                            catch
                            {
                            }
                            #endregion

                            /**** Fill the Account List ****/
                            getAccountLookupResponse.AccountAttributes.Account.Add(account);

                        }


                    }

                    // The two header-level thresholds are checked again outside the loop. This
                    // filters TransactionIdentifier and AuthorizationID even when the reply has no
                    // account records and the loop never ran. The thresholds match the loop's, so
                    // running both gives the same result.
                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
                            // For example, an ordinal at or above 6.140 but below 6.151 keeps
                            // TransactionIdentifier and loses only AuthorizationID through the
                            // next check.
                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.140"].ToString()))
                                getAccountLookupResponse.TransactionIdentifier = null;
                            // This is a separate if, not an else-if, so a spec below both
                            // thresholds loses both fields.
                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.151"].ToString()))
                                getAccountLookupResponse.AuthorizationID = null;
                        }
                    }
                    catch
                    {
                    }

                    /**** Clear the Object ****/
                    objClGaldeNoResponse = null;
                }

                /***** Serialize & Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(getAccountLookupResponse, strRequest, 1);
                // This inserts strAccountLookupAttribues just before the closing tag. When that
                // string is empty, the serialized XML stays unchanged.
                strFinalResponse = strFinalResponse.Replace("</GetAccountLookupResponse>", strAccountLookupAttribues + "</GetAccountLookupResponse>");

            }
            catch (Exception exp)//Application Exception
            {
                // Only the message is logged, and the method then returns an empty string instead
                // of rethrowing.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildGetAccountLookupResponse=>> " + exp.Message);
            }
            // The result is empty whenever something threw outside the inner spec-check try
            // blocks, for example in ParseResponse or in serialization.
            return strFinalResponse;
        }

        #endregion

        #region Build Get Stored Batch Response
        /// <summary>
        /// Builds the stored batch reply. As with the other builders, any exception yields an empty
        /// string.
        /// </summary>
        public string BuildGetStoredBatchResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // The result stays empty unless BuildGenericResponse completes.
            string strFinalResponse = string.Empty;

            try
            {
                // This default instance is filled by the two non-training branches and replaced in
                // training mode.
                GetStoredBatchResponse lobjGetStoredBatchResponse = new GetStoredBatchResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // Training replies skip the SessionId filtering that the BELTETRA branch
                    // applies.
                    lobjGetStoredBatchResponse = new GetStoredBatchResponse(flgBuildTrainingModeResponse);
                }
                /**** This is added for the BELTETRA Not Enabled case ****/
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {
                    // Identity comes from the POS request because this branch has no BELTETRA
                    // reply to parse.
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    lobjGetStoredBatchResponse.APPID = objIdentityData.AppID;
                    lobjGetStoredBatchResponse.POSID = objIdentityData.PosID;
                    lobjGetStoredBatchResponse.CCTID = objIdentityData.BeltetraID;
                    // A single empty LineItem keeps the BatchDetails element in the reply when the
                    // BELTETRA is not active.
                    lobjGetStoredBatchResponse.BatchDetails = new BatchDetails();
                    // The list holds exactly one placeholder item in this branch.
                    lobjGetStoredBatchResponse.BatchDetails.LineItem = new List<LineItem>();
                    LineItem objLineItem = new LineItem();
                    // Both line item fields are empty strings rather than null, so the item is
                    // written with empty child elements.
                    objLineItem.BatchType = string.Empty;
                    objLineItem.BatchTypeValue = string.Empty;
                    lobjGetStoredBatchResponse.BatchDetails.LineItem.Add(objLineItem);
                    // The result code and text are the caller's values here.
                    lobjGetStoredBatchResponse.ResponseCode = strResponseCode;
                    lobjGetStoredBatchResponse.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // The parsed reply supplies both the header fields and the raw BatchDetails
                    // text that is split below.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);
                    lobjGetStoredBatchResponse.APPID = objClGaldeNoResponse.APPID;
                    lobjGetStoredBatchResponse.POSID = objClGaldeNoResponse.POSID;
                    lobjGetStoredBatchResponse.CCTID = objClGaldeNoResponse.CCTID;
                    // The BELTETRA result code and text are used, so the two result parameters
                    // have no effect in this branch.
                    lobjGetStoredBatchResponse.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    lobjGetStoredBatchResponse.ResponseText = objClGaldeNoResponse.ResponseText;
                    // SessionId is copied here and may be set to null by the spec check further
                    // down.
                    lobjGetStoredBatchResponse.SessionId = objClGaldeNoResponse.SessionID;

                    // When the BELTETRA reply has no batch details, BatchDetails stays unset and that
                    // element is left out.
                    if (!string.IsNullOrEmpty(objClGaldeNoResponse.BatchDetails))
                    {
                        // BatchDetails is created only inside this check, so an empty source
                        // leaves the property at the constructor's default.
                        lobjGetStoredBatchResponse.BatchDetails = new BatchDetails();
                        lobjGetStoredBatchResponse.BatchDetails.LineItem = new List<LineItem>();
                        // Entries are separated by 0x1E, and each entry must have the form
                        // "type~value". An entry with no '~' makes lineItems[1] throw, which the
                        // outer catch turns into an empty reply. Example: "A~1<1E>B~2" gives two
                        // line items, (A,1) and (B,2).
                        string[] arrBatchDetails = objClGaldeNoResponse.BatchDetails.Split(Convert.ToChar(0x1E));
                        // Line items follow the order of entries in BatchDetails, and repeated
                        // batch types are all kept.
                        foreach (string dataItem in arrBatchDetails)
                        {
                            // 0x7E is the tilde. Parts beyond the second are ignored, so "A~1~x"
                            // gives type A and value 1.
                            string[] lineItems = dataItem.Split(Convert.ToChar(0x7E));
                            LineItem objLineItem = new LineItem();
                            // lineItems[0] always exists, because Split returns at least one
                            // element even for an empty entry.
                            objLineItem.BatchType = Convert.ToString(lineItems[0]);
                            objLineItem.BatchTypeValue = Convert.ToString(lineItems[1]);
                            // Each item is added as soon as it is built. If a later entry throws,
                            // the whole reply is abandoned by the outer catch anyway.
                            lobjGetStoredBatchResponse.BatchDetails.LineItem.Add(objLineItem);
                        }
                    }
                    #region SPEC OLD VERSIONS Validations

                    try
                    {
                        
                        // With no spec version configured, SessionId is always kept.
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // SessionId exists only from the 6.128 ordinal onward. Older specs get
                            // it as null so the element is left out. If the lookup fails, the
                            // error is logged and SessionId is kept.
                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))//6.128
                            {                              
                                // Setting SessionId to null removes only that element. The batch
                                // details are not affected by any spec version.
                                lobjGetStoredBatchResponse.SessionId = null; 

                            }                            
                                
                        }
                    }
                    catch (Exception ex)
                    {
                        // This check has its own catch, so a failed version lookup only logs here
                        // and the reply is still serialized with SessionId kept.
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildGetStoredBatchResponse => " + ex.Message);
                    }

                    #endregion

                    // The local reference is cleared only after every value needed from the parsed
                    // reply has been copied.
                    objClGaldeNoResponse = null;
                }
                /***** Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(lobjGetStoredBatchResponse, strRequest, 1);

            }            
            catch (Exception exp)//Application Exception
            {
                // A malformed batch entry or a parse failure ends here. The message is logged and
                // the empty string is returned.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildGetStoredBatchResponse => " + exp.Message);
            }
            return strFinalResponse;
        }
        #endregion

        #region Build WIC Card Response
        /// <summary>
        /// Builds the WIC benefit card reply from the BELTETRA reply, then drops fields older specs
        /// lack.
        /// </summary>
        public string BuildWICCardResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty unless serialization succeeds.
            string strFinalResponse = string.Empty;

            try
            {
                // The local variable has the same name as its type. Member access below therefore
                // goes through the instance.
                WICCardResponse WICCardResponse = new WICCardResponse();
                string strWICAttribues = string.Empty;

                if (flgBuildTrainingModeResponse)
                {
                    // The training instance is serialized as built, with no spec filtering.
                    WICCardResponse = new WICCardResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {
                    // This branch sets only identity and result. Fields such as CardToken, the
                    // benefit dates and PrescriptionData stay at the constructor's defaults.
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    WICCardResponse.APPID = objIdentityData.AppID;
                    WICCardResponse.POSID = objIdentityData.PosID;
                    WICCardResponse.CCTID = objIdentityData.BeltetraID;
                    // The caller's result code and text are used, since there is no BELTETRA
                    // reply.
                    WICCardResponse.ResponseCode = strResponseCode;
                    WICCardResponse.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // All WIC values below come from this single parse of the BELTETRA reply.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);

                    WICCardResponse.APPID = objClGaldeNoResponse.APPID;
                    WICCardResponse.POSID = objClGaldeNoResponse.POSID;
                    WICCardResponse.CCTID = objClGaldeNoResponse.CCTID;
                    // The BELTETRA result replaces the caller's parameters in this branch.
                    WICCardResponse.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    WICCardResponse.ResponseText = objClGaldeNoResponse.ResponseText;
                    // The WIC fields are copied from the parsed reply without any conversion or
                    // validation.
                    WICCardResponse.ProcessorResponseCode = objClGaldeNoResponse.ProcessorResponseCode;
                    WICCardResponse.CardToken = objClGaldeNoResponse.CardToken;
                    WICCardResponse.LanguageIndicator = objClGaldeNoResponse.LanguageIndicator;
                    WICCardResponse.StateIdentifier = objClGaldeNoResponse.StateIdentifier;
                    WICCardResponse.BenefitBeginningDate = objClGaldeNoResponse.BenefitBeginningDate;
                    WICCardResponse.BenefitExpiryDate = objClGaldeNoResponse.BenefitExpiryDate;
                    WICCardResponse.IssuerEntity = objClGaldeNoResponse.IssuerEntity;
                    WICCardResponse.ICCData = objClGaldeNoResponse.ICCData;
                    WICCardResponse.AuthorizationDate = objClGaldeNoResponse.AuthorizationDate;
                    // AuthorizationDate, SessionId and WICResult are copied for every spec here
                    // and may be set to null again below for older versions.
                    WICCardResponse.SessionId = objClGaldeNoResponse.SessionID;
                    WICCardResponse.WICResult = objClGaldeNoResponse.WICResult;

                    // PrescriptionData has its own try block, so a failure while reading it costs
                    // only that field and not the whole reply.
                    try
                    {
                        // PrescriptionData is copied only when JParamData is present. Failures
                        // here are logged at Info level and do not stop the rest of the reply.
                        if (!string.IsNullOrEmpty(objClGaldeNoResponse.JParamData))
                            WICCardResponse.PrescriptionData = objClGaldeNoResponse.PrescriptionData;
                    }
                    catch (Exception ex)
                    {
                        log.Info("Exception In WICCardResponse-PrescriptionData : " + ex.Message);
                    }

                    // The spec checks below touch only WICCardResponse, so releasing the parsed
                    // reply here does not affect them.
                    objClGaldeNoResponse = null;

                    #region SPEC OLD VERSIONS Validations

                    // The spec check is wrapped separately. A missing htSpecVersion entry is
                    // logged and the WIC fields stay as copied.
                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;
                            
                            // This is cascading and ordered by ordinal. Below 6.126, all three
                            // newer fields are dropped. Below 6.128, SessionId and WICResult are
                            // dropped. Below 6.130, only WICResult is dropped.
                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.126"].ToString()))//6.126
                            {
                                // For example, an ordinal below 6.126 drops these three fields,
                                // while CardToken, the benefit dates and ICCData are kept for
                                // every spec.
                                WICCardResponse.AuthorizationDate = null;
                                WICCardResponse.SessionId = null;
                                WICCardResponse.WICResult = null;
                            }
                            else if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))//6.128
                            {                                
                                // Between the 6.126 and 6.128 ordinals, AuthorizationDate is kept.
                                WICCardResponse.SessionId = null;
                                WICCardResponse.WICResult = null;
                            }
                            else if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.130"].ToString()))//6.130
                            {
                                // Between the 6.128 and 6.130 ordinals, SessionId is kept as well.
                                // At or above 6.130 nothing is dropped.
                                WICCardResponse.WICResult = null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // After logging, serialization goes ahead with whatever was already set to
                        // null before the failure.
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations WICCardResponse => " + ex.Message);
                    }

                    #endregion
                }

                /***** Serialize & Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(WICCardResponse, strRequest, 1);
            }
            catch (Exception exp)//Application Exception
            {
                // Any failure outside the inner try blocks, for example in ParseResponse, ends
                // here with an empty reply.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in WICCardResponse => " + exp.Message);
            }
            return strFinalResponse;
        }


        #endregion

        #region Build Upload Stored Batch Response
        /// <summary>
        /// Builds the upload stored batch reply with counts and settlement status taken from the
        /// BELTETRA reply.
        /// </summary>
        public string BuildUploadStoredBatchResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty until BuildGenericResponse returns.
            string strFinalResponse = string.Empty;

            try
            {
                // This default instance is filled by both non-training branches.
                UploadStoredBatchResponse uploadStoredBatchResponse = new UploadStoredBatchResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // The training instance is used as built and is not filtered by spec version.
                    uploadStoredBatchResponse = new UploadStoredBatchResponse(flgBuildTrainingModeResponse);
                }
                /**** This is added for the BELTETRA Not Enabled case ****/
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    // Identity is read from the POS request. The counts and settlement statuses
                    // are not set in this branch.
                    uploadStoredBatchResponse.APPID = objIdentityData.AppID;
                    uploadStoredBatchResponse.POSID = objIdentityData.PosID;
                    uploadStoredBatchResponse.CCTID = objIdentityData.BeltetraID;
                    // The caller supplies the result code and text.
                    uploadStoredBatchResponse.ResponseCode = strResponseCode;
                    uploadStoredBatchResponse.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // Every value below comes from this parse of the BELTETRA reply.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);
                    uploadStoredBatchResponse.APPID = objClGaldeNoResponse.APPID;
                    uploadStoredBatchResponse.POSID = objClGaldeNoResponse.POSID;
                    uploadStoredBatchResponse.CCTID = objClGaldeNoResponse.CCTID;
                    // The BELTETRA result replaces the caller's parameters.
                    uploadStoredBatchResponse.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    uploadStoredBatchResponse.ResponseText = objClGaldeNoResponse.ResponseText;
                    // The approved, declined and pending counts and the pending reason are copied
                    // unchanged. This method does not check that they are consistent.
                    uploadStoredBatchResponse.ApprovedCount = objClGaldeNoResponse.ApprovedCount;
                    uploadStoredBatchResponse.DeclinedCount = objClGaldeNoResponse.DeclinedCount;
                    uploadStoredBatchResponse.PendingCount = objClGaldeNoResponse.PendingCount;
                    uploadStoredBatchResponse.PendingReason = objClGaldeNoResponse.PendingReason;
                    // Credit and debit settlement statuses are copied separately, and no spec
                    // check removes either one.
                    uploadStoredBatchResponse.CreditSettlementStatus = objClGaldeNoResponse.CreditSettlementStatus;
                    uploadStoredBatchResponse.DebitSettlementStatus = objClGaldeNoResponse.DebitSettlementStatus;
                    // SessionId is the only field here that the spec check below can remove.
                    uploadStoredBatchResponse.SessionId = objClGaldeNoResponse.SessionID;

                    #region SPEC OLD VERSIONS Validations

                    // Its own catch keeps a failed version lookup from discarding the reply.
                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // Before the 6.128 ordinal, SessionId is nulled so the element is left
                            // out.
                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))//6.128
                            {
                                // Nulling removes only SessionId. The counts and statuses are sent
                                // for every spec.
                                uploadStoredBatchResponse.SessionId = null; 

                            }
                            
                                
                        }
                    }
                    catch (Exception ex)
                    {
                        // After this error is logged, the reply is still built with SessionId
                        // kept.
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildUploadStoredBatchResponse => " + ex.Message);
                    }

                    #endregion

                    // Cleared only after all values have been copied out.
                    objClGaldeNoResponse = null;
                }



                /***** Serialize & Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(uploadStoredBatchResponse, strRequest, 1);


            }
            catch (Exception exp)//Application Exception
            {
                // Any other failure returns the empty string after logging.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildUploadStoredBatchResponse => " + exp.Message);
            }
            return strFinalResponse;
        }
        #endregion

        #region Build Return Amount
        /// <summary>
        /// Builds the return amount reply. The region label says ReturnAmount, but the type is
        /// OtherAmountResponse.
        /// </summary>
        public string BuildOtherAmountResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty unless serialization finishes.
            string strFinalResponse = string.Empty;

            try
            {
                // This default instance is filled by both non-training branches.
                OtherAmountResponse otherAmountResponse = new OtherAmountResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // The training instance skips the SessionId filtering.
                    otherAmountResponse = new OtherAmountResponse(flgBuildTrainingModeResponse);
                }
                /**** This is added for the BELTETRA Not Enabled case ****/
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {
                    // Identity is taken from the POS request in this branch.
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    otherAmountResponse.APPID = objIdentityData.AppID;
                    otherAmountResponse.POSID = objIdentityData.PosID;
                    otherAmountResponse.CCTID = objIdentityData.BeltetraID;
                    // ReturnAmount is set to empty so its element is still written when no
                    // terminal replied.
                    otherAmountResponse.ReturnAmount = string.Empty;
                    // The caller's result code and text are used because there is no BELTETRA
                    // reply.
                    otherAmountResponse.ResponseCode = strResponseCode;
                    otherAmountResponse.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // The return amount and session come from this one parse.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);
                    otherAmountResponse.APPID = objClGaldeNoResponse.APPID;
                    otherAmountResponse.POSID = objClGaldeNoResponse.POSID;
                    otherAmountResponse.CCTID = objClGaldeNoResponse.CCTID;
                    // The device's result replaces the caller's parameters here.
                    otherAmountResponse.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    otherAmountResponse.ResponseText = objClGaldeNoResponse.ResponseText;
                    // ReturnAmount is copied exactly as parsed, and no spec check touches it, so
                    // every spec version receives it.
                    otherAmountResponse.ReturnAmount = objClGaldeNoResponse.ReturnAmount;
                    // SessionId may still be removed below for specs before the 6.128 ordinal.
                    otherAmountResponse.SessionId = objClGaldeNoResponse.SessionID;


                    #region SPEC OLD VERSIONS Validations

                    // A failed version lookup is caught here, so the reply is still built.
                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))//6.128
                            {
                                // Only SessionId is affected. ReturnAmount and the result fields
                                // remain.
                                otherAmountResponse.SessionId = null; 

                            }
                            
                                
                        }
                    }
                    catch (Exception ex)
                    {
                        // After logging, serialization proceeds with SessionId as copied.
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildOtherAmountResponse => " + ex.Message);
                    }

                    #endregion

                    // Cleared only after every needed value has been copied.
                    objClGaldeNoResponse = null;
                }
                /***** Serialize & Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(otherAmountResponse, strRequest, 1);

            }
            catch (Exception exp)//Application Exception
            {
                // The log text says BuildReturnAmount, which matches the region label and not the
                // method name.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildReturnAmount => " + exp.Message);
            }
            return strFinalResponse;
        }
        #endregion

        #region Build SetCashBackLimit Response
        /// <summary>
        /// Builds the cash-back limit reply. Only identity, result and SessionId are carried over.
        /// </summary>
        public string BuildSetCashBackLimitResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty until BuildGenericResponse succeeds.
            string strFinalResponse = string.Empty;

            try
            {
                // This default instance is filled by both non-training branches.
                SetCashBackLimitResponse setCashBackLimitResponse = new SetCashBackLimitResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // The training instance is serialized without spec filtering.
                    setCashBackLimitResponse = new SetCashBackLimitResponse(flgBuildTrainingModeResponse);
                }
                /**** This is added for the BELTETRA Not Enabled case ****/
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {
                    // With no BELTETRA, identity comes from the POS request.
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    setCashBackLimitResponse.APPID = objIdentityData.AppID;
                    setCashBackLimitResponse.POSID = objIdentityData.PosID;
                    setCashBackLimitResponse.CCTID = objIdentityData.BeltetraID;
                    // The caller's result code and text are used in this branch.
                    setCashBackLimitResponse.ResponseCode = strResponseCode;
                    setCashBackLimitResponse.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // The BELTETRA reply is parsed once, and only identity, result and SessionId
                    // are read from it.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);
                    setCashBackLimitResponse.APPID = objClGaldeNoResponse.APPID;
                    setCashBackLimitResponse.POSID = objClGaldeNoResponse.POSID;
                    setCashBackLimitResponse.CCTID = objClGaldeNoResponse.CCTID;
                    // The BELTETRA result replaces the caller's parameters.
                    setCashBackLimitResponse.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    setCashBackLimitResponse.ResponseText = objClGaldeNoResponse.ResponseText;
                    setCashBackLimitResponse.SessionId = objClGaldeNoResponse.SessionID;


                    #region SPEC OLD VERSIONS Validations

                    // Its own catch keeps a version lookup failure from discarding the reply.
                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))//6.128
                            {
                                // Specs before the 6.128 ordinal get SessionId as null, so the
                                // element is left out.
                                setCashBackLimitResponse.SessionId = null; 

                            }
                            
                                
                        }
                    }
                    catch (Exception ex)
                    {
                        // After logging, the reply is still serialized with SessionId kept.
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildSetCashBackLimitResponse => " + ex.Message);
                    }

                    #endregion

                    // Cleared only after the copy is done.
                    objClGaldeNoResponse = null;
                }
                /***** Serialize & Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(setCashBackLimitResponse, strRequest, 1);

            }
            catch (Exception exp)//Application Exception
            {
                // Any failure outside the spec check yields an empty reply after logging.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildSetCashBackLimitResponse => " + exp.Message);
            }
            return strFinalResponse;
        }
        #endregion

        #region Build GetCustomerID Response

        /// <summary>
        /// Builds the customer ID reply. No spec version filtering is applied here, so KI, KIType
        /// and CustomerIdentifier are always sent in BELTETRA mode.
        /// </summary>
        public string BuildGetCustomerIDResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty unless serialization completes.
            string strFinalResponse = string.Empty;

            try
            {
                // This default instance is filled by both non-training branches.
                GetCustomerIDResponse respMessage = new GetCustomerIDResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // The training instance is serialized as built.
                    respMessage = new GetCustomerIDResponse(flgBuildTrainingModeResponse);
                }
                /**** This is added for the BELTETRA Not Enabled case ****/
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {
                    // Identity comes from the POS request when the BELTETRA is not active. KI and
                    // CustomerIdentifier are not set in this branch.
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    respMessage.APPID = objIdentityData.AppID;
                    respMessage.POSID = objIdentityData.PosID;
                    respMessage.CCTID = objIdentityData.BeltetraID;
                    // The caller supplies the result code and text here.
                    respMessage.ResponseCode = strResponseCode;
                    respMessage.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // All values below come from this parse of the BELTETRA reply.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);
                    respMessage.APPID = objClGaldeNoResponse.APPID;
                    respMessage.POSID = objClGaldeNoResponse.POSID;
                    respMessage.CCTID = objClGaldeNoResponse.CCTID;
                    // The device's result code and text replace the caller's parameters.
                    respMessage.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    respMessage.ResponseText = objClGaldeNoResponse.ResponseText;
                    // KI, KIType and CustomerIdentifier are copied unchanged from the parsed
                    // reply.
                    respMessage.KI = objClGaldeNoResponse.KI;
                    respMessage.KIType = objClGaldeNoResponse.KIType;
                    respMessage.CustomerIdentifier = objClGaldeNoResponse.CustomerIdentifier;

                    // Cleared after copying. There is no SessionId on this reply to filter.
                    objClGaldeNoResponse = null;
                }
                /***** Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(respMessage, strRequest, 1);

            }
            catch (Exception exp)//Application Exception
            {
                // Any exception, including one from ParseResponse, produces an empty reply after
                // logging.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildGetCustomerIDResponse => " + exp.Message);
            }
            return strFinalResponse;
        }
        #endregion

        #region Build RestartBELTETRA Response

       
        /// <summary>
        /// Builds the restart reply. With an old BELTETRA app, identity and result come from the stored
        /// request and RestartResponseData rather than the BELTETRA reply.
        /// </summary>
        public string BuildRestartBELTETRAResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty unless BuildGenericResponse returns.
            string strFinalResponse = string.Empty;

            try
            {
                // This default instance is filled by both non-training branches.
                RestartBELTETRAResponse respMessage = new RestartBELTETRAResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // The training instance skips both the old-app override and the spec
                    // filtering.
                    respMessage = new RestartBELTETRAResponse(flgBuildTrainingModeResponse);
                }
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {
                    // Identity is taken from the POS request when the BELTETRA is not active.
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    respMessage.APPID = objIdentityData.AppID;
                    respMessage.POSID = objIdentityData.PosID;
                    respMessage.CCTID = objIdentityData.BeltetraID;
                    // The caller's result code and text are used here.
                    respMessage.ResponseCode = strResponseCode;
                    respMessage.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // The parsed reply supplies the header fields and RestartResponseData, which
                    // the old-app branch reads below.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);
                    // These identity values are kept only when the old-app flag is off. Otherwise
                    // they are overwritten from the stored request.
                    respMessage.APPID = objClGaldeNoResponse.APPID;
                    respMessage.POSID = objClGaldeNoResponse.POSID;
                    respMessage.CCTID = objClGaldeNoResponse.CCTID;
                    respMessage.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    respMessage.ResponseText = objClGaldeNoResponse.ResponseText;
                    // SessionId is copied whether or not the old-app flag is set, and only the
                    // spec check can remove it.
                    respMessage.SessionId = objClGaldeNoResponse.SessionID;
                    
                    // The old app reply's own identity and result fields are replaced. APPID,
                    // POSID and CCTID come from GlobalVar.strBELTETRARequest, which must hold a
                    // serialized RestartBELTETRARequest; otherwise deserialization throws and the
                    // method returns an empty string.
                    if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        // A new XmlSerializer is created on each call for the request type.
                        XmlSerializer serializer = null;
                        // This new instance is replaced at once by the deserialized request.
                        APIUtilityDetails.RestartBELTETRARequest lobjRestartBELTETRA = new APIUtilityDetails.RestartBELTETRARequest();
                        serializer = new XmlSerializer(typeof(APIUtilityDetails.RestartBELTETRARequest));
                        // GlobalVar.strBELTETRARequest is shared state read as it stands when this
                        // runs. The reply's identity therefore reflects whatever request is stored
                        // there.
                        lobjRestartBELTETRA = (APIUtilityDetails.RestartBELTETRARequest)serializer.Deserialize(new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));

                        // Identity from the stored request replaces the values copied from the
                        // parsed reply.
                        respMessage.APPID = lobjRestartBELTETRA.APPID;
                        respMessage.POSID = lobjRestartBELTETRA.POSID;
                        respMessage.CCTID = lobjRestartBELTETRA.CCTID;

                        // This is an exact, case-sensitive match. Any other value, including null,
                        // is reported as 40099 BELTETRA NOT READY.
                        if (objClGaldeNoResponse.RestartResponseData == "SUCCESS")
                        {
                            // "00000" and "APPROVAL" overwrite the device's own result whenever
                            // the restart data reads SUCCESS.
                            respMessage.ResponseCode = "00000";
                            respMessage.ResponseText = "APPROVAL";

                        }
                        else
                        {
                            // The raw RestartResponseData is logged before the not-ready result is
                            // sent.
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Received Response as : " + objClGaldeNoResponse.RestartResponseData + ". So sending BELTETRA NOT READY Response.");
                            // This code and text replace the parsed result for any value other
                            // than SUCCESS.
                            respMessage.ResponseCode = "40099";
                            respMessage.ResponseText = "BELTETRA NOT READY";
                        }
                    }
                    #region SPEC OLD VERSIONS Validations

                    // This runs after the old-app override, so SessionId is still removed for
                    // specs before the 6.128 ordinal.
                    try
                    {
                        // With no spec version configured, SessionId is always kept.
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))//6.128
                            {
                                // Only SessionId is affected. The result set by the old-app
                                // override stays as it is.
                                respMessage.SessionId = null; 

                            }
                            
                                
                        }
                    }
                    catch (Exception ex)
                    {
                        // After logging, the reply is serialized with SessionId kept.
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildRestartBELTETRAResponse => " + ex.Message);
                    }

                    #endregion

                    // Cleared only after RestartResponseData has been read.
                    objClGaldeNoResponse = null;
                }
                /***** Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(respMessage, strRequest, 1);

            }
            catch (Exception exp)//Application Exception
            {
                // A failure in parsing or in deserializing the stored request ends here with an
                // empty reply.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildRestartBELTETRAResponse => " + exp.Message);
            }
            return strFinalResponse;
        }
        #endregion

        #region Build CalibrateBELTETRA Response

        /// <summary>
        /// Builds the calibrate reply. It follows the restart flow but reads CalibResponseData.
        /// </summary>
        public string BuildCalibrateBELTETRAResponse(bool flgBuildTrainingModeResponse, bool flgIsBELTETRAResponse, string strRequest, string strBELTETRAResponse, string strResponseCode, string strResponseText)
        {
            // Stays empty unless serialization succeeds.
            string strFinalResponse = string.Empty;

            try
            {
                // This default instance is filled by both non-training branches.
                CalibrateBELTETRAResponse respMessage = new CalibrateBELTETRAResponse();

                if (flgBuildTrainingModeResponse)
                {
                    // The training instance is serialized without the old-app override or the spec
                    // filtering.
                    respMessage = new CalibrateBELTETRAResponse(flgBuildTrainingModeResponse);
                }
                /**** This is added for the BELTETRA Not Enabled case ****/
                else if (!flgIsBELTETRAResponse)//BELTETRA is not active
                {
                    // When the BELTETRA is not active, identity comes from the POS request.
                    ServiceManager.UtilityManager.IdentityData objIdentityData = ObjTelbedorBELTETRAHelper.GetIdentityData(strRequest);
                    respMessage.APPID = objIdentityData.AppID;
                    respMessage.POSID = objIdentityData.PosID;
                    respMessage.CCTID = objIdentityData.BeltetraID;
                    // The caller supplies the result code and text.
                    respMessage.ResponseCode = strResponseCode;
                    respMessage.ResponseText = strResponseText;
                    objIdentityData = null;
                }
                else
                {
                    ClGaldeNoResponse objClGaldeNoResponse = new ClGaldeNoResponse();
                    // The parsed reply supplies the header fields and CalibResponseData for the
                    // old-app branch.
                    objClGaldeNoResponse = ParseResponse(strBELTETRAResponse);
                    // These identity values survive only when the old-app flag is off.
                    respMessage.APPID = objClGaldeNoResponse.APPID;
                    respMessage.POSID = objClGaldeNoResponse.POSID;
                    respMessage.CCTID = objClGaldeNoResponse.CCTID;
                    respMessage.ResponseCode = objClGaldeNoResponse.ResponseCode;
                    respMessage.ResponseText = objClGaldeNoResponse.ResponseText;
                    // SessionId is copied in both cases, and only the spec check below can remove
                    // it.
                    respMessage.SessionId = objClGaldeNoResponse.SessionID;

                    // With an old BELTETRA app, identity is taken from GlobalVar.strBELTETRARequest, which
                    // must deserialize as a CalibrateBELTETRARequest. A failure leads to an empty reply
                    // through the outer catch.
                    if (ServiceManager.UtilityManager.GlobalVar.FLG_OLD_BELTETRA_APP_DETECTED)
                    {
                        // A new XmlSerializer is created on each call for the calibrate request
                        // type.
                        XmlSerializer serializer = null;
                        // The new instance is replaced by the deserialized request on the next
                        // lines.
                        APIUtilityDetails.CalibrateBELTETRARequest lobjCalibrateBELTETRARequest = new APIUtilityDetails.CalibrateBELTETRARequest();
                        serializer = new XmlSerializer(typeof(APIUtilityDetails.CalibrateBELTETRARequest));
                        // This reads the shared GlobalVar.strBELTETRARequest as it stands when the
                        // method runs.
                        lobjCalibrateBELTETRARequest = (APIUtilityDetails.CalibrateBELTETRARequest)serializer.Deserialize(new StringReader(ServiceManager.UtilityManager.GlobalVar.strBELTETRARequest));

                        // Identity from the stored request overwrites the values taken from the
                        // parsed reply.
                        respMessage.APPID = lobjCalibrateBELTETRARequest.APPID;
                        respMessage.POSID = lobjCalibrateBELTETRARequest.POSID;

                        // CCTID is overwritten in the same way as APPID and POSID.
                        respMessage.CCTID = lobjCalibrateBELTETRARequest.CCTID;

                        // Only the exact text "SUCCESS" counts as approval. Anything else maps to
                        // 40099 BELTETRA NOT READY.
                        if (objClGaldeNoResponse.CalibResponseData == "SUCCESS")
                        {
                            // The approval code and text replace the device's own result.
                            respMessage.ResponseCode = "00000";
                            respMessage.ResponseText = "APPROVAL";

                        }
                        else
                        {
                            // The raw calibration data is logged before the not-ready result is
                            // sent.
                            log.Info(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Received Response as : " + objClGaldeNoResponse.CalibResponseData + ". So sending BELTETRA NOT READY Response.");
                            // This replaces the parsed result for any CalibResponseData other than
                            // SUCCESS, null included.
                            respMessage.ResponseCode = "40099";
                            respMessage.ResponseText = "BELTETRA NOT READY";
                        }
                    }

                    #region SPEC OLD VERSIONS Validations

                    // Its own catch keeps a version lookup failure from discarding the reply.
                    try
                    {
                        if (!string.IsNullOrEmpty(ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion))
                        {
                            string spec = ServiceManager.UtilityManager.GlobalVar.AESDKSpecVersion;

                            // Specs before the 6.128 ordinal have no SessionId, so it is nulled to
                            // leave the element out.
                            if (int.Parse(htSpecVersion[spec].ToString()) < int.Parse(htSpecVersion["6.128"].ToString()))//6.128
                            {
                                // Only SessionId is removed. The result set above stays.
                                respMessage.SessionId = null; 

                            }
                            
                                
                        }
                    }
                    catch (Exception ex)
                    {
                        // After logging, serialization goes ahead with SessionId kept.
                        log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in Spec Validations BuildCalibrateBELTETRAResponse => " + ex.Message);
                    }

                    #endregion

                    // Cleared only after CalibResponseData has been read.
                    objClGaldeNoResponse = null;
                }
                /***** Build the Response XML ******/
                strFinalResponse = BuildGenericResponse(respMessage, strRequest, 1);

            }
            catch (Exception exp)//Application Exception
            {
                // A failure in parsing or in deserializing the stored request leaves an empty
                // reply after logging.
                log.Error(ServiceManager.UtilityManager.GlobalVar.gThreadNo(1) + "Exception in BuildCalibrateBELTETRAResponse => " + exp.Message);
            }
            // The result is empty on every path that reached the outer catch.
            return strFinalResponse;
        }

        #endregion
    }
}
