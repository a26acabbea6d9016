/*
 * Turns a POS set-limit request into the JSON request sent on. BuildRequest copies the identity
 * fields, then calls GetLimitdetails once for each SetLimitDetails entry. GetLimitdetails flattens
 * that entry's tender parameters into one {RS}-separated string, which BuildRequest stores in the
 * card property chosen by the entry's CardType. GetLimitdetails fills a six-row grid whose columns
 * 50, 51 and 52 hold parameter values by ParameterID, and ResetGrid blanks it. The same DataTable
 * is reused for every card, so it must be blanked before each one, which GetLimitdetails does
 * first. The remaining classes give the XML shape of the incoming limit details.
 */
using System;
using System.Collections.Generic;
using System.Text;
using IApiInterface.Response;
using UtilityManager;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Data;

namespace IApiInterface.Request
{
    /// <summary>
    /// Serves both as the incoming POS request and, through a fresh instance built in BuildRequest,
    /// as the outgoing JSON body; the outgoing copy gets only the identity fields and the card
    /// strings.
    /// </summary>
    public class SetLimitRequest : RequestBase
    {
        /// <summary>
        /// Additional POS supplied parameter to indicate what data the POS is trying to set.
        /// 0- Save the parameters in the buffer.
        /// 1- Update the  device with the current parameter values saved in the buffer 
        /// 2- Retrieve the parameter status from the device 
        /// 3- Clear the limit buffer and now the PIN ENTRY device access will not be allowed.
        /// 4- Save the basic limit buffer parameters to all Saved Profiles and Factory Defaults (basic limit buffer term is for P2PE applications only)
        /// 5-Save the advanced limit buffer parameters to the device (advanced limit buffer term is for P2PE applications only)
        /// 6-Reset the Device to Factory Defaults
        /// 
        /// (Responses 4,5 and 6 DO NOT discover any data from the PIN ENTRY Device, do not really save/update/reset data in the device)
        /// </summary>
        public string SetLimitType { get; set; }
        /// <summary>
        /// The card properties carry dotted JSON keys 92.26.1 to 92.26.19; BuildRequest fills each
        /// from the string built for the matching card type code, and any card not sent stays null.
        /// </summary>
        [JsonProperty("92.26.1")]
        public string Visa { get; set; }
        [JsonProperty("92.26.2")]
        public string Master { get; set; }
        [JsonProperty("92.26.3")]
        public string Discover { get; set; }
        [JsonProperty("92.26.4")]
        public string Amex { get; set; }
        [JsonProperty("92.26.5")]
        public string JCB { get; set; }
        [JsonProperty("92.26.6")]
        public string Dinner { get; set; }
        [JsonProperty("92.26.7")]
        public string Puredebit { get; set; }
        [JsonProperty("92.26.8")]
        public string Interac { get; set; }
        [JsonProperty("92.26.9")]
        public string DNA { get; set; }
        [JsonProperty("92.26.10")]
        public string Gift { get; set; }


        [JsonProperty("92.26.11")]
        public string EBT { get; set; }
        [JsonProperty("92.26.12")]
        public string FSA { get; set; }
        [JsonProperty("92.26.13")]
        public string Prepaid { get; set; }
        [JsonProperty("92.26.14")]
        public string PLCC { get; set; }
        [JsonProperty("92.26.15")]
        public string Fleet { get; set; }
        [JsonProperty("92.26.16")]
        public string WIC { get; set; }
        [JsonProperty("92.26.17")]
        public string EWIC { get; set; }
        [JsonProperty("92.26.18")]
        public string EPP { get; set; }
        [JsonProperty("92.26.19")]
        public string PrepaidGift { get; set; }
        /// <summary>
        /// Input only: BuildRequest reads the per-card details from here and does not copy this
        /// object into the outgoing JSON request.
        /// </summary>
        [XmlElement(ElementName = "SetLimitDetailsInfo")]
        public SetLimitDetailsInfo SetLimitDetailsInfo { get; set; }

        [AdsdkSpec(Version = "6.128")]
        public string SessionId { get; set; }

