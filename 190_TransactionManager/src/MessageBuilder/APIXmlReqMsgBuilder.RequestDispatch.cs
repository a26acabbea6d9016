/*
 * Converts one inbound request into the terminal's message in fixed steps. The spec version is
 * stored in GlobalVar.AESDKSpecVersion first. A single else-if branch then picks the request type
 * from the text. The text is parsed into that type through GlobalVar's JSON helpers or the
 * deserializer member. Most branches record the session in GlobalVar.dictToMaintianSessionID, and
 * finally the matching Build method of this class produces the result. The session table and the
 * spec version outlive the call and are shared by every request processed.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using log4net;
using ServiceManager.UtilityManager;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



namespace TransactionManager.MessageBuilder
{
    public partial class APIXmlReqMsgBuilder
    {

        /// <summary>
        /// Converts one terminal request, arriving as JSON or XML depending on AESDK_CONFIG.ISJSON,
        /// into the terminal's own format. The request type is found by a case-insensitive
        /// substring search over the whole input, so the order of the branches below decides which
        /// type wins when more than one name appears. Returns the built message; if no type
        /// matches, returns the input unchanged. On any exception, marks objValidationResult
        /// invalid with an internal error message and returns whatever msgbuilderString held at
        /// that moment, usually the untouched input.
        /// </summary>
        public string BuildXMLRequestInBELTETRAFormat(string input, int intClientNo, ref VALIDATION_RESULT objValidationResult)
        {
            // The spec version is resolved and stored in GlobalVar.AESDKSpecVersion before any
            // branch runs, so every Build method below sees the version of this request rather
            // than the previous one.
            string specVer = string.Empty;

            // JSON and XML take different paths. In JSON mode a missing or empty ADSDKSPECVER tag
            // falls back to the configured version right away.
            if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
            {
                // The tag is read from the raw input, before any reshaping a branch does for
                // deserialization.
                specVer = GlobalVar.getJSONTagValue(input, "ADSDKSPECVER");

                if (string.IsNullOrEmpty(specVer))
                {
                    specVer = ServiceManager.UtilityManager.AESDK_CONFIG.ADSDKSPECVERSION;
                }

            }
            else
            {
                // XML mode reads the text between the ADSDKSpecVer tags and applies no fallback
                // here. The next line covers an empty result instead.
                specVer = GlobalVar.Between(input, "<ADSDKSpecVer>", "</ADSDKSpecVer>");
            }
            // Both formats end with a non-empty version before SpecVersionChanges runs. If the
            // request gives none, the configured ADSDKSPECVERSION is used.
            GlobalVar.AESDKSpecVersion = !string.IsNullOrEmpty(specVer) ? GlobalVar.SpecVersionChanges(specVer) : GlobalVar.SpecVersionChanges(ServiceManager.UtilityManager.AESDK_CONFIG.ADSDKSPECVERSION);

            // Starts as the raw input, so an unknown request type, or a failure before any Build
            // call returns, hands the input back unchanged.
            string msgbuilderString = input;
            // Only the JSON path fills this, each time with the input reshaped around the chosen
            // branch's root name. XML parsing reads input directly and never uses it.
            string strJSONRequest = string.Empty;
            // Holds the result of either deserializer and is cast to the branch's concrete type
            // afterwards. A wrong type makes the cast throw, which the catch below turns into the
            // internal error result.
            object objRequest = new object();

            // Parsing, casting and building all happen inside this try. Malformed XML or JSON, a
            // bad cast, or an exception from a Build method all end in the same validation failure
            // rather than reaching the caller.
            try
            {
                // Branches are tested top to bottom against the whole upper-cased input, including
                // element values as well as tag names. A field whose text contains an earlier
                // branch's name routes the request to that branch. Insert new names with that in
                // mind, and place any name that contains another name ahead of it.
                if (input.ToUpper().Contains("GETCARDBINREQUEST"))
                {
                    // Each test upper-cases the whole input again using the current culture. An
                    // input matched by the 36th and last test, AESDKRegistrationRequest, or
                    // matched by none, is therefore upper-cased 36 times. The empty instance
                    // created here is always replaced by the cast below, so the Build method sees
                    // only the parsed object.
                    APIGetDetails.GetCardBINRequest objGetCardBINRequest = new APIGetDetails.GetCardBINRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        // In JSON mode the payload is first reshaped around the named root,
                        // GetCardBINRequest, then deserialized into the matching type.
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "GetCardBINRequest");
                        // The cast at the end of this branch needs this call to return an instance
                        // of the type passed as its second argument. Any other type throws
                        // InvalidCastException into the catch.
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIGetDetails.GetCardBINRequest), true);
                    }
                    else
                    {
                        // deserializer is not declared in this method, so each XML branch
                        // overwrites the same shared XmlSerializer before using it.
                        deserializer = new XmlSerializer(typeof(APIGetDetails.GetCardBINRequest));
                        // XmlSerializer throws InvalidOperationException when the root element
                        // does not match the type. Text routed here only because GetCardBINRequest
                        // appears in another request's values therefore fails as an internal error
                        // instead of building the wrong message. For example, an XML TransRequest
                        // with a field holding GetCardBINRequest passes the test above and then
                        // fails at this call. Creating an XmlSerializer(Type) per request is cheap
                        // after the first time, because the framework caches the serializer
                        // generated for this constructor.
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    // If objRequest is null, the cast succeeds and gives null. The SessionId check
                    // below then throws NullReferenceException, which the catch turns into the
                    // internal error.
                    objGetCardBINRequest = (APIGetDetails.GetCardBINRequest)objRequest; 
                    
                    // Records the time a session was first seen. A null SessionId is skipped. A
                    // known SessionId keeps its original time, because ContainsKey guards the Add,
                    // which would otherwise throw on a duplicate key. The same pattern repeats in
                    // most branches below.
                    if (objGetCardBINRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objGetCardBINRequest.SessionId))
                    {
                        // The stored value is a string, not a DateTime. The "hh" is a 12-hour
                        // clock with no AM/PM marker, so 14:05:09 and 02:05:09 both give hour "02"
                        // and minutes/seconds "0509".
                        GlobalVar.dictToMaintianSessionID.Add(objGetCardBINRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    // objValidationResult is passed on by ref, so any change the Build method
                    // makes reaches the caller directly. This method itself writes it only in the
                    // catch.
                    msgbuilderString = BuildGetCardBINRequest(objGetCardBINRequest, ref objValidationResult, intClientNo);
                }


                else if (input.ToUpper().Contains("CLOSETRANSACTIONREQUEST"))
                {
                    // Close requests record no session time. CLOSETRANSACTIONREQUEST holds
                    // TRANSACTIONREQUEST, not TRANSREQUEST, so its position relative to the
                    // TransRequest branch does not affect which branch a close request reaches.
                    APITransDetails.CloseTransactionRequest objCTR = new APITransDetails.CloseTransactionRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "CloseTransactionRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APITransDetails.CloseTransactionRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APITransDetails.CloseTransactionRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    // A null deserialization result casts to null here and only fails when the
                    // Build method touches it, which the catch still handles.
                    objCTR = (APITransDetails.CloseTransactionRequest)objRequest;

                    msgbuilderString = BuildCloseTransactionRequest(objCTR, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("CCTTICKETDISPLAYREQUEST"))
                {
                    // The test looks for CCTTICKETDISPLAYREQUEST, while the JSON root name and the
                    // types use BELTETRATicketDisplayRequest. This branch runs only when the CCT
                    // text appears somewhere in the input. A request that spells only the BELTETRA
                    // name goes on to the later tests.
                    APIShowDetails.BELTETRATicketDisplayRequest objBELTETRATicketDisplayRequest = new APIShowDetails.BELTETRATicketDisplayRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "BELTETRATicketDisplayRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIShowDetails.BELTETRATicketDisplayRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIShowDetails.BELTETRATicketDisplayRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objBELTETRATicketDisplayRequest = (APIShowDetails.BELTETRATicketDisplayRequest)objRequest;

                    if (objBELTETRATicketDisplayRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objBELTETRATicketDisplayRequest.SessionId))
                    {
                        // dictToMaintianSessionID is one table for all request types. A SessionId
                        // first stored by a GetCardBINRequest keeps that earlier time when a
                        // ticket display request with the same id arrives.
                        GlobalVar.dictToMaintianSessionID.Add(objBELTETRATicketDisplayRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }
                    
                    msgbuilderString = BuildBELTETRATicketDisplayRequest(objBELTETRATicketDisplayRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("BYPASSSCREENREQUEST"))
                {
                    // BYPASSSCREENREQUEST and SHOWSCREENREQUEST both end in SCREENREQUEST, but
                    // neither contains the other. Moving either test does not change which branch
                    // a screen request reaches.
                    APIShowDetails.ByPassScreenRequest objByPassScreenRequest = new APIShowDetails.ByPassScreenRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "ByPassScreenRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIShowDetails.ByPassScreenRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIShowDetails.ByPassScreenRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objByPassScreenRequest = (APIShowDetails.ByPassScreenRequest)objRequest;

                    if (objByPassScreenRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objByPassScreenRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objByPassScreenRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildByPassScreenRequest(objByPassScreenRequest, ref objValidationResult, intClientNo);
                }


                else if (input.ToUpper().Contains("CANCELLASTTRANSREQUEST"))
                {
                    // CANCELLASTTRANSREQUEST contains TRANSREQUEST, so this test must stay ahead
                    // of the TransRequest branch. Placed after it, every cancel request would go
                    // to the TransRequest branch and, in XML mode, fail there at the root element
                    // check.
                    APITransDetails.CancelLastTransRequest objCancelLastTransRequest = new APITransDetails.CancelLastTransRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "CancelLastTransRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APITransDetails.CancelLastTransRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APITransDetails.CancelLastTransRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objCancelLastTransRequest = (APITransDetails.CancelLastTransRequest)objRequest;

                    if (objCancelLastTransRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objCancelLastTransRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objCancelLastTransRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    // The cancel request is built from the typed object alone, unlike TransRequest
                    // right after it, which also gets the raw input.
                    msgbuilderString = BuildCancelLastTransRequest(objCancelLastTransRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("TRANSREQUEST"))
                {
                    // Every earlier test has failed by now, so any input holding TRANSREQUEST
                    // reaches this branch. That includes a request of a type tested later whose
                    // values mention it: a ShowListRequest with a text field reading TransRequest
                    // is routed here instead of to its own branch.
                    APITransDetails.TransRequest objTransRequest = new APITransDetails.TransRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "TransRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APITransDetails.TransRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APITransDetails.TransRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objTransRequest = (APITransDetails.TransRequest)objRequest;

                    if (objTransRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objTransRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objTransRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    // The raw input is passed alongside the parsed object, so BuildTransRequest
                    // can read content the typed object does not carry.
                    msgbuilderString = BuildTransRequest(objTransRequest, ref objValidationResult, intClientNo, input);
                }

                else if (input.ToUpper().Contains("GETACCOUNTLOOKUPREQUEST"))
                {
                    // GETACCOUNTLOOKUPREQUEST contains none of the six names tested above it. Only
                    // a value quoting one of those names can divert an account lookup.
                    APIPLCCDetails.GetAccountLookupRequest objGetAccountLookupRequest = new APIPLCCDetails.GetAccountLookupRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "GetAccountLookupRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIPLCCDetails.GetAccountLookupRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIPLCCDetails.GetAccountLookupRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objGetAccountLookupRequest = (APIPLCCDetails.GetAccountLookupRequest)objRequest;

                    if (objGetAccountLookupRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objGetAccountLookupRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objGetAccountLookupRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }
                    
                    msgbuilderString = BuildGetAccountLookupRequest(objGetAccountLookupRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("PLCCAPPLICATIONREQUEST"))
                {
                    // The test is case-insensitive because the input is upper-cased, but the root
                    // name handed to GetJsonInDeserializableFormat keeps the fixed spelling
                    // PLCCApplicationRequest. A lower-case plccapplicationrequest still selects
                    // this branch and gets that root name.
                    APIPLCCDetails.PLCCApplicationRequest objPLCCApplicationRequest = new APIPLCCDetails.PLCCApplicationRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "PLCCApplicationRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIPLCCDetails.PLCCApplicationRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIPLCCDetails.PLCCApplicationRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objPLCCApplicationRequest = (APIPLCCDetails.PLCCApplicationRequest)objRequest;

                    if (objPLCCApplicationRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objPLCCApplicationRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objPLCCApplicationRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }
                    
                    msgbuilderString = BuildPLCCApplicationRequest(objPLCCApplicationRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("GETSIGNATURESTATUSREQUEST"))
                {
                    // GETSIGNATURESTATUSREQUEST does not contain SIGNATUREREQUEST, because STATUS
                    // sits between SIGNATURE and REQUEST. The later SignatureRequest test
                    // therefore cannot take a status request by name, and this test cannot take a
                    // signature request.
                    APIGetDetails.GetSignatureStatusRequest objGetSignatureStatusRequest = new APIGetDetails.GetSignatureStatusRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "GetSignatureStatusRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIGetDetails.GetSignatureStatusRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIGetDetails.GetSignatureStatusRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objGetSignatureStatusRequest = (APIGetDetails.GetSignatureStatusRequest)objRequest;

                    if (objGetSignatureStatusRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objGetSignatureStatusRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objGetSignatureStatusRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildGetSignatureStatusRequest(objGetSignatureStatusRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("GETUSERINPUTREQUEST"))
                {
                    // Any earlier name quoted in a value of a user input request, such as
                    // GetCardBINRequest, wins over this test and sends the request to that branch
                    // instead.
                    APIGetDetails.GetUserInputRequest objGetUserInputRequest = new APIGetDetails.GetUserInputRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "GetUserInputRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIGetDetails.GetUserInputRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIGetDetails.GetUserInputRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objGetUserInputRequest = (APIGetDetails.GetUserInputRequest)objRequest;

                    if (objGetUserInputRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objGetUserInputRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objGetUserInputRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildGetUserInputRequest(objGetUserInputRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("SHOWLISTREQUEST"))
                {
                    // SHOWLISTREQUEST, SHOWSCREENREQUEST and POSFEATUREDLISTREQUEST share endings,
                    // but none contains another. Their order among themselves does not affect
                    // matching.
                    APIShowDetails.ShowListRequest objShowListRequest = new APIShowDetails.ShowListRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "ShowListRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIShowDetails.ShowListRequest), true);
                    }
                    else
                    {
                        // These reader settings are built but XmlReader.Create below is called
                        // without them, so the reader uses default settings.
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.IgnoreWhitespace = false;
                        XmlReader reader = XmlReader.Create(new StringReader(input));

                        deserializer = new XmlSerializer(typeof(APIShowDetails.ShowListRequest));
                        // Unlike the other XML branches, this one deserializes through an
                        // XmlReader instead of directly from the StringReader.
                        objRequest = deserializer.Deserialize(reader);
                    }
                    objShowListRequest = (APIShowDetails.ShowListRequest)objRequest;

                    if (objShowListRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objShowListRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objShowListRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildShowListRequest(objShowListRequest, ref objValidationResult, intClientNo);
                }


                else if (input.ToUpper().Contains("SHOWSCREENREQUEST"))
                {
                    // ShowScreenRequest takes the common steps: parse in the configured format,
                    // cast, record a new SessionId, then build from the typed object alone.
                    APIShowDetails.ShowScreenRequest objShowScreenRequest = new APIShowDetails.ShowScreenRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "ShowScreenRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIShowDetails.ShowScreenRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIShowDetails.ShowScreenRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objShowScreenRequest = (APIShowDetails.ShowScreenRequest)objRequest;

                    if (objShowScreenRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objShowScreenRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objShowScreenRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildShowScreenRequest(objShowScreenRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("SIGNATUREREQUEST"))
                {
                    // SIGNATUREREQUEST is short enough to turn up in other requests' values.
                    // Because it is tested before GetStatusRequest and the remaining types, a
                    // GetStatusRequest carrying the text SignatureRequest in a field is routed
                    // here.
                    APIGetDetails.SignatureRequest objSignatureRequest = new APIGetDetails.SignatureRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "SignatureRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIGetDetails.SignatureRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIGetDetails.SignatureRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objSignatureRequest = (APIGetDetails.SignatureRequest)objRequest;


                    if (objSignatureRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objSignatureRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objSignatureRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    // The raw input goes to BuildSignatureRequest together with the parsed object.
                    msgbuilderString = BuildSignatureRequest(objSignatureRequest, ref objValidationResult, intClientNo,input);
                }

                else if (input.ToUpper().Contains("GETSTATUSREQUEST"))
                {
                    // GETSIGNATURESTATUSREQUEST reads GETSIGNATURESTATUS, so it does not contain
                    // GETSTATUSREQUEST, and signature status requests never reach this branch by
                    // name.
                    APIGetDetails.GetStatusRequest objGetStatusRequest = new APIGetDetails.GetStatusRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "GetStatusRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIGetDetails.GetStatusRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIGetDetails.GetStatusRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objGetStatusRequest = (APIGetDetails.GetStatusRequest)objRequest;

                    if (objGetStatusRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objGetStatusRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objGetStatusRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildGetStatusRequest(objGetStatusRequest, ref objValidationResult, intClientNo);
                }


                else if (input.ToUpper().Contains("FLOORLIMITOVERRIDEREQUEST"))
                {
                    // FLOORLIMITOVERRIDEREQUEST, SETCASHBACKLIMITREQUEST and SETLIMITREQUEST all
                    // contain LIMIT, yet none contains another's full text. Their relative order
                    // does not change the match.
                    APIUtilityDetails.FloorLimitOverrideRequest objFloorLimitOverrideRequest = new APIUtilityDetails.FloorLimitOverrideRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "FloorLimitOverrideRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.FloorLimitOverrideRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.FloorLimitOverrideRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objFloorLimitOverrideRequest = (APIUtilityDetails.FloorLimitOverrideRequest)objRequest;

                    if (objFloorLimitOverrideRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objFloorLimitOverrideRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objFloorLimitOverrideRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildFloorLimitOverridRequest(objFloorLimitOverrideRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("EMAILOPTIONREQUEST"))
                {
                    // Email option requests are built from the typed object alone, and the raw
                    // input is not passed on.
                    APIShowDetails.EmailOptionRequest objEmailOptionRequest = new APIShowDetails.EmailOptionRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "EmailOptionRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIShowDetails.EmailOptionRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIShowDetails.EmailOptionRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objEmailOptionRequest = (APIShowDetails.EmailOptionRequest)objRequest;

                    if (objEmailOptionRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objEmailOptionRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objEmailOptionRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildEmailOptionRequest(objEmailOptionRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("RESTARTCCTREQUEST"))
                {
                    // Restart and calibrate requests skip the session table entirely. As with
                    // ticket display, the test text uses CCT while the type and JSON root use
                    // BELTETRA, so the CCT spelling must appear in the input for this branch to
                    // run.
                    APIUtilityDetails.RestartBELTETRARequest objRestartBELTETRARequest = new APIUtilityDetails.RestartBELTETRARequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "RestartBELTETRARequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.RestartBELTETRARequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.RestartBELTETRARequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objRestartBELTETRARequest = (APIUtilityDetails.RestartBELTETRARequest)objRequest;

                    msgbuilderString = BuildRestartBELTETRARequest(objRestartBELTETRARequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("CALIBRATECCTREQUEST"))
                {
                    // Takes the same steps as the restart branch: no session entry, and the build
                    // uses the typed object only.
                    APIUtilityDetails.CalibrateBELTETRARequest objCalibrateBELTETRARequest = new APIUtilityDetails.CalibrateBELTETRARequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "CalibrateBELTETRARequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.CalibrateBELTETRARequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.CalibrateBELTETRARequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objCalibrateBELTETRARequest = (APIUtilityDetails.CalibrateBELTETRARequest)objRequest;

                    msgbuilderString = BuildCalibrateBELTETRARequest(objCalibrateBELTETRARequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("SETCASHBACKLIMITREQUEST"))
                {
                    // SETCASHBACKLIMITREQUEST does not contain SETLIMITREQUEST, because CASHBACK
                    // sits between SET and LIMIT. This branch and the later SetLimit branch cannot
                    // capture each other's requests by name.
                    APIUtilityDetails.SetCashBackLimitRequest objSetCashBackLimitRequest = new APIUtilityDetails.SetCashBackLimitRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "SetCashBackLimitRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.SetCashBackLimitRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.SetCashBackLimitRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objSetCashBackLimitRequest = (APIUtilityDetails.SetCashBackLimitRequest)objRequest;

                    if (objSetCashBackLimitRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objSetCashBackLimitRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objSetCashBackLimitRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    // The raw input is passed through as well.
                    msgbuilderString = BuildSetCashBackLimitRequest(objSetCashBackLimitRequest, ref objValidationResult, intClientNo,input);
                }

                else if (input.ToUpper().Contains("WICCARDREQUEST"))
                {
                    // Four branches give their Build method the raw input as the last argument:
                    // TransRequest, SignatureRequest, SetCashBackLimitRequest and this one. The
                    // configuration branch also passes it, but in second place.
                    APIUtilityDetails.WICCardRequest objWICCardRequest = new APIUtilityDetails.WICCardRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "WICCardRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.WICCardRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.WICCardRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objWICCardRequest = (APIUtilityDetails.WICCardRequest)objRequest;

                    if (objWICCardRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objWICCardRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objWICCardRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    // The raw input is passed through as well.
                    msgbuilderString = BuildWICCardRequest(objWICCardRequest, ref objValidationResult, intClientNo, input);
                }

                else if (input.ToUpper().Contains("OTHERAMOUNTREQUEST"))
                {
                    // This is the 21st test, so any of the twenty names before it that appears in
                    // an other-amount request's values diverts the request to that earlier branch.
                    APIUtilityDetails.OtherAmountRequest objOtherAmountRequest = new APIUtilityDetails.OtherAmountRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "OtherAmountRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.OtherAmountRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.OtherAmountRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objOtherAmountRequest = (APIUtilityDetails.OtherAmountRequest)objRequest;

                    if (objOtherAmountRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objOtherAmountRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objOtherAmountRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildOtherAmountRequest(objOtherAmountRequest, ref objValidationResult, intClientNo);
                }


                else if (input.ToUpper().Contains("GETSTOREDBATCHREQUEST"))
                {
                    // GETSTOREDBATCHREQUEST and UPLOADSTOREDBATCHREQUEST share STOREDBATCHREQUEST
                    // but start differently. Neither test matches the other's name, so their order
                    // is free.
                    APIUtilityDetails.GetStoredBatchRequest objGetStoredBatchRequest = new APIUtilityDetails.GetStoredBatchRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "GetStoredBatchRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.GetStoredBatchRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.GetStoredBatchRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objGetStoredBatchRequest = (APIUtilityDetails.GetStoredBatchRequest)objRequest;

                    if (objGetStoredBatchRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objGetStoredBatchRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objGetStoredBatchRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildGetStoredBatchRequest(objGetStoredBatchRequest, ref objValidationResult, intClientNo);
                }


                else if (input.ToUpper().Contains("UPLOADSTOREDBATCHREQUEST"))
                {
                    APIUtilityDetails.UploadStoredBatchRequest objUploadStoredBatchRequest = new APIUtilityDetails.UploadStoredBatchRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {

                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "UploadStoredBatchRequest");
                        
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.UploadStoredBatchRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.UploadStoredBatchRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objUploadStoredBatchRequest = (APIUtilityDetails.UploadStoredBatchRequest)objRequest;

                    if (objUploadStoredBatchRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objUploadStoredBatchRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objUploadStoredBatchRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildUploadStoredBatchRequest(objUploadStoredBatchRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("GETSCPDETAILSREQUEST"))
                {
                    // SCP details requests record no session time.
                    APIUtilityDetails.GetSCPDetailsRequest objGetSCPDetailsRequest = new APIUtilityDetails.GetSCPDetailsRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "GetSCPDetailsRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.GetSCPDetailsRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.GetSCPDetailsRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objGetSCPDetailsRequest = (APIUtilityDetails.GetSCPDetailsRequest)objRequest;

                    msgbuilderString = BuildGetSCPDetailsRequest(objGetSCPDetailsRequest, ref objValidationResult, intClientNo);
                }


                else if (input.ToUpper().Contains("CCTCONFIGURATIONREQUEST"))
                {

                    // Matched by CCTCONFIGURATIONREQUEST but parsed under the BELTETRA name, like
                    // the ticket display, restart and calibrate branches.
                    APIUtilityDetails.BELTETRAConfigurationRequest objBELTETRAConfigurationRequest = new APIUtilityDetails.BELTETRAConfigurationRequest();
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "BELTETRAConfigurationRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.BELTETRAConfigurationRequest), true);
                    }
                    else
                    {
                       
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.BELTETRAConfigurationRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));

                    }

                    objBELTETRAConfigurationRequest = (APIUtilityDetails.BELTETRAConfigurationRequest)objRequest;
                    if (objBELTETRAConfigurationRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objBELTETRAConfigurationRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objBELTETRAConfigurationRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    // This Build method takes the raw input as its second argument, before
                    // objValidationResult, unlike the branches that pass it last.
                    msgbuilderString = BuildBELTETRAConfigurationRequest(objBELTETRAConfigurationRequest, input , ref objValidationResult, intClientNo);
                }
                else if (input.ToUpper().Contains("POSFEATUREDLISTREQUEST"))
                {
                    // POSFEATUREDLISTREQUEST does not contain SHOWLISTREQUEST, so the earlier
                    // ShowList test does not capture featured list requests by name.
                    APIUtilityDetails.PosFeaturedListRequest objPosFeaturedListRequest = new APIUtilityDetails.PosFeaturedListRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "PosFeaturedListRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.PosFeaturedListRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.PosFeaturedListRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objPosFeaturedListRequest = (APIUtilityDetails.PosFeaturedListRequest)objRequest;

                    if (objPosFeaturedListRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objPosFeaturedListRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objPosFeaturedListRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }


                    msgbuilderString = BuildPosFeaturedListRequest(objPosFeaturedListRequest, ref objValidationResult, intClientNo);
                }


                else if (input.ToUpper().Contains("SETLIMITREQUEST"))
                {
                    // Reached only after the FloorLimitOverride and SetCashBackLimit tests have
                    // failed, which already means neither of those names is in the input.
                    APIUtilityDetails.SetLimitRequest objSetLimitRequest = new APIUtilityDetails.SetLimitRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "SetLimitRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.SetLimitRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.SetLimitRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objSetLimitRequest = (APIUtilityDetails.SetLimitRequest)objRequest;

                    if (objSetLimitRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objSetLimitRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objSetLimitRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildSetLimitRequest(objSetLimitRequest, ref objValidationResult, intClientNo);
                }
                else if (input.ToUpper().Contains("SETSTATICIPADDRREQUEST"))
                {
                    // Static address requests record no session time.
                    APIUtilityDetails.SetStaticIPAddrRequest objSetStaticIPAddrRequest = new APIUtilityDetails.SetStaticIPAddrRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "SetStaticIPAddrRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.SetStaticIPAddrRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.SetStaticIPAddrRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objSetStaticIPAddrRequest = (APIUtilityDetails.SetStaticIPAddrRequest)objRequest;

                    msgbuilderString = BuildSetStaticIPAddrRequest(objSetStaticIPAddrRequest, ref objValidationResult, intClientNo);
                }
                else if (input.ToUpper().Contains("LANEREQUEST"))
                {
                    // LANEREQUEST is short, so it appears more easily inside other text. Tested
                    // this late, it loses to every earlier name but still wins over the device,
                    // config parameter, file download and registration tests below it.
                    APIUtilityDetails.LaneRequest objLaneRequest = new APIUtilityDetails.LaneRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "LaneRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.LaneRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.LaneRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objLaneRequest = (APIUtilityDetails.LaneRequest)objRequest;

                    if (objLaneRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objLaneRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objLaneRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildLaneRequest(objLaneRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("DEVICEDATAREQUEST"))
                {
                    // DEVICEDATAREQUEST and DEVICEOPERATIONREQUEST share only DEVICE. Neither test
                    // matches the other, so their order does not affect matching.
                    APIUtilityDetails.DeviceDataRequest objDeviceDataRequest = new APIUtilityDetails.DeviceDataRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "DeviceDataRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.DeviceDataRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.DeviceDataRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objDeviceDataRequest = (APIUtilityDetails.DeviceDataRequest)objRequest;

                    if (objDeviceDataRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objDeviceDataRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objDeviceDataRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildDeviceDataRequest(objDeviceDataRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("DEVICEOPERATIONREQUEST"))
                {
                    APIUtilityDetails.DeviceOperationRequest objDeviceOperationRequest = new APIUtilityDetails.DeviceOperationRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "DeviceOperationRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.DeviceOperationRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.DeviceOperationRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objDeviceOperationRequest = (APIUtilityDetails.DeviceOperationRequest)objRequest;

                    if (objDeviceOperationRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objDeviceOperationRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objDeviceOperationRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildDeviceOperationRequest(objDeviceOperationRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("GETCONFIGPARAMREQUEST"))
                {
                    // GETCONFIGPARAMREQUEST and SETCONFIGPARAMREQUEST differ only in the first
                    // letter, and neither contains the other, so each test selects its own type.
                    APIUtilityDetails.GetConfigParamRequest objGetConfigParamRequest = new APIUtilityDetails.GetConfigParamRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "GetConfigParamRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.GetConfigParamRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.GetConfigParamRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objGetConfigParamRequest = (APIUtilityDetails.GetConfigParamRequest)objRequest;

                    if (objGetConfigParamRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objGetConfigParamRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objGetConfigParamRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildGetConfigParamRequest(objGetConfigParamRequest, ref objValidationResult, intClientNo);
                }
                else if (input.ToUpper().Contains("SETCONFIGPARAMREQUEST"))
                {
                    APIUtilityDetails.SetConfigParamRequest objSetConfigParamRequest = new APIUtilityDetails.SetConfigParamRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "SetConfigParamRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.SetConfigParamRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.SetConfigParamRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objSetConfigParamRequest = (APIUtilityDetails.SetConfigParamRequest)objRequest;

                    if (objSetConfigParamRequest.SessionId != null && !GlobalVar.dictToMaintianSessionID.ContainsKey(objSetConfigParamRequest.SessionId))
                    {
                        GlobalVar.dictToMaintianSessionID.Add(objSetConfigParamRequest.SessionId, DateTime.Now.ToString("MMddyyyyhhmmss"));
                    }

                    msgbuilderString = BuildSetConfigParamRequest(objSetConfigParamRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("FILEDOWNLOADER"))
                {
                    // Only this branch logs the raw input before parsing, using the global client
                    // number rather than intClientNo.
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "In BuildXMLRequestInBELTETRAFormat : " + input);

                    // File download, deregistration and registration requests never add a session
                    // entry.
                    APIUtilityDetails.FileDownloaderRequest objFileDownloaderRequest = new APIUtilityDetails.FileDownloaderRequest();

                    // The test is FILEDOWNLOADER without REQUEST, so once the earlier tests fail,
                    // any input containing that word lands here. The JSON root used is
                    // FileDownloaderRequest.
                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "FileDownloaderRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.FileDownloaderRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.FileDownloaderRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    // With no SessionId check in this branch, a null parse result reaches
                    // BuildFileDownloderRequest as null. The same holds for the other branches
                    // without session handling.
                    objFileDownloaderRequest = (APIUtilityDetails.FileDownloaderRequest)objRequest;

                    msgbuilderString = BuildFileDownloderRequest(objFileDownloaderRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("DEREGISTRATIONREQUEST"))
                {
                    // DEREGISTRATIONREQUEST is not inside AESDKREGISTRATIONREQUEST, because the
                    // letters before REGISTRATION differ. Deregistration and registration requests
                    // stay in their own branches.
                    APIUtilityDetails.DeRegistrationRequest objDeRegistrationRequest = new APIUtilityDetails.DeRegistrationRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "DeRegistrationRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.DeRegistrationRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.DeRegistrationRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objDeRegistrationRequest = (APIUtilityDetails.DeRegistrationRequest)objRequest;

                    msgbuilderString = BuildDeRegistrationRequest(objDeRegistrationRequest, ref objValidationResult, intClientNo);
                }

                else if (input.ToUpper().Contains("AESDKREGISTRATIONREQUEST"))
                {
                    // This is the last named test. It runs only when all 35 names above are absent
                    // from the input.
                    APIUtilityDetails.AESDKRegistrationRequest objAESDKRegistrationRequest = new APIUtilityDetails.AESDKRegistrationRequest();

                    if (ServiceManager.UtilityManager.AESDK_CONFIG.ISJSON)
                    {
                        strJSONRequest = GlobalVar.GetJsonInDeserializableFormat(input, "AESDKRegistrationRequest");
                        objRequest = GlobalVar.DeSerializeJson(strJSONRequest, typeof(APIUtilityDetails.AESDKRegistrationRequest), true);
                    }
                    else
                    {
                        deserializer = new XmlSerializer(typeof(APIUtilityDetails.AESDKRegistrationRequest));
                        objRequest = deserializer.Deserialize(new StringReader(input));
                    }
                    objAESDKRegistrationRequest = (APIUtilityDetails.AESDKRegistrationRequest)objRequest;

                    msgbuilderString = BuildAESDKRegistrationRequest(objAESDKRegistrationRequest, ref objValidationResult, intClientNo);
                }
                else
                {
                    // Unrecognised input is returned as given, and objValidationResult is left as
                    // the caller passed it, so nothing here marks such a request invalid.
                    msgbuilderString = input;
                }

            }
            catch (Exception ex)
            {
                // Logs only the exception message, not the stack or input. The thread prefix uses
                // the global client number, not intClientNo.
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Error in BuildXMLRequestInBELTETRAFormat : " + ex.Message);
                    
                // Every failure in parsing or building collapses into this one generic result.
                // Callers cannot tell malformed input from a Build error.
                objValidationResult.IsValidRequest = false;
                // Every assignment to msgbuilderString in the try is a branch's last statement and
                // completes only after its Build call returns. Whenever this catch runs, the
                // method therefore returns the original input. objValidationResult is passed by
                // ref, so these writes reach the caller whether VALIDATION_RESULT is a class or a
                // struct.
                objValidationResult.ErrorsInRequest = "Custom Error Message Internal Error";
            }

            // On failure this is the value held before the exception, not a built message. Callers
            // must check objValidationResult.IsValidRequest before sending it on.
            return msgbuilderString;
        }
    }
}
