/*
 * Turns raw host replies and request text into the values the message builder uses: currency
 * details from a numeric code, a CVV result digit, a tag value from XML-like or flat JSON-like
 * text, account lookup fields, rewards card fields, and EMV receipt data.
 * ParseAccountLookupResponse fills a ClGaldeNoResponse from a delimited reply.
 * GetAccountLookupValuesCustomization and RewardCardValuesForCustomization take such a response
 * object and copy its fields into Account and RewardsCardDetail objects. The two EMV methods split
 * a URL-encoded list of TAG~value records, one into an EMVDetailsData object and the other into
 * labelled receipt lines. Apart from Get_CVV_Result, which has no handler, each method catches its
 * own exceptions, logs them through the shared static log4net logger and returns whatever it had
 * built so far. The two customization methods also write a marker into
 * GlobalVar.gstrRequestForResponseError when it is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Reflection;
using ServiceManager.UtilityManager;
using System.Text.RegularExpressions;
using System.Web;

/// <purpose>
/// This file handles functions from MessageBuilder component.
/// </purpose>
///
namespace TransactionManager.MessageBuilder
{
    /// <className>
    /// Class which gets input and response messages
    /// </className>
    public class ResponseMessageHelper
    {
       /// <summary>
        /// Gets the currency details from currency code.
        /// </summary>
        /// 
        /// <param name="strCurrencyCode">The string currency code.</param>
        /// <returns></returns>

        public string[] ToGetCurrencyDetailsFromCurrencyCode(int strCurrencyCode)
        {
            // Slot 0 gets the three-letter code, slot 1 the currency name and slot 2 the display
            // symbol. For a code with no case, all three slots stay null, so callers have to check
            // for null rather than for an empty string.
            string[] Values = new string[3];
                try
            {
                // The numeric code is matched exactly against each case. For example, 840 gives
                // {"USD", "US Dollar", "$"} and 978 gives {"EUR", "Euro", "€"}. A value such as 0,
                // a negative number or any unlisted code falls through every case and leaves the
                // array untouched.
                switch (strCurrencyCode)
                {
                    case 8:
                        Values[0] = "ALL";
                        Values[1] = "Lek";
                        // Where no short symbol is used, slot 2 holds the letter code with a
                        // trailing space. Prefixing it to an amount then reads naturally, for
                        // example "ALL 10.00", without the caller adding a separator.
                        Values[2] = "ALL ";
                        break;
                    case 12:
                        Values[0] = "DZD";
                        Values[1] = "Algerian Dinar";
                        Values[2] = "DZD ";
                        break;
                    case 32:
                        Values[0] = "ARS";
                        Values[1] = "Argentine Peso";
                        // Many currencies share "$" in slot 2, so the symbol alone does not
                        // identify the currency and slot 0 has to be used for that. "¥" is shared
                        // in the same way by 156 and 392, and "£" by 818 and 826.
                        Values[2] = "$";
                        break;
                    case 36:
                        Values[0] = "AUD";
                        Values[1] = "Australian Dollar";
                        Values[2] = "$";
                        break;                        
                    case 44:
                        Values[0] = "BSD";
                        Values[1] = "Bahamian Dollar";
                        Values[2] = "B$";
                        break;                        
                    case 48:
                        Values[0] = "BHD";
                        Values[1] = "Bahraini Dinar";
                        Values[2] = "BHD ";
                        break;                        
                    case 50:
                        Values[0] = "BDT";
                        Values[1] = "Taka";
                        Values[2] = "Tk";
                        break;                        
                    case 52:
                        Values[0] = "BBD";
                        Values[1] = "Barbados Dollar";
                        Values[2] = "$";
                        break;                        
                    case 60:
                        Values[0] = "BMD";
                        Values[1] = "Bermudian Dollar";
                        Values[2] = "$";
                        break;                     
                    case 68:
                        Values[0] = "BOB";
                        Values[1] = "Boliviano";
                        Values[2] = "Bs";
                        break;                        
                    case 72:
                        Values[0] = "BWP";
                        Values[1] = "Pula";
                        Values[2] = "P";
                        break;                                
                    case 84:
                        Values[0] = "BZD";
                        Values[1] = "Belize Dollar";
                        Values[2] = "$";
                        break;                        
                    case 96:
                        Values[0] = "BND";
                        Values[1] = "Brunei Dollar";
                        Values[2] = "$";
                        break;                        
                    case 124:
                        Values[0] = "CAD";
                        Values[1] = "Canadian Dollar";
                        Values[2] = "$";
                        break;    
                    case 144:
                        Values[0] = "LKR";
                        Values[1] = "Sri Lanka Rupee";
                        Values[2] = "Rs";
                        break;                        
                    case 152:
                        Values[0] = "CLP";
                        Values[1] = "Chilean Peso";
                        Values[2] = "$";
                        break;                        
                    case 156:
                        Values[0] = "CNY";
                        Values[1] = "Yuan Renminbi";
                        Values[2] = "¥";
                        break;                        
                    case 170:
                        Values[0] = "COP";
                        Values[1] = "Colombian Peso";
                        Values[2] = "$";
                        break;                        
                    case 188:
                        Values[0] = "CRC";
                        Values[1] = "Costa Rican Colon";
                        Values[2] = "CRC ";
                        break;                        
                    case 191:
                        Values[0] = "HRK";
                        Values[1] = "Croatian Kuna";
                        Values[2] = "kn";
                        break;                        
                    case 203:
                        Values[0] = "CZK";
                        Values[1] = "Czech Koruna";
                        // Symbols such as "Kč", "€" and "zł" are not ASCII, so any output that
                        // carries slot 2 needs an encoding that can hold them.
                        Values[2] = "Kč";
                        break;                        
                    case 208:
                        Values[0] = "DKK";
                        Values[1] = "Danish Kroner";
                        // The same "kr" symbol is returned for 208, 352, 578 and 752; only slots 0
                        // and 1 tell these apart.
                        Values[2] = "kr";
                        break;                        
                    case 214:
                        Values[0] = "DOP";
                        Values[1] = "Dominican Peso";
                        Values[2] = "$";
                        break;                        
                    case 320:
                        Values[0] = "GTQ";
                        Values[1] = "Quetzal";
                        Values[2] = "Q";
                        break;                        
                    case 340:
                        Values[0] = "HNL";
                        Values[1] = "Lempira";
                        Values[2] = "L";
                        break;                        
                    case 344:
                        Values[0] = "HKD";
                        Values[1] = "Hong Kong Dollar";
                        Values[2] = "$";
                        break;                        
                    case 348:
                        Values[0] = "HUF";
                        Values[1] = "Forint";
                        Values[2] = "Ft";
                        break;                        
                    case 352:
                        Values[0] = "ISK";
                        Values[1] = "Iceland Krona";
                        Values[2] = "kr";
                        break;                        
                    case 356:
                        Values[0] = "INR";
                        Values[1] = "Indian Rupee";
                        Values[2] = "INR ";
                        break;                        
                    case 376:
                        Values[0] = "ILS";
                        Values[1] = "New Israeli Sheqel";
                        Values[2] = "ILS ";
                        break;                        
                    case 388:
                        Values[0] = "JMD";
                        Values[1] = "Jamaican Dollar";
                        Values[2] = "$";
                        break;                        
                    case 392:
                        Values[0] = "JPY";
                        Values[1] = "Japanese Yen";
                        Values[2] = "¥";
                        break;                        
                    case 398:
                        Values[0] = "KZT";
                        Values[1] = "Tenge";
                        Values[2] = "KZT ";
                        break;                        
                    case 400:
                        Values[0] = "JOD";
                        Values[1] = "Jordanian Dinar";
                        Values[2] = "JOD ";
                        break;                        
                    case 404:
                        Values[0] = "KES";
                        Values[1] = "Kenyan Shilling";
                        Values[2] = "K";
                        break;                        
                    case 410:
                        Values[0] = "KRW";
                        Values[1] = "Won";
                        Values[2] = "KRW ";
                        break;                        
                    case 414:
                        Values[0] = "KWD";
                        Values[1] = "Kuwait Dinar";
                        Values[2] = "KD";
                        break;                        
                    case 422:
                        Values[0] = "LBP";
                        Values[1] = "Lebanese Pound";
                        Values[2] = "LBP ";
                        break;                        
                    case 428:
                        Values[0] = "LVL";
                        Values[1] = "Latvian Lats";
                        Values[2] = "LVL ";
                        break;                        
                    case 430:
                        Values[0] = "LRD";
                        Values[1] = "Liberian Dollar";
                        Values[2] = "$";
                        break;                        
                    case 440:
                        Values[0] = "LTL";
                        Values[1] = "Lithuanian Litas";
                        Values[2] = "Lt";
                        break;                        
                    case 446:
                        Values[0] = "MOP";
                        Values[1] = "Pataca";
                        Values[2] = "$";
                        break;                        
                    case 458:
                        Values[0] = "MYR";
                        Values[1] = "Malaysian Ringitt";
                        Values[2] = "RM";
                        break;                        
                    case 480:
                        Values[0] = "MUR";
                        Values[1] = "Mauritius Rupee ";
                        Values[2] = "Rs";
                        break;                        
                    case 484:
                        Values[0] = "MXN";
                        Values[1] = "Mexican Peso";
                        Values[2] = "$";
                        break;                        
                    case 504:
                        Values[0] = "MAD";
                        Values[1] = "Moroccan Dirham";
                        Values[2] = "MAD ";
                        break;                        
                    case 512:
                        Values[0] = "OMR";
                        Values[1] = "Omani Rial";
                        Values[2] = "OMR ";
                        break;                        
                    case 554:
                        Values[0] = "NZD";
                        Values[1] = "New Zealand Dollar";
                        Values[2] = "$";
                        break;                        
                    case 566:
                        Values[0] = "NGN";
                        Values[1] = "Naira";
                        Values[2] = "NGN ";
                        break;                        
                    case 578:
                        Values[0] = "NOK";
                        Values[1] = "Norwegian Krone";
                        Values[2] = "kr";
                        break;                        
                    case 586:
                        Values[0] = "PKR";
                        Values[1] = "Pakistan Rupee";
                        Values[2] = "Rs";
                        break;                        
                    case 590:
                        Values[0] = "PAB";
                        Values[1] = "Balboa";
                        Values[2] = "B/.";
                        break;                        
                    case 604:
                        Values[0] = "PEN";
                        Values[1] = "Nuevo Sol";
                        Values[2] = "S/.";
                        break;                        
                    case 608:
                        Values[0] = "PHP";
                        Values[1] = "Philippine Peso";
                        Values[2] = "PHP ";
                        break;                        
                    case 634:
                        Values[0] = "QAR";
                        Values[1] = "Qatari Rial";
                        Values[2] = "QAR ";
                        break;                        
                    case 643:
                        Values[0] = "RUB";
                        Values[1] = "Russian Ruble";
                        Values[2] = "RUB ";
                        break;                        
                    case 682:
                        Values[0] = "SAR";
                        Values[1] = "Saudi Riyal";
                        Values[2] = "SAR ";
                        break;    
                    case 690:
                        Values[0] = "SCR";
                        Values[1] = "Seychelles Rupee";
                        Values[2] = "SCR ";
                        break;                        
                    case 702:
                        Values[0] = "SGD";
                        Values[1] = "Singapore Dollar";
                        Values[2] = "$";
                        break;                        
                    case 710:
                        Values[0] = "ZAR";
                        Values[1] = "South African Rand";
                        Values[2] = "R";
                        break;                        
                    case 752:
                        Values[0] = "SEK";
                        Values[1] = "Swedish Kroner";
                        Values[2] = "kr";
                        break;                        
                    case 756:
                        Values[0] = "CHF";
                        Values[1] = "Swiss Franc";
                        Values[2] = "CHF ";
                        break;                        
                    case 764:
                        Values[0] = "THB";
                        Values[1] = "Baht";
                        Values[2] = "THB ";
                        break;                        
                    case 780:
                        Values[0] = "TTD";
                        Values[1] = "Trinidad and Tobago Dollar";
                        Values[2] = "$";
                        break;                        
                    case 784:
                        Values[0] = "AED";
                        Values[1] = "United Arab Emirates Dirham";
                        Values[2] = "AED ";
                        break;                        
                    case 818:
                        Values[0] = "EGP";
                        Values[1] = "Egyptian Pound";
                        Values[2] = "£";
                        break;                     
                    case 826:
                        Values[0] = "GBP";
                        Values[1] = "British Pound";
                        Values[2] = "£";
                        break;                        
                    case 840:
                        Values[0] = "USD";
                        Values[1] = "US Dollar";
                        Values[2] = "$";
                        break;                        
                    case 886:
                        Values[0] = "YER";
                        Values[1] = "Yemeni Rial";
                        Values[2] = "YER ";
                        break;                        
                    case 901:
                        Values[0] = "TWD";
                        Values[1] = "New Taiwan Dollar";
                        Values[2] = "$";
                        break;                        
                    case 937:
                        Values[0] = "VEF";
                        Values[1] = "Venezuelan Bolivar new 2008";
                        Values[2] = "Bs.";
                        break;                        
                    case 944:
                        Values[0] = "AZN";
                        Values[1] = "Azerbaijanian Manat";
                        Values[2] = "AZN ";
                        break;                        
                    case 946:
                        Values[0] = "RON";
                        Values[1] = "Romanian New Leu";
                        Values[2] = "lei";
                        break;                        
                    case 949:
                        Values[0] = "TRY";
                        Values[1] = "New Turkish Lira";
                        Values[2] = "TRY ";
                        break;                        
                    case 951:
                        Values[0] = "XCD";
                        Values[1] = "East Caribbean Dollar";
                        Values[2] = "$";
                        break;                        
                    case 971:
                        Values[0] = "AFN";
                        Values[1] = "Afghani";
                        Values[2] = "AFN ";
                        break;                        
                    case 975:
                        Values[0] = "BGN";
                        Values[1] = "Bulgarian Lev";
                        Values[2] = "BGN ";
                        break;                        
                    case 978:
                        Values[0] = "EUR";
                        Values[1] = "Euro";
                        Values[2] = "€";
                        break;                        
                    case 980:
                        Values[0] = "UAH";
                        Values[1] = "Hryvnia";
                        Values[2] = "UAH ";
                        break;                        
                    case 985:
                        Values[0] = "PLN";
                        Values[1] = "Polish New Zloty";
                        Values[2] = "zł";
                        break;                        
                    case 986:
                        Values[0] = "BRL";
                        Values[1] = "Brazilian Real";
                        Values[2] = "R$";
                        break;                                                                                                        
                }
                }
                catch (Exception ex)
                {
                    // A failure is logged at Info level. The array is still returned, holding
                    // whatever slots had been set.
                    log.Info("Error in ToGetCurrencyDetailsFromCurrencyCode() : " + ex.Message);
                }
                return Values;
        }

        /// <summary>
        /// Get the result value.
        /// </summary>
        /// 
        /// <param name="strCVVResultFromHost">The STR CVV result from host.</param>
        /// <returns></returns>
        public string Get_CVV_Result(string strCVVResultFromHost)
        {
            // The tests use the trimmed, upper-case form of the input, so " m " maps to "1" just
            // as "M" does. Null, empty, all-whitespace and "P" give "0"; M gives "1", N "2", S "3"
            // and U "4". Any other input is returned unchanged, untrimmed and in its original
            // case, so " x" comes back as " x".
            if (String.IsNullOrEmpty(strCVVResultFromHost) || String.IsNullOrEmpty(strCVVResultFromHost.Trim()) || strCVVResultFromHost.ToUpper().Trim() == "P")
                return "0";
            else if (strCVVResultFromHost.ToUpper().Trim() == "M")
                return "1";
            else if (strCVVResultFromHost.ToUpper().Trim() == "N")
                return "2";
            else if (strCVVResultFromHost.ToUpper().Trim() == "S")
                return "3";
            else if (strCVVResultFromHost.ToUpper().Trim() == "U")
                return "4";
            else
                return strCVVResultFromHost;
        }


        /// <summary>
        /// Gets the value from request.
        /// </summary>
        /// 
        /// <param name="strRequest">The request text to search.</param>
        /// <param name="strTagToGetValue">The tag whose value is returned.</param>
        /// <returns></returns>
        public string Get_Value_From_Request(string strRequest, string strTagToGetValue)
        {
            // Holds the result; it stays empty if the first lookup throws before assigning it.
            string s = String.Empty;
            try
            {
                // First tries an XML-style lookup of the text between <tag> and </tag>, for
                // example tag Amount on "<Amount>10</Amount>". The JSON-like fallback below runs
                // only when this gives null or empty.
                s = GlobalVar.Between(strRequest, "<" + strTagToGetValue + ">", "</" + strTagToGetValue + ">");

                if (String.IsNullOrEmpty(s))
                {
                    // Fallback for flat JSON-like text: braces and double quotes are removed and
                    // the rest is split on commas. For example, {"Amount":"10","Tip":"2"} becomes
                    // the pieces "Amount:10" and "Tip:2". A value that itself contains a comma is
                    // cut at that comma.
                    string[] strArray = strRequest.Replace("{", String.Empty).Replace("}", String.Empty).Replace("\"", String.Empty).Split(',');

                    foreach (string strnewValue in strArray)
                    {
                        // Each piece is split on colons. A piece with one colon gives a name and a
                        // value. A piece with two colons is read as outer:name:value, which is how
                        // a one-level nested object arrives after stripping: {"Data":{"Tip":"2"}}
                        // becomes "Data:Tip:2", giving name Tip and value 2. Other shapes leave
                        // the name empty, so a value containing a colon, such as a time, is not
                        // matched.
                        string[] strNewTag = strnewValue.Split(':');
                        string strTagName = String.Empty;
                        string strTagValue = String.Empty;
                        if (strNewTag != null && strNewTag.Length > 0)
                        {
                            if (strNewTag.Length == 2)
                            {
                                strTagName = strNewTag[0].Trim();
                                strTagValue = strNewTag[1].Trim();
                            }
                            else if (strNewTag.Length == 3)
                            {
                                strTagName = strNewTag[1].Trim();
                                strTagValue = strNewTag[2].Trim();
                            }
                            // Names are trimmed and then compared exactly and case-sensitively.
                            // The first matching piece wins, so a later duplicate name is ignored.
                            if (strTagName == strTagToGetValue)
                            {
                                s = strTagValue;
                                return s;
                            }
                        }
                    }


                }
            }
            catch (Exception exc)
            {
                // Any exception is logged with the thread prefix, and the method goes on to return
                // s as it stood when the exception happened.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in Get_Value_From_Request=>> " + exc.Message);
            }
            // When the fallback finds no match, the result is whatever the first lookup returned.
            return s;
        }


        /// <summary>
        /// Parse the AccountLookupResponse.
        /// </summary>
        /// 
        /// <param name="strResponse">Returns the response of the transaction.</param>
        /// <returns></returns>
        public ClGaldeNoResponse ParseAccountLookupResponse(String strResponse)
        {
            // Parses a delimited account lookup response into a ClGaldeNoResponse. It also
            // builds an AccountAttributes XML fragment in Reserved1. On an exception, including a
            // null response, the object is returned with only the fields set before the failure.
            ClGaldeNoResponse objClTelbedorResponse = new ClGaldeNoResponse();
            try
            {
            // The replacements bring both separator styles into one form, <name>value. Pairs
            // written as name=value and led by '&' are converted, and so are pairs written as
            // name~value and led by the 0x1C character. The 0x1E characters are dropped. For
            // example, "&POSID=12" becomes "<POSID>12".
            strResponse = strResponse.Replace('&', '<');
            strResponse = strResponse.Replace('=', '>');
            // Every occurrence of the text CardToken gets a '<' in front of it, so a card token
            // field starts its own piece even when no separator comes before it. Where a separator
            // is already there, this only adds an empty piece, which the loop skips.
            strResponse = strResponse.Replace("CardToken", "<CardToken");
            strResponse = strResponse.Replace('\u001C', '<');
            strResponse = strResponse.Replace('~', '>');
            strResponse = strResponse.Replace('\u001E'.ToString(),string.Empty);
            // Splitting on '<' gives one piece per field. For example, "<POSID>12<CardType>PLC"
            // yields "", "POSID>12" and "CardType>PLC".
            String[] RunResponse = Regex.Split(strResponse.ToString(), "<");
            // Collects the XML fragment stored in Reserved1. Fields are appended in the order they
            // arrive. A repeated key is appended again, while its property keeps only the last
            // value.
            string builtResp=String.Empty;
            for (int i = 0; i < RunResponse.Length; i++)
            {
                    // Only the text between the first and second '>' is used as the value, so
                    // anything after a further '>' is dropped. Pieces with no '>' at all,
                    // including the empty ones, are ignored.
                    String[] strEqualTo = RunResponse[i].Split('>');
                    if (strEqualTo.Length > 1)
                {
                        // Keys are trimmed and upper-cased before matching, so "cardtype" and "
                        // CardType " both hit CARDTYPE, while values are stored untrimmed. An
                        // unknown key sets no property.
                        switch (strEqualTo[0].ToUpper().Trim())
                    {
                            // The header and routing fields down to PROCESSORRESPONSECODE are
                            // stored on the object only and are not added to the AccountAttributes
                            // fragment.
                            case "POSID":
                                objClTelbedorResponse.POSID = strEqualTo[1];
                                break;  
                            case "APPID":
                                objClTelbedorResponse.APPID = strEqualTo[1];
                                break;  
                            case "CCTID":
                                objClTelbedorResponse.CCTID = strEqualTo[1];
                                break;                             
                            case "HEADER":
                                objClTelbedorResponse.Header = strEqualTo[1];
                                break;
                            case "SEQUENCENUMBER":
                                objClTelbedorResponse.TransactionSequenceNumber = strEqualTo[1];
                            break;
                            case "LOOKUPTYPE":
                                objClTelbedorResponse.LookupType = strEqualTo[1];
                            break;
                            case "PROCESSORRESPONSECODE":
                                objClTelbedorResponse.ProcessorResponseCode = strEqualTo[1];
                            break;
                            case "CARDTOKEN":
                                // The <Account> element opens here and is closed only in the
                                // CUSTOMERSERVICEEXT case. The fragment is therefore balanced only
                                // when both fields arrive, with the card token first.
                                builtResp = builtResp + "<Account><CardToken>" + strEqualTo[1] + "</CardToken>";
                                objClTelbedorResponse.CardToken = strEqualTo[1];
                            break;
                            case "CARDNUMBER":
                                builtResp = builtResp + "<CardNumber>" + strEqualTo[1] + "</CardNumber>";
                                objClTelbedorResponse.CardNumber = strEqualTo[1];
                            break;
                            case "CARDTYPE":
                                builtResp = builtResp + "<CardType>" + strEqualTo[1] + "</CardType>";
                                objClTelbedorResponse.CardType = strEqualTo[1];
                            break;
                            case "KI":
                                builtResp = builtResp + "<KI>" + strEqualTo[1] + "</KI>";
                                objClTelbedorResponse.KI = strEqualTo[1];
                            break;
                            case "KITYPE":
                                builtResp = builtResp + "<KIType>" + strEqualTo[1] + "</KIType>";
                                objClTelbedorResponse.KIType = strEqualTo[1];
                            break;
                            case "FIRSTNAME":
                                builtResp = builtResp + "<FirstName>" + strEqualTo[1] + "</FirstName>";
                                objClTelbedorResponse.FirstName = strEqualTo[1];
                            break;
                            case "MIDDLENAME":
                                builtResp = builtResp + "<MiddleName>" + strEqualTo[1] + "</MiddleName>";
                                objClTelbedorResponse.MiddleName = strEqualTo[1];
                            break;
                            case "LASTNAME":
                                builtResp = builtResp + "<LastName>" + strEqualTo[1] + "</LastName>";
                                objClTelbedorResponse.LastName = strEqualTo[1];
                            break;
                            case "ADDRESSLINE1":
                                builtResp = builtResp + "<AddressLine1>" + strEqualTo[1] + "</AddressLine1>";
                                objClTelbedorResponse.AddressLine1 = strEqualTo[1];
                            break;
                            case "ADDRESSLINE2":
                                builtResp = builtResp + "<AddressLine2>" + strEqualTo[1] + "</AddressLine2>";
                                objClTelbedorResponse.AddressLine2 = strEqualTo[1];
                            break;
                            case "ADDRESSLINE3":
                                builtResp = builtResp + "<AddressLine3>" + strEqualTo[1] + "</AddressLine3>";
                                objClTelbedorResponse.AddressLine3 = strEqualTo[1];
                            break;
                            case "CITY":
                                builtResp = builtResp + "<City>" + strEqualTo[1] + "</City>";
                                objClTelbedorResponse.City = strEqualTo[1];
                            break;
                            case "STATECODE":
                                builtResp = builtResp + "<StateCode>" + strEqualTo[1] + "</StateCode>";
                                objClTelbedorResponse.StateCode = strEqualTo[1];
                            break;
                            case "COUNTRY":
                                builtResp = builtResp + "<Country>" + strEqualTo[1] + "</Country>";
                                objClTelbedorResponse.Country = strEqualTo[1];
                            break;
                            case "ZIPCODE":
                                builtResp = builtResp + "<ZipCode>" + strEqualTo[1] + "</ZipCode>";
                                objClTelbedorResponse.ZipCode = strEqualTo[1];
                            break;
                            case "HOMEPHONE":
                                builtResp = builtResp + "<HomePhone>" + strEqualTo[1] + "</HomePhone>";
                                objClTelbedorResponse.HomePhone = strEqualTo[1];
                            break;
                            case "BUSINESSPHONE":
                                builtResp = builtResp + "<BusinessPhone>" + strEqualTo[1] + "</BusinessPhone>";
                                objClTelbedorResponse.BusinessPhone = strEqualTo[1];
                            break;
                            case "EMAIL":
                                builtResp = builtResp + "<Email>" + strEqualTo[1] + "</Email>";
                                objClTelbedorResponse.Email = strEqualTo[1];
                            break;
                            case "CREDITLIMIT":
                                builtResp = builtResp + "<CreditLimit>" + strEqualTo[1] + "</CreditLimit>";
                                objClTelbedorResponse.CreditLimit = strEqualTo[1];
                            break;
                            case "INCIRCLELEVEL":
                                builtResp = builtResp + "<InCircleLevel>" + strEqualTo[1] + "</InCircleLevel>";
                                // The INCIRCLELEVEL value is kept in ElbeLiaLevel, which
                                // GetAccountLookupValuesCustomization copies back into
                                // Account.InCircleLevel.
                                objClTelbedorResponse.ElbeLiaLevel = strEqualTo[1];
                            break;
                            case "LASTPAYMENTDATE":
                            // A value of eight zeros is treated as having no payment date: an
                            // empty element is written and the property is set to an empty string.
                            if (strEqualTo[1] == "00000000")
                            {
                                builtResp += "<LastPaymentDate></LastPaymentDate>";
                                objClTelbedorResponse.LastPaymentDate = string.Empty;
                            }
                            else
                            {
                                builtResp = builtResp + "<LastPaymentDate>" + strEqualTo[1] + "</LastPaymentDate>";
                                objClTelbedorResponse.LastPaymentDate = strEqualTo[1];
                            }
                            
                            break;
                            case "LASTPAYMENTAMOUNT":
                                builtResp = builtResp + "<LastPaymentAmount>" + strEqualTo[1] + "</LastPaymentAmount>";
                                objClTelbedorResponse.LastPaymentAmount = strEqualTo[1];
                            break;
                            case "OPENTOPAY":
                                builtResp = builtResp + "<OpenToPay>" + strEqualTo[1] + "</OpenToPay>";
                                objClTelbedorResponse.OpenToPay = strEqualTo[1];
                            break;
                            case "OPENTOBUY":
                                builtResp = builtResp + "<OpenToBuy>" + strEqualTo[1] + "</OpenToBuy>";
                                objClTelbedorResponse.OpenToBuy = strEqualTo[1];
                            break;
                            case "PRESCREENID":
                                builtResp = builtResp + "<PreScreenId>" + strEqualTo[1] + "</PreScreenId>";
                                objClTelbedorResponse.PreScreenId = strEqualTo[1];
                            break;
                            case "CRMTOKEN":
                                builtResp = builtResp + "<CRMToken>" + strEqualTo[1] + "</CRMToken>";
                                objClTelbedorResponse.CrmToken = strEqualTo[1];
                            break;
                            case "CURRENTMINAMOUNTDUE":
                                builtResp = builtResp + "<CurrentMinAmountDue>" + strEqualTo[1] + "</CurrentMinAmountDue>";
                                objClTelbedorResponse.CurrentMinAmountDue = strEqualTo[1];
                            break;
                            case "MINPAYMENTDUEDATE":
                                builtResp = builtResp + "<MinPaymentDueDate>" + strEqualTo[1] + "</MinPaymentDueDate>";
                                objClTelbedorResponse.MinPaymentDueDate = strEqualTo[1];
                            break;
                            case "CUSTOMERIDENTIFIER":
                                builtResp = builtResp + "<CustomerIdentifier>" + strEqualTo[1] + "</CustomerIdentifier>";
                                objClTelbedorResponse.CustomerIdentifier = strEqualTo[1];
                            break;
                            case "CUSTOMERSERVICEPHONE":
                                builtResp = builtResp + "<CustomerServicePhone>" + strEqualTo[1] + "</CustomerServicePhone>";
                                objClTelbedorResponse.CustomerServicePhone = strEqualTo[1];
                            break;
                            case "CUSTOMERSERVICEEXT":
                                // Closes the <Account> element opened by CARDTOKEN. Fields that
                                // arrive after this one, such as PROCESSORTOKEN, are written after
                                // the closing tag but still inside AccountAttributes.
                                builtResp = builtResp + "<CustomerServiceExt>" + strEqualTo[1] + "</CustomerServiceExt></Account>";
                                objClTelbedorResponse.CustomerServiceExt = strEqualTo[1];
                            break;
                            // The response code and text are stored on the object but left out of
                            // the fragment.
                            case "RESPONSECODE":
                                objClTelbedorResponse.ResponseCode = strEqualTo[1];
                            break;
                            case "RESPONSETEXT":
                                objClTelbedorResponse.ResponseText = strEqualTo[1];
                            break;
                            case "PROCESSORTOKEN":
                                builtResp = builtResp + "<ProcessorToken>" + strEqualTo[1] + "</ProcessorToken>";
                                objClTelbedorResponse.ProcessorToken = strEqualTo[1];
                            break;
                            // EXPIRYDATE goes into CardExp. The rewards card expiry comes from the
                            // separate RE key.
                            case "EXPIRYDATE":
                                builtResp = builtResp + "<ExpiryDate>" + strEqualTo[1] + "</ExpiryDate>";
                                objClTelbedorResponse.CardExp = strEqualTo[1];
                            break;
                            case "OPENDATE":
                                builtResp = builtResp + "<OpenDate>" + strEqualTo[1] + "</OpenDate>";
                                objClTelbedorResponse.OpenDate = strEqualTo[1];
                            break;
                            case "PROCESSORTOKENRESPCODE":
                                builtResp = builtResp + "<ProcessorTokenRespCode>" + strEqualTo[1] + "</ProcessorTokenRespCode>";
                                objClTelbedorResponse.ProcessorTokenRespCode = strEqualTo[1];
                            break;
                            case "PROCESSORTOKENRESPTEXT":
                                builtResp = builtResp + "<ProcessorTokenRespText>" + strEqualTo[1] + "</ProcessorTokenRespText>";
                                objClTelbedorResponse.ProcessorTokenRespText = strEqualTo[1];
                            break;
                            case "TEMPORARYLIMIT":
                                builtResp = builtResp + "<TemporaryLimit>" + strEqualTo[1] + "</TemporaryLimit>";
                                objClTelbedorResponse.TemporaryLimit = strEqualTo[1];
                            break;
                            case "TEMPORARYTXNSCOUNT":
                                builtResp = builtResp + "<TemporaryTxnsCount>" + strEqualTo[1] + "</TemporaryTxnsCount>";
                                objClTelbedorResponse.TemporaryTxnsCount = strEqualTo[1];
                            break;
                            case "TEMPORARYMAXTXNSAMOUNT":
                                builtResp = builtResp + "<TemporaryMaxTxnsAmount>" + strEqualTo[1] + "</TemporaryMaxTxnsAmount>";
                                objClTelbedorResponse.TemporaryMaxTxnsAmount = strEqualTo[1];
                            break;
                            case "CURRENTPOINTSBALANCE":
                                builtResp = builtResp + "<CurrentPointsBalance>" + strEqualTo[1] + "</CurrentPointsBalance>";
                                objClTelbedorResponse.CurrentPointsBalance = strEqualTo[1];
                            break;
                            case "POINTSTONEXTREWARDSCARD":
                                builtResp = builtResp + "<PointsToNextRewardsCard>" + strEqualTo[1] + "</PointsToNextRewardsCard>";
                                objClTelbedorResponse.PointsToNextRewardsCard = strEqualTo[1];
                            break;
                            // The rewards keys from here on use short names and are stored without
                            // adding anything to the fragment. RewardCardValuesForCustomization
                            // reads RewardsCard, CardStartDate, Expiry, CardAmount,
                            // CardRedeemIndicator and CardPostDate from them.
                            case "REWARDSCARDDETAILS":
                                objClTelbedorResponse.RewardsCardDetails = strEqualTo[1];
                            break;
                            case "RC":
                                objClTelbedorResponse.RewardsCard = strEqualTo[1];
                            break;
                            case "SD":
                                objClTelbedorResponse.CardStartDate = strEqualTo[1];
                            break;
                            case "RE":
                                objClTelbedorResponse.Expiry = strEqualTo[1];
                            break;
                            case "CA":
                                objClTelbedorResponse.CardAmount = strEqualTo[1];
                            break;
                            case "RI":
                                objClTelbedorResponse.CardRedeemIndicator = strEqualTo[1];
                            break;
                            case "PO":
                                objClTelbedorResponse.CardPostDate = strEqualTo[1];
                            break;
                            // CBI and BDN feed the card type remapping in
                            // GetAccountLookupValuesCustomization.
                            case "CBI":
                                objClTelbedorResponse.CardBrandIndicator = strEqualTo[1];
                            break;
                            case "BDN":
                                objClTelbedorResponse.BrandDivisionNNumber = strEqualTo[1];
                            break;
                        }
                        // Reserved1 is rebuilt after every piece that contains '>', whether or not
                        // the key is known, so it always holds the fragment built so far. If the
                        // loop throws, Reserved1 keeps the last value written before the failure.
                        objClTelbedorResponse.Reserved1 = "<AccountAttributes>" + builtResp +"</AccountAttributes>";
                    }
            }
            }
            catch (Exception ex)
            {
                // The partly filled object is still returned after logging.
                log.Error("Exception in ParseAccountLookupResponse => " + ex.Message);
            }
            return objClTelbedorResponse;
        }


        /// <summary>
        /// Gets the account lookup values customization.
        /// </summary>
        /// 
        /// <param name="objResponse">Returns telbedor response.</param>
        /// <param name="strBELTETRAResponse">Retuns the string BELTETRA response.</param>
        /// <returns></returns>
        public Account GetAccountLookupValuesCustomization(ClGaldeNoResponse objResponse, string strBELTETRAResponse)
        {
            // Returned even on failure, holding the fields copied before the exception.
            Account objAccount = new Account();
            try 
            {
                
                // A null objResponse throws here, so the catch runs and an empty Account is
                // returned.
                objAccount.CardToken = objResponse.CardToken;
                objAccount.CardNumber = objResponse.CardNumber;
                // The card type is remapped on objResponse itself, so the caller's response object
                // sees the new value too. PLC becomes APC when BrandDivisionNNumber is "88" and
                // CardBrandIndicator is "1", and LPC when the indicator is "2". Any other
                // combination keeps PLC.
                if (Convert.ToString(objResponse.CardType) == "PLC")
                {
                    if (Convert.ToString(objResponse.BrandDivisionNNumber) == "88" && Convert.ToString(objResponse.CardBrandIndicator) == "1")
                        objResponse.CardType = "APC";
                    else if (Convert.ToString(objResponse.BrandDivisionNNumber) == "88" && Convert.ToString(objResponse.CardBrandIndicator) == "2")
                        objResponse.CardType = "LPC";
                }
                else if (Convert.ToString(objResponse.CardType) == "CBC")
                {
                    // CBC becomes ACC for division "176" and LCC for "177", and any other division
                    // keeps CBC. All of these comparisons are exact string matches, so "088" does
                    // not count as "88".
                    if (Convert.ToString(objResponse.BrandDivisionNNumber) == "176")
                        objResponse.CardType = "ACC";
                    else if (Convert.ToString(objResponse.BrandDivisionNNumber) == "177")
                        objResponse.CardType = "LCC";
                }
                
                // Copied after the remap, so the Account carries the adjusted type.
                objAccount.CardType = objResponse.CardType;
                objAccount.KI = objResponse.KI;
                objAccount.KIType = objResponse.KIType;
                objAccount.FirstName = objResponse.FirstName;
                objAccount.MiddleName = objResponse.MiddleName;
                objAccount.LastName = objResponse.LastName;
                objAccount.AddressLine1 = objResponse.AddressLine1;
                objAccount.AddressLine2 = objResponse.AddressLine2;
                objAccount.AddressLine3 = objResponse.AddressLine3;
                objAccount.City = objResponse.City;
                objAccount.StateCode = objResponse.StateCode;
                objAccount.Country = objResponse.Country;
                objAccount.ZipCode = objResponse.ZipCode;
                objAccount.HomePhone = objResponse.HomePhone;
                objAccount.BusinessPhone = objResponse.BusinessPhone;
                objAccount.Email = objResponse.Email;
                objAccount.CreditLimit = objResponse.CreditLimit;
                // InCircleLevel is fed from ElbeLiaLevel, where the parser stores INCIRCLELEVEL.
                objAccount.InCircleLevel = objResponse.ElbeLiaLevel;
                objAccount.LastPaymentDate = objResponse.LastPaymentDate;
                objAccount.LastPaymentAmount = objResponse.LastPaymentAmount;
                objAccount.OpenToPay = objResponse.OpenToPay;
                objAccount.OpenToBuy = objResponse.OpenToBuy;
                objAccount.CRMToken = objResponse.CrmToken;
                objAccount.PreScreenId = objResponse.PreScreenId;
                // CardLevelIndicator and OpenDate are set to empty here, even though the parser
                // fills objResponse.OpenDate from OPENDATE.
                objAccount.CardLevelIndicator = string.Empty;
                objAccount.OpenDate = string.Empty;
                objAccount.ProcessorToken = objResponse.ProcessorToken;
                objAccount.ExpiryDate = objResponse.CardExp;
                objAccount.ProcessorTokenRespCode = objResponse.ProcessorTokenRespCode;
                objAccount.ProcessorTokenRespText = objResponse.ProcessorTokenRespText;
                objAccount.TemporaryLimit = objResponse.TemporaryLimit;
                objAccount.TemporaryTxnsCount = objResponse.TemporaryTxnsCount;
                objAccount.TemporaryMaxTxnsAmount = objResponse.TemporaryMaxTxnsAmount;
                objAccount.CurrentPointsBalance = objResponse.CurrentPointsBalance;
                objAccount.PointsToNextRewardsCard = objResponse.PointsToNextRewardsCard;
                objAccount.CurrentMinAmountDue = objResponse.CurrentMinAmountDue;
                objAccount.MinPaymentDueDate = objResponse.MinPaymentDueDate;
                objAccount.CustomerIdentifier = objResponse.CustomerIdentifier;
                objAccount.CustomerServicePhone = objResponse.CustomerServicePhone;
                objAccount.CustomerServiceExt = objResponse.CustomerServiceExt;
                // ParseAccountLookupResponse never assigns CardIdentifier or SubCardType, so any
                // value copied here has to have been set on objResponse by other code.
                objAccount.CardIdentifier = objResponse.CardIdentifier;
                objAccount.SubCardType = objResponse.SubCardType;
            }
            catch (Exception exc)
            {
                // After logging, the shared GlobalVar.gstrRequestForResponseError is set to
                // "<GetAccountLookupResponse>" only when it is empty, so any error text recorded
                // earlier is kept.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in GetAccountLookupValuesCustomization=>> " + exc.Message);
                if(string.IsNullOrEmpty(GlobalVar.gstrRequestForResponseError))
                    GlobalVar.gstrRequestForResponseError = "<GetAccountLookupResponse>";
            }
            return objAccount;
        }

        /// <summary>
        /// Gets the rewards card values for customization.
        /// </summary>
        /// 
        /// <param name="objResponse">Returns telbedor response.</param>
        /// <returns></returns>
        public RewardsCardDetail RewardCardValuesForCustomization(ClGaldeNoResponse objResponse)
        {
            // Filled from the short rewards keys the parser reads: RC, SD, RE, CA, RI and PO.
            RewardsCardDetail objRewardCardsDetails = new RewardsCardDetail();
            try
            {
                objRewardCardsDetails.RewardsCard = objResponse.RewardsCard;
                objRewardCardsDetails.CardStartDate = objResponse.CardStartDate;
                // CardExpiryDate comes from Expiry, which is the RE key, and not from CardExp,
                // which holds the account EXPIRYDATE.
                objRewardCardsDetails.CardExpiryDate = objResponse.Expiry;
                objRewardCardsDetails.CardAmount = objResponse.CardAmount;
                objRewardCardsDetails.CardRedeemIndicator = objResponse.CardRedeemIndicator;
                objRewardCardsDetails.CardPostDate = objResponse.CardPostDate;
            }
            catch (Exception exc)
            {
                // Same handling as GetAccountLookupValuesCustomization: log the error, then set
                // the shared marker only if it is empty.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in RewardCardValuesForCustomization=>> " + exc.Message);
                if (string.IsNullOrEmpty(GlobalVar.gstrRequestForResponseError))
                    GlobalVar.gstrRequestForResponseError = "<GetAccountLookupResponse>";
            }
            return objRewardCardsDetails;
        }
        #region EMV


        /// <summary>
        /// EmvReceiptData - Parse
        /// </summary>
        /// <param name="emvReceiptData">EMV receipt Data</param>
        /// <returns></returns>
        public EMVDetailsData ParseEmvReceiptData(string emvReceiptData)
        {
            EMVDetailsData objEMVDetails = new EMVDetailsData();
          string[] myarr = null;
          string[] myarr1 = null;
          try
          {
            // The input is URL-decoded as UTF-8 first, so percent escapes, including %1E for the
            // record separator, and '+' become their characters before the split.
            string url = HttpUtility.UrlDecode(emvReceiptData, Encoding.UTF8);                          

               // Records are separated by 0x1E and have the form TAG~value. For example,
               // "AID~A1%1ETVR~B2" decodes to two records, giving AID "A1" and TVR "B2".
               myarr = url.Split('\u001e');
                    
            // Every record is visited, including empty ones left by leading, trailing or doubled
            // separators; those match no tag and are skipped.
            for (int i = 0; i <= Convert.ToInt32(myarr.Length) - 1; i++)
                 {
                  // Tags are tested with a trimmed, case-sensitive prefix check, so "AID~x" and "
                  // AID~x" both match but "aid~x" does not. A later record for the same tag
                  // overwrites the earlier value.
                  if (myarr[i].Trim().StartsWith("AID"))
                   {
                     // The value is the text between the first and second '~' of the untrimmed
                     // record. A record with a matching tag but no '~' throws, and the catch ends
                     // parsing with only the earlier fields set.
                     myarr1 = myarr[i].Split('~');
                     objEMVDetails.AID = myarr1[1];
                    }
                    else if (myarr[i].Trim().StartsWith("TVR"))
                    {
                        myarr1 = myarr[i].Split('~');
                        objEMVDetails.TVR = myarr1[1];
                    }
                    else if (myarr[i].Trim().StartsWith("TSI"))
                    {
                        myarr1 = myarr[i].Split('~');
                        objEMVDetails.TSI = myarr1[1];
                    }
                    else if (myarr[i].Trim().StartsWith("ISO"))
                    {
                        myarr1 = myarr[i].Split('~');
                        objEMVDetails.ISO = myarr1[1];
                    }
                    else if (myarr[i].Trim().StartsWith("CID"))
                    {
                        myarr1 = myarr[i].Split('~');
                        objEMVDetails.CID = myarr1[1];
                    }
                    else if (myarr[i].Trim().StartsWith("IAD"))
                    {
                        myarr1 = myarr[i].Split('~');
                        objEMVDetails.IAD = myarr1[1];
                    }
                    else if (myarr[i].Trim().StartsWith("HRC"))
                    {
                        myarr1 = myarr[i].Split('~');
                        objEMVDetails.HRC = myarr1[1];
                    }
                    else if (myarr[i].Trim().StartsWith("ARC"))
                    {
                        // Records whose tag is none of the eight tested here are ignored.
                        myarr1 = myarr[i].Split('~');
                        objEMVDetails.ARC = myarr1[1];
                    }

                 }

             }
             catch (Exception ex)
             {
               // The partly filled object is returned instead of the exception being passed on.
               log.Error(GlobalVar.gThreadNo(1) + "Exception in parseEmvReceiptData => " + ex.Message);
             }

            return objEMVDetails;

        }

        /// <summary>
        /// Builds receipt lines for an EMV transaction from ObjResponse. It adds one "label :
        /// value" line per recognised EMV record, then approval code and approved amount lines,
        /// then a card summary line.
        /// </summary>
        public AdditionalReceiptInfo AdditionalReceiptInfoData(ClGaldeNoResponse ObjResponse)
        {

            AdditionalReceiptInfo objArrayResult = new AdditionalReceiptInfo();
            // The list is created before the try, so callers always get a non-null Line even when
            // parsing fails at once.
            objArrayResult.Line = new List<string>();
            string[] myarr = null;
            string[] myarr1 = null;
            

            try
            {
            // EmvData is decoded and split exactly as in ParseEmvReceiptData. Each recognised
            // record becomes its AdditionalRecieptDataPara label, " : " and the value, in record
            // order.
            string url = HttpUtility.UrlDecode(ObjResponse.EmvData, Encoding.UTF8);

               myarr = url.Split('\u001e');

            // Empty records and records with unknown tags add no line. A matching record without
            // '~' throws and skips all remaining lines.
            for (int i = 0; i <= Convert.ToInt32(myarr.Length) - 1; i++)
            {
                if (myarr[i].Trim().StartsWith("AID"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.REQ_PARAM_EMV_AID+ " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("TVR"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.REQ_PARAM_EMV_TVR + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("TSI"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.REQ_PARAM_EMV_TSI + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("ISO"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.REQ_PARAM_EMV_ISO + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("CID"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.REQ_PARAM_EMV_CID + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("IAD"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.REQ_PARAM_EMV_IAD + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("HRC"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.REQ_PARAM_EMV_HRC + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("ARC"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.REQ_PARAM_EMV_ARC + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("9f26"))
                {
                    // Besides the eight named tags, records led by 9f26, 9f12 and 50 become
                    // cryptogram, preferred-name and label lines. The prefix test is
                    // case-sensitive, so "9F26" is not matched.
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.APPLICATION_CRYPTOGRAM + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("9f12"))
                {
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.APPLICATION_PREFERRED_NAME + " : " + myarr1[1]);
                }
                else if (myarr[i].Trim().StartsWith("50"))
                {
                    // The "50" test comes last, so it only sees records that no earlier prefix
                    // caught; any other record starting with those two characters also lands here.
                    myarr1 = myarr[i].Split('~');
                    objArrayResult.Line.Add(AdditionalRecieptDataPara.APPLICATION_LABEL + " : " + myarr1[1]);
                }
            }

            // These two lines always follow the EMV lines but are skipped if the EMV loop throws.
            // A null approval code or amount gives empty text after the label.
            objArrayResult.Line.Add(AdditionalRecieptDataPara.approvalCodeText + " : " + ObjResponse.ApprovalCode);
            objArrayResult.Line.Add(AdditionalRecieptDataPara.approvalAmount + " : " + ObjResponse.TotalApprovedAmount);

            // Each part starts empty, so a missing card number or card type leaves its part of the
            // summary line blank.
            string CCType = string.Empty;
            string CCTypeFlag = string.Empty;
            string MaskCardNum = string.Empty;


            // Added to export masked card info in receipt
                if (!string.IsNullOrEmpty(ObjResponse.MaskedCardNumber))
                {
                    // Keeps the last four characters and pads on the left with 'X' back to the
                    // full length, so "12****5678" (10 characters) becomes "XXXXXX5678". A value
                    // shorter than four characters throws, which skips the card line.
                    string lastFourNums = ObjResponse.MaskedCardNumber.Substring(ObjResponse.MaskedCardNumber.Length - 4);
                    MaskCardNum = lastFourNums.PadLeft(ObjResponse.MaskedCardNumber.Length, 'X');
                }
                else
                {
                    MaskCardNum = string.Empty;
                }
                

                // With no card type, both the brand word and the credit/debit word stay empty,
                // giving a line like "CARD : XXXX1234 EMV".
                if (!string.IsNullOrEmpty(ObjResponse.CardType))
                {
                    // The last character decides the flag: 'C' gives CREDIT and anything else
                    // gives DEBIT.
                    switch (ObjResponse.CardType[ObjResponse.CardType.Length - 1])
                    {
                        case 'C':
                            CCTypeFlag = "CREDIT ";
                            break;
                        default:
                            CCTypeFlag = "DEBIT ";
                            break;
                    }

                    // The first character picks the brand word. For example, "VC" gives "VISA "
                    // plus "CREDIT ", and "MD" gives "MASTERCARD " plus "DEBIT ".
                    switch (ObjResponse.CardType[0])
                    {
                        case 'V':
                            // Any 'G' anywhere in the type, not only in the second position, turns
                            // a 'V' type into VOYAGER.
                            if (ObjResponse.CardType.Contains("G"))
                            {
                                CCType = "VOYAGER ";
                            }
                            else
                            {
                                CCType = "VISA ";
                            }
                            break;
                        case 'M':
                            CCType = "MASTERCARD ";
                            break;
                        case 'A':
                            CCType = "AMEX ";
                            break;
                        case 'N':
                            CCType = "DISCOVER ";
                            break;
                        case 'D':
                            CCType = "DINNER ";
                            break;
                        case 'J':
                            CCType = "JCB ";
                            break;
                        case 'W':
                            CCType = "WEX ";
                            break;
                        case 'F':
                            CCType = "FLEETONE ";
                            break;
                        // An unknown first character gives no brand word, but the CREDIT or DEBIT
                        // flag is still written.
                        default:
                            CCType = "";
                            break;
                    }
                }
                // The brand and flag strings carry their own trailing spaces, so they join
                // directly, for example "CARD : VISA CREDIT XXXXXX5678 EMV".
                objArrayResult.Line.Add("CARD : " + CCType + CCTypeFlag + MaskCardNum + " EMV");



            }
                catch (Exception ex)
            {
                // Lines added before the failure stay in the list, and the object is still
                // returned.
                log.Error(GlobalVar.gThreadNo(1) + "Exception in AdditionalReceiptInfoData => " + ex.Message);
            }

            return objArrayResult;

        }


        #endregion EMV

        /// <summary>
        /// Object of type ILog
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