        /// <summary>
        /// Casts the generic request, records the sender and wait time in objIdentityData, and
        /// returns a SetLimitJsonRequest; on any exception it sets isSendResponseToPos with code
        /// 40007 and returns null, so the caller answers the POS itself.
        /// </summary>
        public override object BuildRequest(object objRequest, int intThreadID, ref IdentityData objIdentityData, ref string strResponseCode, ref string strResponseText, ref bool isSendResponseToPos)
        {
            try
            {
                // An object of another type throws InvalidCastException here, which ends in the
                // catch below with INVALID REQUEST.
                SetLimitRequest objSetLimitRequest = (SetLimitRequest)objRequest;

                objIdentityData.POSID = objSetLimitRequest.POSID;
                objIdentityData.APPID = objSetLimitRequest.APPID;
                objIdentityData.CCTID = objSetLimitRequest.CCTID;
                // The timeout is looked up by request name in configuration, never taken from the
                // request.
                objIdentityData.Timeout = AesdkMethod.GetAesdkTimeout("SetLimitRequest");
                objIdentityData.ThreadID = intThreadID;


                // The outgoing body is a new SetLimitRequest, so SetLimitType, SessionId and
                // SetLimitDetailsInfo from the POS are not carried over; only the identity fields
                // and the card strings assigned below are.
                SetLimitJsonRequest objSetLimitJsonRequest = new SetLimitJsonRequest
                {
                    SetLimitRequest = new SetLimitRequest()
                    {
                        POSID = objSetLimitRequest.POSID,
                        APPID = objSetLimitRequest.APPID,
                        CCTID = objSetLimitRequest.CCTID,

                    },
                    AdditionalInfo = new BeltetraJsonRequestBase.AdditionalInfo { ThreadID = intThreadID.ToString() }
                };

                // Holds the string of the card being processed; each loop pass replaces it before
                // it is assigned to a card property.
                string strTenderData = string.Empty;
                // The dictionary keys are the card type codes that earn an enable prefix in
                // GetLimitdetails. For i from 1 to 9, key i maps to i; for i from 10 to 19, keys
                // run from 53 upward, e.g. i=10 gives key 53 and i=19 gives key 62. Only the keys
                // are looked up.
                int count = 53;
                Dictionary<int, int> trackDic = new Dictionary<int, int>();
                for (int i = 1; i <= 19; i++)
                {
                    if (i < 10)
                        trackDic.Add(i, i);
                    else
                        trackDic.Add(count++, i);


                }
                // The grid holds values for tender types 50, 51 and 52, one row per ParameterID 1
                // to 6; the Sr.NO column keeps the row number and is never written to the output.
                DataTable dt = new DataTable();
                dt.Columns.Add("Sr.NO");
                dt.Columns.Add("50");
                dt.Columns.Add("51");
                dt.Columns.Add("52");


                // Each row is created with only its Sr.NO cell set; the three value columns start
                // as DBNull and so read as empty strings.
                var dr = dt.Rows.Add(new object[] { "1" });
                dr = dt.Rows.Add(new object[] { "2" });
                dr = dt.Rows.Add(new object[] { "3" });
                dr = dt.Rows.Add(new object[] { "4" });
                dr = dt.Rows.Add(new object[] { "5" });
                dr = dt.Rows.Add(new object[] { "6" });

                // With missing or empty details, every card property stays null and the request is
                // still returned.
                if (objSetLimitRequest.SetLimitDetailsInfo != null && objSetLimitRequest.SetLimitDetailsInfo.SetLimitDetails != null)
                {
                    if (objSetLimitRequest.SetLimitDetailsInfo.SetLimitDetails.Count > 0)
                    {
                        // Cards are processed in list order.
                        foreach (var item in objSetLimitRequest.SetLimitDetailsInfo.SetLimitDetails)
                        {
                            // The same DataTable is passed for every card; GetLimitdetails blanks
                            // its cells at the start of each card so no values carry over.
                            strTenderData = GetLimitdetails(item, trackDic, dt);
                            // A null CardType throws here and fails the whole request with 40007.
                            // A code that matches no case drops its built string, and a repeated
                            // code overwrites the earlier card's string.
                            switch (item.CardType.Trim())
                            {
                                case "1":
                                    objSetLimitJsonRequest.SetLimitRequest.Visa = strTenderData;
                                    break;
                                case "2":
                                    objSetLimitJsonRequest.SetLimitRequest.Master = strTenderData;
                                    break;
                                case "3":
                                    objSetLimitJsonRequest.SetLimitRequest.Discover = strTenderData;
                                    break;
                                case "4":
                                    objSetLimitJsonRequest.SetLimitRequest.Amex = strTenderData;
                                    break;
                                case "5":
                                    objSetLimitJsonRequest.SetLimitRequest.JCB = strTenderData;
                                    break;
                                case "6":
                                    objSetLimitJsonRequest.SetLimitRequest.Dinner = strTenderData;
                                    break;
                                case "7":
                                    objSetLimitJsonRequest.SetLimitRequest.Puredebit = strTenderData;
                                    break;
                                case "8":
                                    objSetLimitJsonRequest.SetLimitRequest.Interac = strTenderData;
                                    break;
                                case "9":
                                    objSetLimitJsonRequest.SetLimitRequest.DNA = strTenderData;
                                    break;
                                case "53":
                                    objSetLimitJsonRequest.SetLimitRequest.Gift = strTenderData;
                                    break;

                                case "54":
                                    objSetLimitJsonRequest.SetLimitRequest.EBT = strTenderData;
                                    break;
                                case "55":
                                    objSetLimitJsonRequest.SetLimitRequest.FSA = strTenderData;
                                    break;

                                case "56":
                                    objSetLimitJsonRequest.SetLimitRequest.Fleet = strTenderData;
                                    break;
                                case "57":
                                    objSetLimitJsonRequest.SetLimitRequest.Prepaid = strTenderData;
                                    break;
                                case "58":
                                    objSetLimitJsonRequest.SetLimitRequest.PLCC = strTenderData;
                                    break;
                                case "59":
                                    objSetLimitJsonRequest.SetLimitRequest.EWIC = strTenderData;
                                    break;
                                case "60":
                                    objSetLimitJsonRequest.SetLimitRequest.WIC = strTenderData;
                                    break;
                                case "61":
                                    objSetLimitJsonRequest.SetLimitRequest.EPP = strTenderData;
                                    break;
                                case "62":
                                    objSetLimitJsonRequest.SetLimitRequest.PrepaidGift = strTenderData;
                                    break;
                            }
                        }
                    }

                }


                return objSetLimitJsonRequest;
            }
            catch (Exception ex)
            {
                // These ref values are what the caller sends back to the POS instead of forwarding
                // a request.
                isSendResponseToPos = true;
                strResponseCode = "40007";
                strResponseText = "INVALID REQUEST";
                LogErrorMessage(AesdkMethod.GetThreadID() + "Error in BuildRequest for CloseTransactionRequest: " + ex.Message.ToString());
                return null;
            }
        }

