/*
 * Pulls card details out of swiped, keyed and gift card requests for this handler.
 * GetRestrictionCode reads one character (two for WXF) at a fixed offset in the track data and
 * maps it, per card type, to a purchase restriction code, which it also leaves in the shared field
 * strPurchanseRestrictionCode. The GetCardTrackData overloads choose gift track 2, raw track
 * 1/2/3, keyed or blank data, strip the '%', ';' and '?' markers, URL-encode swiped and gift track
 * data and return it joined by the 0x1C character with the card number, which also stays in the
 * shared field strTrackCardNumber. The one-argument overload hands track cleaning to GetTrack1Data
 * and GetTrack2Data. DoConfigSignUp posts a sign-up request, applies the response to configuration
 * and then restarts the service.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using log4net;
using log4net.Config;
using ServiceManager.UtilityManager;
using static TransactionManager.MessageBuilder.APIGetDetails;
using static TransactionManager.MessageBuilder.APITransDetails;
using System.Web;
using System.Xml.Serialization;
using System.Linq;

namespace TransactionManager.TransactionHandler
{
    public partial class ClADSDKHandler
    {
        /// <summary>
        /// Resets strPurchanseRestrictionCode, reads CardDataInfo.TrackData and returns the mapped
        /// code for MCF, VIF, VGF and WXF cards; any other card type gets "1". On an exception the
        /// code is still empty, so the empty string is returned.
        /// </summary>
        private string GetRestrictionCode(string strCardType, GetCardBINRequest objRequest)
        {
            try
            {
                string strTrackData = "";
                // The field is cleared first, so a failure part-way through returns an empty code,
                // not a value left from an earlier call.
                strPurchanseRestrictionCode = string.Empty;
               

                // Only CardDataInfo.TrackData is read here; a null CardDataInfo throws into the
                // catch and gives an empty code.
                if (!string.IsNullOrEmpty(objRequest.CardDataInfo.TrackData))
                    strTrackData = objRequest.CardDataInfo.TrackData;

                // A '?' is appended when missing so that MCF and VIF have an end marker to count
                // back from. As a result strTrackData is never empty below and the IsNullOrEmpty
                // checks always pass. With no track data the string is just "?", IndexOf gives 0,
                // the start index becomes -2, Substring throws and the catch leaves the code
                // empty.
                if (!strTrackData.Contains("?"))
                {
                    strTrackData = strTrackData + "?";
                }

                if (strCardType == "MCF")
                {
                    if (!string.IsNullOrEmpty(strTrackData))
                    {
                        // Reads the character two places before the first '?'. Example: in
                        // "12345=2512021?" the '?' is at index 13, so index 11 is read, which is
                        // '2', and MCF maps that to "0".
                        int iStartingLocation = strTrackData.IndexOf('?') - 2;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 1);
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "MCF Purchase Restriction Code : " + strPurchanseRestrictionCode);
                        // For MCF only "2" maps to "0"; every other character maps to "1".
                        if (strPurchanseRestrictionCode == "2")
                        {
                            strPurchanseRestrictionCode = "0";
                        }
                        else
                        {
                            strPurchanseRestrictionCode = "1";
                        }
                    }

                }
                else if (strCardType == "VIF")
                {
                    if (!string.IsNullOrEmpty(strTrackData))
                    {
                        int iStartingLocation = strTrackData.IndexOf('?') - 2;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 1);
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "VIF Purchase Restriction Code : " + strPurchanseRestrictionCode);
                        // VIF reads the same position as MCF but maps "1" to "2", "2" to "0" and
                        // anything else to "1".
                        if (strPurchanseRestrictionCode == "1")
                        {
                            strPurchanseRestrictionCode = "2";
                        }
                        else if (strPurchanseRestrictionCode == "2")
                        {
                            strPurchanseRestrictionCode = "0";
                        }
                        else
                        {
                            strPurchanseRestrictionCode = "1";
                        }
                    }

                }
                else if (strCardType == "VGF")
                {
                    int index = strTrackData.IndexOf("^");
                    if (strTrackData.Contains("^"))
                    {
                        // With a caret present, the character six places after the second '^' is
                        // read; with carets at 8 and 14, index 20 is read. If there is only one
                        // '^', the inner IndexOf returns -1, so index 5 is read.
                        int iStartingLocation = strTrackData.IndexOf('^', strTrackData.IndexOf('^') + 1) + 6;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 1);

                    }
                    else if (strTrackData.Contains("="))
                    {

                        // With '=' at index 16, the character at index 22 is read. If neither '^'
                        // nor '=' is present, the code stays empty and is mapped to "1" below.
                        int iStartingLocation = strTrackData.IndexOf('=') + 6;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 1);

                    }
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "VGF Purchase Restriction Code : " + strPurchanseRestrictionCode);
                    // VGF inverts the usual result: "1" becomes "0", and anything else, including
                    // an empty code, becomes "1".
                    if (strPurchanseRestrictionCode == "1")
                    {
                        strPurchanseRestrictionCode = "0";
                    }
                    else
                    {
                        strPurchanseRestrictionCode = "1";
                    }
                }
                else if (strCardType == "WXF")
                {

                    // WXF needs an '='; without one the code stays empty and the method returns
                    // the empty string.
                    if (!string.IsNullOrEmpty(strTrackData) && strTrackData.Contains("="))
                    {
                        int iStartingLocation = strTrackData.IndexOf('=') + 6;
                        // Two characters are taken, so fewer than seven characters after the '='
                        // (the appended '?' counts) makes Substring throw and leaves the code
                        // empty.
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 2);
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "WXF Purchase Restriction Code : " + strPurchanseRestrictionCode);
                        // "00" maps to "0", "02" and "04" map to "2", and any other pair maps to
                        // "1".
                        if (strPurchanseRestrictionCode == "00")
                        {
                            strPurchanseRestrictionCode = "0";
                        }
                        else if (strPurchanseRestrictionCode == "02" || strPurchanseRestrictionCode == "04")
                        {
                            strPurchanseRestrictionCode = "2";
                        }
                        else
                        {
                            strPurchanseRestrictionCode = "1";
                        }
                    }

                }
                else
                {
                    strPurchanseRestrictionCode = "1";
                }
            }
            catch (Exception ex)
            {
                // This message is prefixed with THREAD_ID, not the gThreadNo prefix used by the
                // other logs, and only ex.Message is logged.
                log.Error(THREAD_ID + "Exception in GetRestrictionCode : " + ex.Message);
            }
            // The value returned is the same one left in strPurchanseRestrictionCode.
            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + " Purchase Restriction Code : " + strPurchanseRestrictionCode);
            return strPurchanseRestrictionCode;
        }

        /// <summary>
        /// Uses the same offsets and mappings as the other overload, but reads TrackDataDetails,
        /// taking Track1Data when present and Track2Data only when track 1 is empty. The VGF branch
        /// therefore finds a track 1 '^' before trying '='. The catch logs the full exception text,
        /// not only its message.
        /// </summary>
        private string GetRestrictionCode(string strCardType, GetCardBINRequest objRequest, bool isBackward)
        {
            try
            {
                string strTrackData = "";
                strPurchanseRestrictionCode = string.Empty;


                // Track 1 wins when both tracks are filled, so in that case MCF and VIF read the
                // character before the track 1 end marker.
                if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data))
                    strTrackData = objRequest.TrackDataDetails.Track1Data;
                else if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data))
                    strTrackData = objRequest.TrackDataDetails.Track2Data;

                // As in the other overload, an empty source becomes "?", which makes MCF and VIF
                // throw into the catch and return an empty code.
                if (!strTrackData.Contains("?"))
                {
                    strTrackData = strTrackData + "?";
                }

                if (strCardType == "MCF")
                {
                    if (!string.IsNullOrEmpty(strTrackData))
                    {
                        int iStartingLocation = strTrackData.IndexOf('?') - 2;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 1);
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "MCF Purchase Restriction Code : " + strPurchanseRestrictionCode);
                        if (strPurchanseRestrictionCode == "2")
                        {
                            strPurchanseRestrictionCode = "0";
                        }
                        else
                        {
                            strPurchanseRestrictionCode = "1";
                        }
                    }

                }
                else if (strCardType == "VIF")
                {
                    if (!string.IsNullOrEmpty(strTrackData))
                    {
                        int iStartingLocation = strTrackData.IndexOf('?') - 2;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 1);
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "VIF Purchase Restriction Code : " + strPurchanseRestrictionCode);
                        if (strPurchanseRestrictionCode == "1")
                        {
                            strPurchanseRestrictionCode = "2";
                        }
                        else if (strPurchanseRestrictionCode == "2")
                        {
                            strPurchanseRestrictionCode = "0";
                        }
                        else
                        {
                            strPurchanseRestrictionCode = "1";
                        }
                    }

                }
                else if (strCardType == "VGF")
                {
                    int index = strTrackData.IndexOf("^");
                    if (strTrackData.Contains("^"))
                    {
                        int iStartingLocation = strTrackData.IndexOf('^', strTrackData.IndexOf('^') + 1) + 6;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 1);

                    }
                    else if (strTrackData.Contains("="))
                    {

                        int iStartingLocation = strTrackData.IndexOf('=') + 6;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 1);

                    }
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "VGF Purchase Restriction Code : " + strPurchanseRestrictionCode);
                    if (strPurchanseRestrictionCode == "1")
                    {
                        strPurchanseRestrictionCode = "0";
                    }
                    else
                    {
                        strPurchanseRestrictionCode = "1";
                    }
                }
                else if (strCardType == "WXF")
                {

                    if (!string.IsNullOrEmpty(strTrackData) && strTrackData.Contains("="))
                    {
                        int iStartingLocation = strTrackData.IndexOf('=') + 6;
                        strPurchanseRestrictionCode = strTrackData.Substring(iStartingLocation, 2);
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "WXF Purchase Restriction Code : " + strPurchanseRestrictionCode);
                        if (strPurchanseRestrictionCode == "00")
                        {
                            strPurchanseRestrictionCode = "0";
                        }
                        else if (strPurchanseRestrictionCode == "02" || strPurchanseRestrictionCode == "04")
                        {
                            strPurchanseRestrictionCode = "2";
                        }
                        else
                        {
                            strPurchanseRestrictionCode = "1";
                        }
                    }

                }
                else
                {
                    strPurchanseRestrictionCode = "1";
                }
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + ex.ToString());

            }
            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + " Purchase Restriction Code : " + strPurchanseRestrictionCode);
            return strPurchanseRestrictionCode;
        }

        /// <summary>
        /// Builds the three-part string source + 0x1C + data + 0x1C + card number. The source is
        /// "1" for track 1 alone, "2" for track 2 alone or gift track 2, "3" for keyed, gift-number
        /// or blank data, and "4" when tracks are combined or track 3 is present. It writes the
        /// cleaned tracks back into objRequest.TrackDataDetails, so the caller sees the stripped
        /// values afterwards. Any exception returns the empty string.
        /// </summary>
        private string GetCardTrackData(TransRequest objRequest, bool isBackward)
        {
            string strCardTrackData = string.Empty;
            string strCardDataSource = string.Empty;
            // The shared field is cleared so the blank-data branch, which never sets it, returns
            // an empty card number.
            strTrackCardNumber = string.Empty;
            bool isCardTrack1Filled = false;
            bool isCardTrack2Filled = false;

            try
            {
                // These transaction types are treated as gift card transactions and read
                // GiftCardList.GiftCard; a null GiftCardList or GiftCard throws and the method
                // returns the empty string.
                if ((objRequest.TransactionType == "11") || (objRequest.TransactionType == "18") || (objRequest.TransactionType == "19") || (objRequest.TransactionType == "12") || (objRequest.TransactionType == "16") || (objRequest.TransactionType == "17") || (objRequest.TransactionType == "14"))
                {
                    if (string.IsNullOrEmpty(objRequest.GiftCardList.GiftCard.GiftTrack2Data))
                    {
                        // Without gift track 2, the gift number is sent as keyed-style data
                        // followed by three percent-encoded 0x1D separators; this text is not
                        // passed through UrlEncode, so the separators are written already encoded.
                        strCardTrackData = objRequest.GiftCardList.GiftCard.GiftCardNumber + "%1D%1D%1D";
                        strCardDataSource = "3";
                        strTrackCardNumber = objRequest.GiftCardList.GiftCard.GiftCardNumber;
                        if (AESDK_CONFIG.LOG_DEBUG_MODE)
                        {
                            strPrintLog = "#" + objRequest.GiftCardList.GiftCard.GiftCardNumber + ";";
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "CardNumber  : " + GlobalVar.Masking(strPrintLog, "#", ';'));
                        }
                    }
                    else
                    {
                        // Gift track 2 is URL-encoded as received, without stripping ';' or '?'.
                        strCardTrackData = HttpUtility.UrlEncode(objRequest.GiftCardList.GiftCard.GiftTrack2Data);
                        strCardDataSource = "2";
                        // The card number is the text before the first '=', minus a leading ';'.
                        // Example: ";1234567890123456=2512?" gives "1234567890123456"; a track
                        // with no '=' gives the whole string.
                        if (objRequest.GiftCardList.GiftCard.GiftTrack2Data.Substring(0, 1) == ";")
                        {
                            strTrack2Data = objRequest.GiftCardList.GiftCard.GiftTrack2Data.Split('=');
                            strTrackCardNumber = strTrack2Data[0].Substring(1, strTrack2Data[0].Length - 1);
                        }
                        else
                        {
                            strTrack2Data = objRequest.GiftCardList.GiftCard.GiftTrack2Data.Split('=');
                            strTrackCardNumber = strTrack2Data[0];
                        }
                    }
                }
                else if ((!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data)
                        || !string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data)
                        || !string.IsNullOrEmpty(objRequest.TrackDataDetails.Track3Data)) && objRequest.EntrySource != "K")
                {
                    // Swiped branch: reached when any track has data and the entry source is not
                    // "K". A keyed entry that also carries tracks falls through to the manual
                    // branch.
                    if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track1Data))
                    {
                        try
                        {
                            // Logs only the first two and last two characters of the track; the
                            // local try/catch stops a track shorter than two characters from
                            // ending the method, since Substring would throw.
                            string strStartCharTrack1 = objRequest.TrackDataDetails.Track1Data.Substring(0, 2);
                            int intLengthTrack1 = objRequest.TrackDataDetails.Track1Data.Length;
                            string strEndCharTrack1 = objRequest.TrackDataDetails.Track1Data.Substring(intLengthTrack1 - 2, 2);
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Track 1 : " + strStartCharTrack1 + " & " + strEndCharTrack1);
                        }
                        catch (Exception ex)
                        {
                            log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception Show Track 1 Char ");
                        }
                        // Track 1 cleaning: with both '%' and '?', a leading '%' is ensured so
                        // GlobalVar.Between has its start marker, and whatever it returns has any
                        // leftover '?' and '%' removed. With only '%', every '%' is removed; with
                        // only '?', the string is cut at the first '?' and anything after it is
                        // dropped.
                        if (objRequest.TrackDataDetails.Track1Data.Contains("%") && objRequest.TrackDataDetails.Track1Data.Contains("?"))
                        {
                            // code for read from and to 
                            if (objRequest.TrackDataDetails.Track1Data[0] != '%')
                            {
                                // Covers data where a '%' exists but not at the start.
                                objRequest.TrackDataDetails.Track1Data = '%' + objRequest.TrackDataDetails.Track1Data;
                            }

                            objRequest.TrackDataDetails.Track1Data = GlobalVar.Between(objRequest.TrackDataDetails.Track1Data, "%", "?");
                            if (objRequest.TrackDataDetails.Track1Data.Contains("?"))
                            {
                                objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Replace("?", string.Empty);
                            }
                            if (objRequest.TrackDataDetails.Track1Data.Contains("%"))
                            {
                                objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Replace("%", string.Empty);
                            }
                        }
                        else if (objRequest.TrackDataDetails.Track1Data.Contains("%") && !objRequest.TrackDataDetails.Track1Data.Contains("?"))
                        {
                            objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Replace("%", string.Empty);
                        }
                        else if (objRequest.TrackDataDetails.Track1Data.Contains("?") && !objRequest.TrackDataDetails.Track1Data.Contains("%"))
                        {
                            int indexofsymbol = objRequest.TrackDataDetails.Track1Data.IndexOf('?');
                            objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Substring(0, indexofsymbol);
                            if (objRequest.TrackDataDetails.Track1Data.Contains("?"))
                            {
                                objRequest.TrackDataDetails.Track1Data = objRequest.TrackDataDetails.Track1Data.Replace("?", string.Empty);
                            }
                        }
                        // The cleaned track 1 is stored back on the request and becomes the card
                        // data with source "1" until track 2 or track 3 changes it.
                        strCardTrackData = objRequest.TrackDataDetails.Track1Data;
                        isCardTrack1Filled = true;
                        strCardDataSource = "1";

                        // The card number is the first '^' field without its first character.
                        // Example: "B1234567890123456^DOE/J^2512101" gives "1234567890123456". A
                        // track that is empty after cleaning makes Substring(0, 1) throw, and the
                        // method returns the empty string.
                        if (objRequest.TrackDataDetails.Track1Data.Substring(0, 1) == "%")
                        {
                            strTrack1Data = objRequest.TrackDataDetails.Track1Data.Split('^');
                            strTrackCardNumber = strTrack1Data[0].Substring(2, strTrack1Data[0].Length - 2);
                        }
                        else
                        {
                            strTrack1Data = objRequest.TrackDataDetails.Track1Data.Split('^');
                            strTrackCardNumber = strTrack1Data[0].Substring(1, strTrack1Data[0].Length - 1);
                        }
                    }
                    // Track 2 is cleaned the same way with ';' as the start marker. With only '?'
                    // it is cut at the first '?'; with only ';', every ';' is removed.
                    if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track2Data))
                    {
                        try
                        {
                            string strStartCharTrack2 = objRequest.TrackDataDetails.Track2Data.Substring(0, 2);
                            int intLengthTrack2 = objRequest.TrackDataDetails.Track2Data.Length;
                            string strEndCharTrack2 = objRequest.TrackDataDetails.Track2Data.Substring(intLengthTrack2 - 2, 2);
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Track 2 : " + strStartCharTrack2 + " & " + strEndCharTrack2);
                        }
                        catch (Exception ex)
                        {
                            log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception Show Track 2 Char ");
                        }
                        if (objRequest.TrackDataDetails.Track2Data.Contains(";") && objRequest.TrackDataDetails.Track2Data.Contains("?"))
                        {
                            // code for read from and to 
                            if (objRequest.TrackDataDetails.Track2Data[0] != ';')
                            {
                                objRequest.TrackDataDetails.Track2Data = ';' + objRequest.TrackDataDetails.Track2Data;
                            }

                            objRequest.TrackDataDetails.Track2Data = GlobalVar.Between(objRequest.TrackDataDetails.Track2Data, ";", "?");
                            if (objRequest.TrackDataDetails.Track2Data.Contains("?"))
                            {
                                objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Replace("?", string.Empty);
                            }
                            if (objRequest.TrackDataDetails.Track2Data.Contains(";"))
                            {
                                objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Replace(";", string.Empty);
                            }
                        }
                        else if (objRequest.TrackDataDetails.Track2Data.Contains("?") && !objRequest.TrackDataDetails.Track2Data.Contains(";"))
                        {
                            int indexofsymbol = objRequest.TrackDataDetails.Track2Data.IndexOf('?');
                            objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Substring(0, indexofsymbol);
                            if (objRequest.TrackDataDetails.Track2Data.Contains("?"))
                            {
                                objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Replace("?", string.Empty);
                            }
                        }
                        else if (objRequest.TrackDataDetails.Track2Data.Contains(";") && !objRequest.TrackDataDetails.Track2Data.Contains("?"))
                        {
                            objRequest.TrackDataDetails.Track2Data = objRequest.TrackDataDetails.Track2Data.Replace(";", string.Empty);
                        }

                        // When track 1 was used, the tracks are joined as track1~track2 with
                        // source "4"; otherwise track 2 alone is sent with source "2".
                        if (isCardTrack1Filled)
                        {
                            strCardTrackData = strCardTrackData + "~" + objRequest.TrackDataDetails.Track2Data;
                            strCardDataSource = "4";
                        }
                        else
                        {
                            strCardTrackData = objRequest.TrackDataDetails.Track2Data;
                            strCardDataSource = "2";
                        }
                        isCardTrack2Filled = true;
                        // The track 2 card number replaces any number taken from track 1: it is
                        // the text before the first '=', without a leading ';'. Example:
                        // "1234567890123456=2512101" gives "1234567890123456".
                        if (objRequest.TrackDataDetails.Track2Data.Substring(0, 1) == ";")
                        {
                            strTrack2Data = objRequest.TrackDataDetails.Track2Data.Split('=');
                            strTrackCardNumber = strTrack2Data[0].Substring(1, strTrack2Data[0].Length - 1);
                        }
                        else
                        {
                            strTrack2Data = objRequest.TrackDataDetails.Track2Data.Split('=');
                            strTrackCardNumber = strTrack2Data[0];
                        }
                    }
                    // Track 3 is appended without any cleaning, and whenever it is present the
                    // source becomes "4". With neither track 1 nor track 2, track 3 is sent alone
                    // and the card number stays empty.
                    if (!string.IsNullOrEmpty(objRequest.TrackDataDetails.Track3Data))
                    {
                        if (isCardTrack1Filled & isCardTrack2Filled)
                        {
                            strCardTrackData = strCardTrackData + "~" + objRequest.TrackDataDetails.Track3Data;
                        }
                        else if (isCardTrack1Filled && !isCardTrack2Filled)
                        {
                            strCardTrackData = strCardTrackData + "~" + objRequest.TrackDataDetails.Track3Data;
                        }
                        else if (!isCardTrack1Filled & isCardTrack2Filled)
                        {
                            // strCardTrackData already holds the cleaned track 2 here, so this
                            // builds the same track2~track3 result.
                            strCardTrackData = objRequest.TrackDataDetails.Track2Data + "~" + objRequest.TrackDataDetails.Track3Data;
                        }
                        else
                        {
                            strCardTrackData = objRequest.TrackDataDetails.Track3Data;
                        }

                        strCardDataSource = "4";
                    }
                    if (AESDK_CONFIG.LOG_DEBUG_MODE)
                    {
                        // The number is wrapped in the '#' and ';' markers that are passed to
                        // GlobalVar.Masking along with it.
                        strPrintLog = "#" + strTrackCardNumber + ";";
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "CardNumber  : " + GlobalVar.Masking(strPrintLog, "#", ';'));
                    }
                    // The whole joined string is URL-encoded only at this point, so the '~' joins
                    // are encoded along with the track contents; the card number part of the
                    // result is not encoded.
                    strCardTrackData = HttpUtility.UrlEncode(strCardTrackData);
                }
                else if (objRequest.EntrySource == "K" || !string.IsNullOrEmpty(objRequest.CardNumber))
                {
                    // Manual branch: taken for entry source "K", or when no track has data but
                    // CardNumber is set. The data is number, expiry and CVV, each followed by a
                    // percent-encoded 0x1D, with source "3"; for example
                    // "1234567890123456%1D2512%1D123%1D".
                    strTrackCardNumber = objRequest.CardNumber;
                    log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Inside Manual  : ");
                    strCardTrackData = objRequest.CardNumber + "%1D" + objRequest.ExpiryDate + "%1D" + objRequest.CVVData + "%1D";
                    strCardDataSource = "3";
                    if (AESDK_CONFIG.LOG_DEBUG_MODE)
                    {
                        strPrintLog = "#" + objRequest.CardNumber + ";";
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "CardNumber  : " + GlobalVar.Masking(strPrintLog, "#", ';'));
                    }
                }
                else
                {
                    // With no tracks, no card number and no keyed entry, three empty separated
                    // fields are sent with source "3" and an empty card number.
                    strCardDataSource = "3";
                    strCardTrackData = "%1D%1D%1D";
                }
            }
            catch (Exception ex)
            {
                strCardTrackData = "004";
                // Any exception, such as a null request part or a track too short for Substring,
                // makes callers get "" instead of the three-part string.
                return string.Empty;
            }
            // Example: a track 2 swipe of "1234567890123456=2512101" returns "2", 0x1C, the
            // URL-encoded track, 0x1C and "1234567890123456".
            return strCardDataSource + "\u001C" + strCardTrackData + "\u001C" + strTrackCardNumber;
        }

        /// <summary>
        /// Builds the two-part string data + 0x1C + card number, with no source code in the result.
        /// Unlike the overload with isBackward, it reads swiped data from CardDataInfo.TrackData
        /// and branches on CardDataInfo.CardDataSource. Track cleaning is done by GetTrack1Data and
        /// GetTrack2Data on local strings, so the request is not modified.
        /// </summary>
        private string GetCardTrackData(TransRequest objRequest)
        {
            string strCardTrackData = string.Empty;
            string strCardDataSource = string.Empty;
            string strCardNumber = string.Empty;
            strTrackCardNumber = string.Empty;
            try
            {
                // Gift handling matches the other overload.
                if ((objRequest.TransactionType == "11") || (objRequest.TransactionType == "18") || (objRequest.TransactionType == "19") || (objRequest.TransactionType == "12") || (objRequest.TransactionType == "16") || (objRequest.TransactionType == "17") || (objRequest.TransactionType == "14"))
                {
                    if (string.IsNullOrEmpty(objRequest.GiftCardList.GiftCard.GiftTrack2Data))
                    {
                        strCardTrackData = objRequest.GiftCardList.GiftCard.GiftCardNumber + "%1D%1D%1D";
                        strCardDataSource = "3";
                        strTrackCardNumber = objRequest.GiftCardList.GiftCard.GiftCardNumber;
                        if (AESDK_CONFIG.LOG_DEBUG_MODE)
                        {
                            strPrintLog = "#" + objRequest.GiftCardList.GiftCard.GiftCardNumber + ";";
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "CardNumber  : " + GlobalVar.Masking(strPrintLog, "#", ';'));
                        }
                    }
                    else
                    {
                        strCardTrackData = HttpUtility.UrlEncode(objRequest.GiftCardList.GiftCard.GiftTrack2Data);
                        strCardDataSource = "2";
                        if (objRequest.GiftCardList.GiftCard.GiftTrack2Data.Substring(0, 1) == ";")
                        {
                            strTrack2Data = objRequest.GiftCardList.GiftCard.GiftTrack2Data.Split('=');
                            strTrackCardNumber = strTrack2Data[0].Substring(1, strTrack2Data[0].Length - 1);
                        }
                        else
                        {
                            strTrack2Data = objRequest.GiftCardList.GiftCard.GiftTrack2Data.Split('=');
                            strTrackCardNumber = strTrack2Data[0];
                        }
                    }
                }
                // Runs when no card number has been found yet: always for non-gift transactions,
                // and for gift requests whose number came out empty.
                if(string.IsNullOrEmpty(strTrackCardNumber))
                {
                    // Swiped path: needs CardDataInfo.TrackData and an entry source other than
                    // "K"; CardDataSource decides how the single TrackData string is read.
                    if (!string.IsNullOrEmpty(objRequest.CardDataInfo.TrackData) && objRequest.EntrySource != "K")
                    {

                        if (objRequest.CardDataInfo.CardDataSource == "1")
                        {
                            GetTrack1Data(objRequest.CardDataInfo.TrackData, ref strCardTrackData, ref strCardNumber);
                            strTrackCardNumber = strCardNumber;
                        }
                        else if (objRequest.CardDataInfo.CardDataSource == "2")
                        {
                            GetTrack2Data(objRequest.CardDataInfo.TrackData, ref strCardTrackData, ref strCardNumber);
                            strTrackCardNumber = strCardNumber;
                        }
                        else if (objRequest.CardDataInfo.CardDataSource == "4")
                        {
                            // Source "4" expects track1~track2 in TrackData. Each half is cleaned
                            // separately and re-joined with '~', and the card number comes from
                            // the track 2 half because that call runs last. Without a '~' the [1]
                            // index throws and the method returns the empty string.
                            string[] strSplitedCardTrackData = objRequest.CardDataInfo.TrackData.Split('~');
                            string strSplitedCardTrackData1 = strSplitedCardTrackData[0].ToString();
                            string strSplitedCardTrackData2 = strSplitedCardTrackData[1].ToString();
                            string strCardData = string.Empty;

                            GetTrack1Data(strSplitedCardTrackData1, ref strCardTrackData, ref strCardNumber);
                            strCardData = strCardTrackData + "~";
                            GetTrack2Data(strSplitedCardTrackData2, ref strCardTrackData, ref strCardNumber);
                            strCardData += strCardTrackData;
                            strCardTrackData = strCardData;
                            strTrackCardNumber = strCardNumber;
                        }
                        else if (objRequest.CardDataInfo.CardDataSource == "6" && objRequest.CardDataInfo.TrackData.Contains("D"))
                        {
                            // Source "6" with a 'D' in TrackData sends EMVDetailsData as the card
                            // data, and the card number is the text before the first 'D';
                            // "1234567890123456D2512101" gives "1234567890123456". For any other
                            // CardDataSource the data is not set here, so a non-gift request sends
                            // an empty string.
                            strCardTrackData = objRequest.CardDataInfo.EMVDetailsData;
                            strTrack2Data = objRequest.CardDataInfo.TrackData.Split('D');
                            strTrackCardNumber = strTrack2Data[0];

                        }
                        if (AESDK_CONFIG.LOG_DEBUG_MODE)
                        {
                            strPrintLog = "#" + strTrackCardNumber + ";";
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "CardNumber  : " + GlobalVar.Masking(strPrintLog, "#", ';'));
                        }
                        // Encoding happens after a branch is chosen, so EMV data and the '~' join
                        // are URL-encoded too; the card number is left as it is.
                        strCardTrackData = HttpUtility.UrlEncode(strCardTrackData);

                    }
                    else if (objRequest.EntrySource == "K" && !string.IsNullOrEmpty(objRequest.CardNumber) && string.IsNullOrEmpty(strTrackCardNumber))
                    {
                        // Keyed branch: needs entry source "K" and a card number. It reads
                        // CardExpiryDate and CardDataInfo.CVVData, where the other overload reads
                        // ExpiryDate and CVVData.
                        strTrackCardNumber = objRequest.CardNumber;
                        log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Inside Manual  : ");
                        strCardTrackData = objRequest.CardNumber + "%1D" + objRequest.CardExpiryDate + "%1D" + objRequest.CardDataInfo.CVVData + "%1D";
                        strCardDataSource = "3";
                        if (AESDK_CONFIG.LOG_DEBUG_MODE)
                        {
                            strPrintLog = "#" + objRequest.CardNumber + ";";
                            log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "CardNumber  : " + GlobalVar.Masking(strPrintLog, "#", ';'));
                        }
                    }
                    else
                    {
                        // Reached for a keyed entry with no card number, or for a non-keyed entry
                        // with no TrackData; three empty separated fields are sent.
                        strCardDataSource = "3";
                        strCardTrackData = "%1D%1D%1D";
                    }
                }
            }
            catch (Exception ex)
            {
                strCardTrackData = "004";
                // Returns the empty string on any exception, including parsing errors thrown
                // inside GetTrack1Data and GetTrack2Data, which do not catch them.
                return string.Empty;
            }
            // Example: source "2" with TrackData "1234567890123456=2512101" returns the
            // URL-encoded track, 0x1C and "1234567890123456".
            return strCardTrackData + "\u001C" + strTrackCardNumber;
        }

        /// <summary>
        /// Cleans one track 2 string and returns it through strCardTrackData, with the card number
        /// through strCardNumber; the shared field strTrack2Data holds the '=' split. Only the
        /// end-character logging is guarded, so an empty cleaned track makes Substring(0, 1) throw
        /// to the caller.
        /// </summary>
        private void GetTrack2Data(string strTrackdata, ref string strCardTrackData, ref string strCardNumber)
        {
            try
            {
                string strStartCharTrack2 = strTrackdata.Substring(0, 2);
                int intLengthTrack2 = strTrackdata.Length;
                string strEndCharTrack2 = strTrackdata.Substring(intLengthTrack2 - 2, 2);
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Track 2 : " + strStartCharTrack2 + " & " + strEndCharTrack2);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception Show Track 2 Char ");
            }
            // With both ';' and '?', a leading ';' is ensured for GlobalVar.Between and any
            // leftover markers are removed. With only '?', the string is cut at the first '?';
            // with only ';', every ';' is removed.
            if (strTrackdata.Contains(";") && strTrackdata.Contains("?"))
            {
                // code for read from and to 
                if (strTrackdata[0] != ';')
                {
                    strTrackdata = ';' + strTrackdata;
                }

                strTrackdata = GlobalVar.Between(strTrackdata, ";", "?");
                if (strTrackdata.Contains("?"))
                {
                    strTrackdata = strTrackdata.Replace("?", string.Empty);
                }
                if (strTrackdata.Contains(";"))
                {
                    strTrackdata = strTrackdata.Replace(";", string.Empty);
                }
            }
            else if (strTrackdata.Contains("?") && !strTrackdata.Contains(";"))
            {
                int indexofsymbol = strTrackdata.IndexOf('?');
                strTrackdata = strTrackdata.Substring(0, indexofsymbol);
                if (strTrackdata.Contains("?"))
                {
                    strTrackdata = strTrackdata.Replace("?", string.Empty);
                }
            }
            else if (strTrackdata.Contains(";") && !strTrackdata.Contains("?"))
            {
                strTrackdata = strTrackdata.Replace(";", string.Empty);
            }


            strCardTrackData = strTrackdata;

            // The card number is everything before the first '=', and a track with no '=' gives
            // the whole string. Example: "9876543210987654=3001" gives "9876543210987654".
            if (strTrackdata.Substring(0, 1) == ";")
            {
                strTrack2Data = strTrackdata.Split('=');
                strCardNumber = strTrack2Data[0].Substring(1, strTrack2Data[0].Length - 1);
            }
            else
            {
                strTrack2Data = strTrackdata.Split('=');
                strCardNumber = strTrack2Data[0];
            }

        }
        /// <summary>
        /// Cleans one track 1 string the way GetTrack2Data cleans track 2, with '%' as the start
        /// marker, then takes the card number from the first '^' field. Unlike the inline track 1
        /// cleaning in the overload with isBackward, a '?' with no '%' is removed wherever it
        /// appears instead of cutting the string there, so characters after it remain.
        /// </summary>
        private void GetTrack1Data(string strTrackdata, ref string strCardTrackData, ref string strCardNumber)
        {
            try
            {
                string strStartCharTrack1 = strTrackdata.Substring(0, 2);
                int intLengthTrack1 = strTrackdata.Length;
                string strEndCharTrack1 = strTrackdata.Substring(intLengthTrack1 - 2, 2);
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Track 1 : " + strStartCharTrack1 + " & " + strEndCharTrack1);
            }
            catch (Exception ex)
            {
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintClientNo) + "Exception Show Track 1 Char ");
            }
            if (strTrackdata.Contains("%") && strTrackdata.Contains("?"))
            {
                // code for read from and to 
                if (strTrackdata[0] != '%')
                {
                    strTrackdata = '%' + strTrackdata;
                }

                strTrackdata = GlobalVar.Between(strTrackdata, "%", "?");
                if (strTrackdata.Contains("?"))
                {
                    strTrackdata = strTrackdata.Replace("?", string.Empty);
                }
                if (strTrackdata.Contains("%"))
                {
                    strTrackdata = strTrackdata.Replace("%", string.Empty);
                }
            }
            else if (strTrackdata.Contains("%") && !strTrackdata.Contains("?"))
            {
                strTrackdata = strTrackdata.Replace("%", string.Empty);
            }
            else if (strTrackdata.Contains("?") && !strTrackdata.Contains("%"))
            {
                strTrackdata = strTrackdata.Replace("?", string.Empty);
            }
            strCardTrackData = strTrackdata;
            
            // The card number is the first '^' field without its leading character. Example:
            // "B9876543210987654^DOE/J^3001" gives "9876543210987654". A track that starts with
            // '^' gives an empty field, and Substring throws to the caller.
            if (strTrackdata.Substring(0, 1) == "%")
            {
                strTrack1Data = strTrackdata.Split('^');
                strCardNumber = strTrack1Data[0].Substring(2, strTrack1Data[0].Length - 2);
            }
            else
            {
                strTrack1Data = strTrackdata.Split('^');
                strCardNumber = strTrack1Data[0].Substring(1, strTrack1Data[0].Length - 1);
            }
        }


        /// <summary>
        /// Posts the config sign-up request to the host, updates the config sections and restarts the service
        /// </summary>
        private void DoConfigSignUp()
        {
            // Both service objects are created outside the try, so a failure while constructing
            // them is not caught here.
            ClTelbedorAPICall objConfigSignupAPICall = new ClTelbedorAPICall();
            ClGaldeNoHostService objClGaldeNoHostService = new ClGaldeNoHostService();
            try
            {
               
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "-------------Starting ConfigSignUp-------------");

                //Build request and post to host
                string configSignUpApiUrl = AESDK_CONFIG.INITIAL_SERVICE_URL + "/getLiveTemplateParamaters";
                string strTransationRequest = objConfigSignupAPICall.BuildConfigSignupRequest();
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "ConfigSignUp Request : " + strTransationRequest);
                // The request and the full host response are both written to the log.
                string strConfigSignupResponse = objClGaldeNoHostService.ProcessHostRequest(strTransationRequest, configSignUpApiUrl, 60000, 1, 0);
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "ConfigSignUp Response : " + strConfigSignupResponse);

                //Parse message and update config sections
                UpdateConfigSections(strConfigSignupResponse,0);  

                //Restart service
                log.Info(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Restarting service after config signup");                
                // The restart is reached only after UpdateConfigSections returns normally; an
                // exception from building, posting or parsing skips the restart.
                GlobalVar.RestartTelbedorEnterpriseService();
               
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged and the method returns normally, so callers get no
                // sign that sign-up failed.
                log.Error(GlobalVar.gThreadNo(GlobalVar.gintCurrentThread) + "Error in DoConfigSignUp : " + ex.Message.ToString());
                
            }
        }
    }
}