        /// <summary>
        /// Builds one card's string in three parts: the CardTypeEnable value plus {RS} when the
        /// card type is a known code, then each non-grid tender value plus {RS}, then the six grid
        /// rows, each ending in {RS}. An error on a single tender item is logged and skipped; any
        /// other error stops the build and returns whatever was appended so far.
        /// </summary>
        public string GetLimitdetails(SetLimitDetails objLimitDetails, Dictionary<int, int> dicCards, DataTable dtData)
        {
            string strtendata = string.Empty;
            try
            {
                // Blanks values left in the shared grid by the previous card.
                if (dtData != null)
                    ResetGrid(dtData);
                string type = objLimitDetails.CardType;
                string enable = objLimitDetails.CardTypeEnable;
                bool result;
                int val;
                // Convert.ToInt32 turns a null CardType into 0, which is not a key. Non-numeric
                // text throws, which ends the method through the outer catch with an empty result.
                result = dicCards.TryGetValue(Convert.ToInt32(type), out val);
                if (result)
                {
                    // The enable flag is always the first field when present, e.g. "1{RS}" for
                    // CardTypeEnable "1".
                    strtendata += enable + "{RS}";
                }
                // A null TenderDetails or TenderDetail list throws here, leaving only the enable
                // prefix as the result; an empty list skips the grid output entirely.
                if (objLimitDetails.TenderDetails.TenderDetail.Count > 0)
                {
                    foreach (var item in objLimitDetails.TenderDetails.TenderDetail)
                    {
                        // Tender types are compared after trimming, so " 50 " still goes to the
                        // grid.
                        String strTenderType = item.TenderType.ToUpper().Trim();

                        // A null TenderItem list throws here and ends the method through the outer
                        // catch, not the per-item one.
                        if (item.TenderItem.Count > 0)
                        {
                            foreach (var subItem in item.TenderItem)
                            {
                                try
                                {
                                    if (strTenderType == "50" || strTenderType == "51" || strTenderType == "52")
                                    {

                                        // ParameterID 1 to 6 selects rows 0 to 5, and the tender
                                        // type names the column. An ID outside that range, or a
                                        // non-numeric one, throws and is logged by the inner
                                        // catch, which skips only this item. A repeated ID
                                        // overwrites the earlier value.
                                        dtData.Rows[Convert.ToInt32(subItem.ParameterID.Trim()) - 1][strTenderType] = subItem.ParameterValue;
                                    }
                                    else
                                    {
                                        // A value for any other tender type is appended directly
                                        // and also blanks every cell of the grid, so 50/51/52 values
                                        // read earlier for this card are lost.
                                        strtendata += subItem.ParameterValue + "{RS}";
                                        if (dtData != null)
                                            ResetGrid(dtData);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    LogErrorMessage("Error in SetLimitRequest- GetLimitdetails: " + ex.Message);
                                }
                            }

                        }
                    }

                    // Blanking the grid keeps its rows rather than nulling the table, so this check
                    // is always true; after a blank the loop below appends empty rows.
                    if (dtData != null)
                    {
                        StringBuilder sb = new StringBuilder();

                        // Rows 0 and 1 join the three column values with no separator, while rows
                        // 2 to 5 separate them with ~. For example, row 2 with 50="100", 51 empty
                        // and 52="200" gives "100~~200{RS}", and row 0 with 50="A" and 51="B"
                        // gives "AB{RS}".
                        for (int i = 0; i < dtData.Rows.Count; i++)
                        {
                            string[] arr1 = new string[dtData.Columns.Count];

                            // arr1[0] stays null because j starts at 1, skipping Sr.NO;
                            // string.Join treats that null as empty, and DBNull cells give empty
                            // strings.
                            for (int j = 1; j < dtData.Rows[i].ItemArray.Length; j++)
                            {
                                arr1[j] = dtData.Rows[i].ItemArray[j].ToString();
                            }

                            if (i < 2)
                                sb.Append(string.Join("", arr1));
                            else
                                sb.Append(arr1[1] + "~" + arr1[2] + "~" + arr1[3]);

                            sb.Append("{RS}");

                        }

                        // The grid text always follows the enable flag and any directly appended
                        // tender values.
                        strtendata += sb;
                    }
                }


            }
            catch (Exception ex)
            {
                LogErrorMessage("Error in SetLimitRequest- GetLimitdetails Method: " + ex.Message);
            }
            // Returns an empty string when nothing could be built; BuildRequest still assigns it
            // to the card property.
            return strtendata;
        }

        /// <summary>
        /// Sets every cell except column 0 to DBNull, so the row count and the Sr.NO numbers
        /// survive and later ToString calls yield empty strings.
        /// </summary>
        private static void ResetGrid(DataTable dtData)
        {
            foreach (DataRow row in dtData.Rows)
            {
                for (int j = 1; j < dtData.Columns.Count; j++)
                    row[j] = DBNull.Value;
            }
        }
    }

    /// <summary>
    /// Wrapper that is serialized with the set-limit body and the thread ID under their own JSON
    /// keys.
    /// </summary>
    public class SetLimitJsonRequest : BeltetraJsonRequestBase
    {
        [JsonProperty("SetLimitRequest")]
        public SetLimitRequest SetLimitRequest { get; set; }

        [JsonProperty("AdditionalInfo")]
        public AdditionalInfo AdditionalInfo { get; set; }
    }

    /// <summary>
    /// XML shape of the incoming limit data: a list of SetLimitDetails, each with card type, enable
    /// flag and tender details, down to TenderItem pairs of parameter ID and value.
    /// </summary>
    [XmlRoot(ElementName = "SetLimitDetailsInfo")]
    public class SetLimitDetailsInfo
    {

        /// <summary>
        /// XmlElement on a list reads repeated SetLimitDetails elements directly, with no wrapping
        /// list element.
        /// </summary>
        [XmlElement(ElementName = "SetLimitDetails")]
        public List<SetLimitDetails> SetLimitDetails { get; set; }
    }

    [XmlRoot(ElementName = "SetLimitDetails")]
    public class SetLimitDetails
    {

        [XmlElement(ElementName = "CardType")]
        public string CardType { get; set; }

        [XmlElement(ElementName = "CardTypeEnable")]
        public string CardTypeEnable { get; set; }

        [XmlElement(ElementName = "TenderDetails")]
        public TenderDetails TenderDetails { get; set; }
    }

    [XmlRoot(ElementName = "TenderDetails")]
    public class TenderDetails
    {

        [XmlElement(ElementName = "TenderDetail")]
        public List<TenderDetail> TenderDetail { get; set; }
    }

    [XmlRoot(ElementName = "TenderDetail")]
    public class TenderDetail
    {

        [XmlElement(ElementName = "TenderType")]
        public string TenderType { get; set; }

        [XmlElement(ElementName = "TenderTypeEnable")]
        public string TenderTypeEnable { get; set; }

        [XmlElement(ElementName = "TenderItem")]
        public List<TenderItem> TenderItem { get; set; }
    }
    [XmlRoot(ElementName = "TenderItem")]
    public class TenderItem
    {

        /// <summary>
        /// Parsed as the row number 1 to 6 only when the parent TenderType is 50, 51 or 52; for
        /// other tender types only ParameterValue is used.
        /// </summary>
        [XmlElement(ElementName = "ParameterID")]
        public string ParameterID { get; set; }

        [XmlElement(ElementName = "ParameterValue")]
        public string ParameterValue { get; set; }
    }
}
