using System;
using System.Text;
using Syrator.Credit;

namespace Syrator.Payment.DrameMex
{
    /// <summary>
    /// All lookups here branch on MerchantAccountType alone. BrickAndMortar reads the plain
    /// connection properties and ECommerce reads the ECommerce-prefixed ones, so a new account type
    /// must be added to every switch. Otherwise the credential getters throw NotSupportedException
    /// and the code getters fall through to the store defaults.
    /// </summary>
    public static class HelperMethods
    {
        /// <summary>
        /// Returns the ALternate Merchant Id property that corresponds with the given Merchant Account Type.  The ALternate Merchant Id
        /// is required for token transactions.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <returns></returns>
        public static string GetAlternateMerchantId(MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties)
        {
            // Only BrickAndMortar and ECommerce are mapped; any other value reaches the throw
            // below. connectionProperties is dereferenced without a check, so passing null throws
            // NullReferenceException for both mapped types.
            switch (merchantAccountType)
            {
                case MerchantAccountType.BrickAndMortar:
                    return connectionProperties.AlternateMerchantId;
                case MerchantAccountType.ECommerce:
                    return connectionProperties.ECommerceAlternateMerchantId;
            }
            // Reached only for account types with no case above, so unmapped types fail instead of
            // silently using store credentials.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the Card Capture Capability based on the Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <returns></returns>
        public static CardCaptCapType GetCardCaptureCapability(MerchantAccountType merchantAccountType)
        {
            // Only ECommerce gets Item0; every other account type, including any added later, gets
            // Item1.
            if (merchantAccountType == MerchantAccountType.ECommerce)
            {
                return CardCaptCapType.Item0;
            }
            return CardCaptCapType.Item1;
        }

        /// <summary>
        /// Returns the Datawire Id property that corresponds with the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <returns></returns>
        public static string GetDatawireId(MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties)
        {
            // Same two-way mapping as the other credential getters; unmapped types throw instead
            // of returning null.
            switch (merchantAccountType)
            {
                case MerchantAccountType.BrickAndMortar:
                    return connectionProperties.DatawireId;
                case MerchantAccountType.ECommerce:
                    return connectionProperties.ECommerceDatawireId;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the Embossed Account Number from the given Card.
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public static string GetEmbossedAccountNumber(IGiftCard card)
        {
            // The result is either 16 characters cut from Track2 or card.Number unchanged; the two
            // sources are never mixed.
            StringBuilder sbTrack = new StringBuilder();
            // The length guard of 37 covers the furthest slice read below (offset 33, length 4,
            // ending at index 36), so no Substring call can run past the end. A Track2 of 36
            // characters or fewer, or a null or empty one, falls back to the keyed number.
            if (!string.IsNullOrEmpty(card.Track2) && card.Track2.Length >= 37)
            {
                // The slices are appended out of track order: offset 29 (1 char), 31 (2), 6 (1), 7
                // (8), 33 (4), giving 1+2+1+8+4 = 16 characters. Reordering these appends changes
                // the account number sent.
                sbTrack.Append(card.Track2.Substring(29, 1));
                sbTrack.Append(card.Track2.Substring(31, 2));
                sbTrack.Append(card.Track2.Substring(6, 1));
                sbTrack.Append(card.Track2.Substring(7, 8));
                sbTrack.Append(card.Track2.Substring(33, 4));
            }
            else
            {
                // card.Number is returned as given, with no length or format check; a null Number
                // yields an empty string because Append ignores null.
                sbTrack.Append(card.Number);
            }
            return sbTrack.ToString();
        }

        /// <summary>
        /// Returns the Group Id property that corresponds with the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <returns></returns>
        public static string GetGroupId(MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties) 
        {
            // Same mapping rule: only the two known account types resolve, others throw.
            switch (merchantAccountType)
            {
                case MerchantAccountType.BrickAndMortar:
                    return connectionProperties.GroupId;
                case MerchantAccountType.ECommerce:
                    return connectionProperties.ECommerceGroupId;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the Merchant Category Code property that corresponds with the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <returns></returns>
        public static string GetMerchantCategoryCode(MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties) 
        {
            // Same mapping rule: only the two known account types resolve, others throw.
            switch (merchantAccountType)
            {
                case MerchantAccountType.BrickAndMortar:
                    return connectionProperties.MerchantCategoryCode;
                case MerchantAccountType.ECommerce:
                    return connectionProperties.ECommerceMerchantCategoryCode;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the Merchant Id property that corresponds with the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <returns></returns>
        public static string GetMerchantId(MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties)
        {
            // Same mapping rule: only the two known account types resolve, others throw.
            switch (merchantAccountType)
            {
                case MerchantAccountType.BrickAndMortar:
                    return connectionProperties.MerchantId;
                case MerchantAccountType.ECommerce:
                    return connectionProperties.ECommerceMerchantId;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the POS Conditiion mode that is relevant to the given Card for the given Merchant Account Type.
        /// </summary>
        /// <param name="card"></param>
        /// <param name="merchantAccountType"></param>
        /// <returns></returns>
        public static POSCondCodeType GetPosConditionMode(ICreditCard card, MerchantAccountType merchantAccountType)
        {
            // The card counts as present when either Track1 or Track2 is non-empty; only when both
            // are null or empty is it treated as keyed. card itself must not be null.
            return GetPosConditionMode(!(string.IsNullOrEmpty(card.Track1) && string.IsNullOrEmpty(card.Track2)), merchantAccountType);
        }

        /// <summary>
        /// Returns the POS Conditiion mode that is relevant to the given Card Presence and Merchant Account Type.
        /// </summary>
        /// <param name="isCardPresent"></param>
        /// <param name="merchantAccountType"></param>
        /// <returns></returns>
        public static POSCondCodeType GetPosConditionMode(bool isCardPresent, MerchantAccountType merchantAccountType)
        {
            // ECommerce always yields Item59 regardless of card presence. Every other account type
            // uses presence to choose between Item00 and Item71.
            switch (merchantAccountType)
            {
                case MerchantAccountType.ECommerce:
                    return POSCondCodeType.Item59;
            }
            return isCardPresent ? POSCondCodeType.Item00 : POSCondCodeType.Item71;
        }

        /// <summary>
        /// Returns the POS Entry mode that is relevant to the given Card for the given Merchant Account Type.
        /// </summary>
        /// <param name="card"></param>
        /// <param name="merchantAccountType"></param>
        /// <returns></returns>
        public static string GetPosEntryMode(ICreditCard card, MerchantAccountType merchantAccountType)
        {
            // Uses the same presence rule as GetPosConditionMode, so the entry mode and condition
            // code always agree on whether the card was present.
            return GetPosEntryMode(!(string.IsNullOrEmpty(card.Track1) && string.IsNullOrEmpty(card.Track2)), merchantAccountType);
        }

        /// <summary>
        /// Returns the three-character entry mode string sent as-is. ECommerce is fixed at "010";
        /// other types give "902" when track data exists and "012" when it does not.
        /// </summary>
        public static string GetPosEntryMode(bool isCardPresent, MerchantAccountType merchantAccountType)
        {
            switch (merchantAccountType)
            {
                case MerchantAccountType.ECommerce:
                    return "010";
            }
            return isCardPresent ? "902" : "012";
        }

        /// <summary>
        /// Returns the System Trace Audit Number
        /// </summary>
        /// <param name="terminalId"></param>
        /// <param name="terminalTransactionNumber"></param>
        /// <returns></returns>
        /// <remarks>
        /// DrameMex's System Trace Audit Number is only 6 digits (000000-999999) So a simple
        /// control scheme as following is used to make sure the number is unique for each store
        /// 
        /// 00XXXX - Base Terminal Id is 0 or less, or greater than 999.  XXXX is valid between 0000 and 9999.
        /// X0XXXX - Base Terminal Id is between 1 and 99 inclusive.  XXXX is valid between 0000 and 9999.
        /// 
        /// Please note the duplicated transaction number are <b><u>EXPECTED</u></b> when the base terminal id >= 1000.
        /// Base terminal ids between 100 and 999 inclusive are rejected.
        /// </remarks>
        public static string GetStan(int terminalId, short terminalTransactionNumber)
        {
            // terminalTransactionNumber is a short, so values 10000 through 32767 are rejected
            // here. This check runs before the terminal id is examined, so an oversized number
            // throws even for terminal ids that would otherwise bypass the prefix scheme.
            if (terminalTransactionNumber > 9999)
            {
                throw new InvalidOperationException("Transaction Number must be less 10,000 for DrameMex");
            }

            // The result must fit the 6-digit trace field; every branch below keeps stan within 0
            // to 999998 for non-negative transaction numbers.
            int stan;
            // Terminal ids of zero or below, or 1000 and up, get no terminal prefix. Their trace
            // number is just the transaction number, so such terminals in one store can repeat
            // each other's numbers.
            if (terminalId <= 0 || terminalId >= 1000)
            {
                // Example: terminal 0, transaction 42 gives stan 42, formatted as "000042".
                stan = terminalTransactionNumber;
            }
            else
            {
                // Ids 100 to 999 cannot be encoded, because terminal id times 10000 would exceed
                // six digits; they are rejected rather than truncated.
                if (terminalId > 99)
                {
                    throw new InvalidOperationException("Terminal id must be less than 100 for DrameMex");
                }

                // The terminal id occupies the digits above the lowest four, and the transaction
                // number is reduced by one. Example: terminal 5, transaction 1 gives 5*10000 + 1 -
                // 1 = 50000, formatted as "050000". The largest value, terminal 99 with
                // transaction 9999, is 999998.
                stan = ((terminalId * 10000) + terminalTransactionNumber) - 1;
            }
            // "D6" left-pads with zeros to six digits, so small values such as 42 still fill the
            // fixed-width field.
            return stan.ToString("D6");
        }

        /// <summary>
        /// Returns the Terminal Category Code relevant to the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <returns></returns>
        public static TermCatCodeType GetTerminalCategoryCode(Syrator.Credit.MerchantAccountType merchantAccountType)
        {
            // ECommerce maps to Item00; every other account type falls through to Item12.
            switch (merchantAccountType)
            {
                case MerchantAccountType.ECommerce:
                    return TermCatCodeType.Item00;
            }
            return TermCatCodeType.Item12;
        }

        /// <summary>
        /// Returns the Terminal Entry Capability that is relevant to the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <returns></returns>
        public static TermEntryCapabltType GetTerminalEntryCapability(Syrator.Credit.MerchantAccountType merchantAccountType)
        {
            // ECommerce maps to Item00; every other account type falls through to Item03.
            switch (merchantAccountType)
            {
                case MerchantAccountType.ECommerce:
                    return TermEntryCapabltType.Item00;
            }
            return TermEntryCapabltType.Item03;
        }

        /// <summary>
        /// Returns the Terminal Id property that corresponds with the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <returns></returns>
        public static string GetTerminalId(MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties)
        {
            // Same mapping rule: only the two known account types resolve, others throw.
            switch (merchantAccountType)
            {
                case MerchantAccountType.BrickAndMortar:
                    return connectionProperties.TerminalId;
                case MerchantAccountType.ECommerce:
                    return connectionProperties.ECommerceTerminalId;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the Terminal Location relevant to the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <returns></returns>
        public static TermLocIndType GetTerminalLocationIndicator(Syrator.Credit.MerchantAccountType merchantAccountType)
        {
            // ECommerce maps to Item1; every other account type falls through to Item0.
            switch (merchantAccountType)
            {
                case MerchantAccountType.ECommerce:
                    return TermLocIndType.Item1;
            }
            return TermLocIndType.Item0;
        }

        /// <summary>
        /// Returns the Token Type property that corresponds with the given Merchant Account Type.
        /// </summary>
        /// <param name="merchantAccountType"></param>
        /// <param name="connectionProperties"></param>
        /// <returns></returns>
        public static string GetTokenType(MerchantAccountType merchantAccountType, DrameMexConnectionProperties connectionProperties)
        {
            // Same mapping rule: only the two known account types resolve, others throw.
            switch (merchantAccountType)
            {
                case MerchantAccountType.BrickAndMortar:
                    return connectionProperties.TokenType;
                case MerchantAccountType.ECommerce:
                    return connectionProperties.ECommerceTokenType;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the human-readable message for a given response code.
        /// </summary>
        /// <param name="responseCode"></param>
        /// <returns></returns>
        /// <remarks>
        /// Based on DrameMex's V3.16 Error Codes.
        /// </remarks>
        public static string GetErrorMessageForResponseCode(string responseCode)
        {
            // Unknown codes, and a null code, match no case and return this empty string, never
            // null. Callers that format the message then show only the code and a trailing
            // separator.
            string ret = string.Empty;
            // Codes are matched as exact three-character strings, so "0" or " 000" will not match
            // "000". Each case label must be unique or the switch will not compile.
            switch (responseCode)
            {
                case "000":
                    // Approve.
                    ret = "Approve";
                    break;
                case "002":
                    // Approve for partial amount.
                    ret = "Approve for partial amount";
                    break;
                case "100":
                    // Do not honor.
                    ret = "Do not honor";
                    break;
                case "101":
                    // Expired card.
                    ret = "Expired card";
                    break;
                case "104":
                    // Restricted card.
                    ret = "Restricted card";
                    break;
                case "106":
                    // Allowable PIN tries exceeded.
                    ret = "Allowable PIN tries exceeded";
                    break;
                case "107":
                    // Call for authorization.
                    ret = "Call for authorization";
                    break;
                case "109":
                    // Invalid merchant.  The merchant is not in the merchant database or the merchant is not permitted to use this particular card.
                    ret = "Invalid merchant.  The merchant is not in the merchant database or the merchant is not permitted to use this particular card.";
                    break;
                case "110":
                    // Invalid amount.
                    ret = "Invalid amount";
                    break;
                case "116":
                    // Not sufficient funds.
                    ret = "Not sufficient funds";
                    break;
                case "117":
                    // Incorrect PIN.
                    ret = "Incorrect PIN";
                    break;
                case "118":
                    // No card record.
                    ret = "No card record";
                    break;
                case "119":
                    // Transaction not permitted to cardholder.
                    ret = "Transaction not permitted to cardholder";
                    break;
                case "120":
                    // Transaction not permitted to terminal.
                    ret = "Transaction not permitted to terminal";
                    break;
                // This one entry holds the text for both 121 and 130; code "130" itself has no
                // case and returns the empty string.
                case "121":
                    // Exceeds withdrawal amount limit
                    //  130 Invalid terminal
                    ret = "Exceeds withdrawal amount limit 130 Invalid terminal";
                    break;
                case "131":
                    // Invalid account number.
                    ret = "Invalid account number";
                    break;
                case "132":
                    // Unmatched card expiry date.
                    ret = "Unmatched card expiry date";
                    break;
                case "208":
                    // Lost card.
                    ret = "Lost card";
                    break;
                case "209":
                    // Stolen card.
                    ret = "Stolen card";
                    break;
                case "302":
                    // Account closed.  The account was closed, probably because the account balance was $0.00.
                    ret = "Account closed.  The account was closed, probably because the account balance was $0.00.";
                    break;
                case "303":
                    // Unknown account.  The account could not be located in the account table.
                    ret = "Unknown account.  The account could not be located in the account table.";
                    break;
                case "304":
                    // Inactive account.  The account has not been activated by an approved location.
                    ret = "Inactive account.  The account has not been activated by an approved location.";
                    break;
                case "308":
                    // Already active.  The card is already active and does not need to be reactivated
                    ret = "Already active.  The card is already active and does not need to be reactivated";
                    break;
                case "311":
                    // Not lost or stolen
                    ret = "Not lost or stolen ";
                    break;
                case "315":
                    // Bad mag stripe.  The mag stripe could not be parsed for account information
                    ret = "Bad mag stripe.  The mag stripe could not be parsed for account information";
                    break;
                case "316":
                    // Incorrect location.  There was a problem with the merchant location. 
                    ret = "Incorrect location.  There was a problem with the merchant location. ";
                    break;
                case "317":
                    //Max balance exceeded.  The transaction, if completed, would cause the account balance to be exceeded by the max_balance as specified in the promotion. Some merchants set the max_balance to a value twice the max transaction amount.
                    ret = "Max balance exceeded.  The transaction, if completed, would cause the account balance to be exceeded by the max_balance as specified in the promotion. Some merchants set the max_balance to a value twice the max transaction amount.";
                    break;
                case "318":
                    // Invalid amount.  There was a problem with the amount field in the transaction format – more or less than min/max amounts specified in the promotion for that transaction.
                    ret = "Invalid amount.  There was a problem with the amount field in the transaction format – more or less than min/max amounts specified in the promotion for that transaction.";
                    break;
                case "319":
                    // Invalid clerk.  The clerk field was either missing, when required, or the content did not match the requirements
                    ret = "Invalid clerk.  The clerk field was either missing, when required, or the content did not match the requirements";
                    break;
                case "320":
                    // Invalid password
                    ret = "Invalid password";
                    break;
                case "321":
                    //Invalid new password.  The new password does not meet the minimum security criteria
                    ret = "Invalid new password.  The new password does not meet the minimum security criteria";
                    break;
                case "322":
                    //Exceeded account reloads.  The clerk/user/location was only permitted to reload some number of accounts.  That number was exceeded.  (See your Business Manager in order to extend this limit.)
                    ret = "Exceeded account reloads.  The clerk/user/location was only permitted to reload some number of accounts.  That number was exceeded.  (See your Business Manager in order to extend this limit.)";
                    break;
                case "323":
                    // Password retry exceeded.  The user account has been frozen because the user attempted access and was denied.  Seek management assistance.
                    ret = "Password retry exceeded.  The user account has been frozen because the user attempted access and was denied.  Seek management assistance.";
                    break;
                case "326":
                    // Incorrect transaction version or format number for POS transactions
                    ret = "Incorrect transaction version or format number for POS transactions";
                    break;
                case "327":
                    // Request not permitted by this account
                    ret = "Request not permitted by this account";
                    break;
                case "328":
                    // Request not permitted by this merchant location
                    ret = "Request not permitted by this merchant location";
                    break;
                case "329":
                    // Bad_repay_date
                    ret = "Bad_repay_date";
                    break;
                case "330":
                    // Bad checksum. The checksum provided is incorrect.
                    ret = "Bad checksum.  The checksum provided is incorrect.";
                    break;
                case "331":
                    // Balance not available (denial). Due to an internal DrameMex Closed Loop Gift Card (CLGC) issue, information from this account could not be retrieved.
                    ret = "Balance not available (denial).  Due to an internal DrameMex Closed Loop Gift Card (CLGC) issue, information from this account could not be retrieved.";
                    break;
                case "332":
                    // Account locked
                    ret = "Account locked";
                    break;
                case "333":
                    // No previous transaction. The void or reversal transaction could not be matched to a previous (original) transaction. In the case of a pre-auth redemption, the corresponding locking transaction could not be identified.
                    ret = "No previous transaction.  The void or reversal transaction could not be matched to a previous (original) transaction.   In the case of a pre-auth redemption, the corresponding locking transaction could not be identified.";
                    break;
                case "334":
                    // Already reversed
                    ret = "Already reversed";
                    break;
                case "336":
                    // Bad authorization code. The authorization code test failed.
                    ret = "Bad authorization code.  The authorization code test failed.";
                    break;
                case "337":
                    // Too many transactions requested
                    ret = "Too many transactions requested";
                    break;
                case "338":
                    // No transactions available/no more transactions available. There are no transactions for this account or there are no transactions as determined by the specified first transaction number.
                    ret = "No transactions available/no more transactions available.  There are no transactions for this account or there are no transactions as determined by the specified first transaction number.";
                    break;
                case "339":
                    // Transaction history not available
                    ret = "Transaction history not available";
                    break;
                // "240" is listed among the 33x codes but is matched as "240"; a reply of "340"
                // gets no message.
                case "240":
                    // New password required
                    ret = "New password required";
                    break;
                case "341":
                    // Invalid status change. The status change requested (e.g. lost/stolen, freeze active card) cannot be performed.
                    ret = "Invalid status change.  The status change requested (e.g. lost/stolen, freeze active card) cannot be performed.";
                    break;
                case "342":
                    // Void of activation after account activity
                    ret = "Void of activation after account activity";
                    break;
                case "343":
                    // No phone service. Attempted a calling card transaction on an account which is not configured for calling card activity.
                    ret = "No phone service.  Attempted a calling card transaction on an account which is not configured for calling card activity.";
                    break;
                case "344":
                    // Internet access disabled
                    ret = "Internet access disabled";
                    break;
                case "345":
                    // Invalid EAN. The EAN is not correct for the provided account number.
                    ret = "Invalid EAN. The EAN is not correct for the provided account number.";
                    break;
                case "346":
                    // Invalid merchant key. The merchant key block provided is invalid. (e.g. The working key provided in an Assign Merchant Working Key transaction).
                    ret = "Invalid merchant key.  The merchant key block provided is invalid.  (e.g. The working key provided in an Assign Merchant Working Key transaction).";
                    break;
                case "347":
                    // Promotions for Internet virtual and physical cards do not match.
                    //    When enabling a physical card to a virtual card, both must be from the same promotion.
                    //    Cards for bulk activation request must be from the same promotion
                    ret = "Promotions for Internet virtual and physical cards do not match. " +
                        "When enabling a physical card to a virtual card, both must be from the same promotion. " +
                        "Cards for bulk activation request must be from the same promotion";
                    break;
                case "348":
                    // Invalid transaction source. The provided source (field EA) is not valid for this transaction.
                    ret = "Invalid transaction source.  The provided source (field EA) is not valid for this transaction.";
                    break;
                case "349":
                    // Account already linked. (e.g. Response when enabling a physical card, when the two provided accounts have already been linked together.)
                    ret = "Account already linked.  (e.g. Response when enabling a physical card, when the two provided accounts have already been linked together.)";
                    break;
                case "350":
                    // Account not in inactive state. (e.g. Response when enabling a physical card, when the physical card in not in an inactive state.)
                    ret = "Account not in inactive state. (e.g. Response when enabling a physical card, when the physical card in not in an inactive state.)";
                    break;
                case "351":
                    // DrameMex Voice Services returns this response on Internet transactions where the interface input parameter is not valid.
                    ret = "DrameMex Voice Services returns this response on Internet transactions where the interface input parameter is not valid.";
                    break;
                case "352":
                    // DrameMex Voice Services returns this response on Internet transactions where they did not receive a response from CLGC.
                    ret = "DrameMex Voice Services returns this response on Internet transactions where they did not receive a response from CLGC.";
                    break;
                case "353":
                    // DrameMex Voice Services returns this response on Internet transactions where the client certificate is invalid.
                    ret = "DrameMex Voice Services returns this response on Internet transactions where the client certificate is invalid.";
                    break;
                case "354":
                    // Merchant not configured as International although the account requires it. (e.g. The account allows currency conversion but the merchant is not configured for International.)
                    ret = "Merchant not configured as International although the account requires it.  (e.g. The account allows currency conversion but the merchant is not configured for International.)";
                    break;
                case "355":
                    // Invalid currency. The provided currency is invalid.
                    ret = "Invalid currency.  The provided currency is invalid.";
                    break;
                case "356":
                    // Request not International. Merchant configured to require currency information for each financial transaction, however none was sent.
                    ret = "Request not International.  Merchant configured to require currency information for each financial transaction, however none was sent.";
                    break;
                case "357":
                    // Currency conversion error. Internal CLGC system error.
                    ret = "Currency conversion error.  Internal CLGC system error.";
                    break;
                case "359":
                    // The terminal transaction number did not match (on a void or reversal).
                    ret = "The terminal transaction number did not match (on a void or reversal).";
                    break;
                case "360":
                    // DrameMex Voice Services added a layer of validation that checks the data they receive from CLGC to make sure it is HTML friendly (i.e. no binary data). DrameMex Voice Services will return this response on Internet transactions if the check fails (the data is not HTML friendly).
                    ret = "DrameMex Voice Services added a layer of validation that checks the data they receive from CLGC to make sure it is HTML friendly (i.e. no binary data).  DrameMex Voice Services will return this response on Internet transactions if the check fails (the data is not HTML friendly).";
                    break;
                case "367":
                    // Target embossed card entered and Transaction count entered do not match
                    ret = "Target embossed card entered and Transaction count entered do not match";
                    break;
                case "368":
                    // No account link
                    ret = "No account link";
                    break;
                case "369":
                    // Invalid time zone
                    ret = "Invalid time zone";
                    break;
                case "370":
                    // Account on hold
                    ret = "Account on hold";
                    break;
                case "372":
                    // Promo location restricted
                    ret = "Promo location restricted";
                    break;
                case "373":
                    // Invalid Card Account
                    ret = "Invalid Card Account";
                    break;
                case "374":
                    // Product code(s) restricted
                    ret = "Product code(s) restricted";
                    break;
                case "375":
                    // Bad Post Date. The Post Date is not a valid date.
                    ret = "Bad Post Date.   The Post Date is not a valid date.";
                    break;
                case "376":
                    // Account status is void lock
                    ret = "Account status is void lock";
                    break;
                case "377":
                    // Already active and reloadable
                    ret = "Already active and reloadable";
                    break;
                case "378":
                    // Account is Purged. The Account record was purged from the database.
                    ret = "Account is Purged.  The Account record was purged from the database.";
                    break;
                case "380":
                    // Bulk activation error
                    ret = "Bulk activation error";
                    break;
                case "381":
                    // Bulk activation un-attempted error
                    ret = "Bulk activation un-attempted error";
                    break;
                case "382":
                    // Bulk activation package amount error
                    ret = "Bulk activation package amount error";
                    break;
                case "383":
                    // Store location zero not allowed
                    ret = "Store location zero not allowed";
                    break;
                case "384":
                    // Account row locked
                    ret = "Account row locked";
                    break;
                case "385":
                    // Accepted but not yet processed
                    ret = "Accepted but not yet processed";
                    break;
                case "500":
                    // Decline
                    ret = "Decline";
                    break;
                case "501":
                    // Date of Birth Error for Check Processing
                    ret = "Date of Birth Error for Check Processing";
                    break;
                case "502":
                    // Invalid State Code
                    ret = "Invalid State Code";
                    break;
                case "503":
                    // New Account Information
                    ret = "New Account Information";
                    break;
                case "504":
                    // Do not try again
                    ret = "Do not try again";
                    break;
                case "505":
                    // Please retry
                    ret = "Please retry";
                    break;
                case "506":
                    // Invalid Checking Account Number
                    ret = "Invalid Checking Account Number";
                    break;
                case "507":
                    // New Account Information available
                    ret = "New Account Information available";
                    break;
                case "508":
                    // Try again later – Declined: Association‗s payment cancellation advice code provided. Applies to recurring authorizations only. These are examples of what may have occurred: the account is over the credit limit try again in 72 hours.
                    ret = "Try again later – Declined: Association‗s payment cancellation advice code provided. Applies to recurring authorizations only. These are examples of what may have occurred: the account is over the credit limit try again in 72 hours.";
                    break;
                case "509":
                    // Do not try again – Applies to recurring authorizations only. The card has expired
                    ret = "Do not try again – Applies to recurring authorizations only. The card has expired";
                    break;
                case "510":
                    // New Account Information – Applies to recurring authorizations only. The card has expired
                    ret = "New Account Information – Applies to recurring authorizations only. The card has expired";
                    break;
                case "511":
                    // Try again later – Applies to recurring authorizations only. The card has expired. Get the new expiration date and try again.
                    ret = "Try again later – Applies to recurring authorizations only. The card has expired. Get the new expiration date and try again.";
                    break;
                case "512":
                    // Service not allowed
                    ret = "Service not allowed";
                    break;
                case "513":
                    // Decline – For Am Ex transactions if the CID from the transaction doesn‘t match the one on file then decline transaction. Transaction not permitted to acquirer or terminal
                    ret = "Decline – For Am Ex transactions if the CID from the transaction doesn‘t match the one on file then decline transaction. Transaction not permitted to acquirer or terminal";
                    break;
                case "514":
                    // Do not try again – Applies to recurring authorizations only. There was security violation.
                    ret = "Do not try again – Applies to recurring authorizations only. There was security violation.";
                    break;
                case "515":
                    // Declined. No term record on  DrameMex system
                    ret = "Declined. No term record on DrameMex system";
                    break;
                case "516":
                    // Please retry – Reasons for this error are one of the following:
                    //Format Error, Unable to route transaction,
                    //Switch or issuer unavailable,
                    //System Busy, Timeout
                    ret = "Please retry – Reasons for this error are one of the following: Format Error, Unable to route transaction, Switch or issuer unavailable, System Busy, Timeout";
                    break;
                case "517":
                    // CVV2 Declined
                    ret = "CVV2 Declined";
                    break;
                case "518":
                    // Invalid account/date or sales date in future
                    ret = "Invalid account/date or sales date in future";
                    break;
                case "519":
                    // Invalid Effective Date
                    ret = "Invalid Effective Date";
                    break;
                case "520":
                    // Reversal Rejected cannot parse 400 message
                    ret = "Reversal Rejected cannot parse 400 message";
                    break;
                case "521":
                    // Enter lesser amount
                    ret = "Enter lesser amount";
                    break;
                case "522":
                    // Cash Back greater than total Transaction amount
                    ret = "Cash Back greater than total Transaction amount";
                    break;
                case "523":
                    //Crypto box is offline
                    ret = "Crypto box is offline";
                    break;
                case "524":
                    // Debit Switch unavailable Timeout Retry – Communications link to debit/EBT network gateway is down or responded with a ―System Malfunction (96)‖ message
                    ret = "Debit Switch unavailable Timeout Retry – Communications link to debit/EBT network gateway is down or responded with a ―System Malfunction (96)‖ message";
                    break;
                case "525":
                    // Debit/EBT network gateway cannot get through to the ISSUER.
                    ret = "Debit/EBT network gateway cannot get through to the ISSUER.";
                    break;
                case "526":
                    // Undefined Card – Debit/EBT network gateway cannot route card based on Merchant Entitlement
                    ret = "Undefined Card – Debit/EBT network gateway cannot route card based on Merchant Entitlement";
                    break;
                case "527":
                    // Network Response indicates that Merchant ID / SE is invalid
                    ret = "Network Response indicates that Merchant ID / SE is invalid";
                    break;
                case "528":
                    // Debit/EBT transaction count exceeds pre-determined limit in specified time/ Withdrawal limit exceeded.
                    ret = "Debit/EBT transaction count exceeds pre-determined limit in specified time/ Withdrawal limit exceeded.";
                    break;
                case "529":
                    // Resubmission of transaction violates debit/EBT network frequency
                    ret = "Resubmission of transaction violates debit/EBT network frequency";
                    break;
                case "530":
                    // The authorizing network has a problem decrypting the cryptogram in the request
                    ret = "The authorizing network has a problem decrypting the cryptogram in the request";
                    break;
                case "532":
                    // DUKPT: The Base Derivation key is missing or incorrect in the PIN pad, or is set-up incorrectly in the Host Security Module.
                    ret = "DUKPT: The Base Derivation key is missing or incorrect in the PIN pad, or is set-up incorrectly in the Host Security Module.";
                    break;
                case "540":
                    // Edit Honor
                    ret = "Edit Honor";
                    break;
                case "541":
                    //No Savings Account
                    ret = "No Savings Account";
                    break;
                case "542":
                    // DUKPT: An error while processing the PIN block that is not related to the point- of- sale equipment. Contact the Help Desk for assistance.
                    ret = "DUKPT: An error while processing the PIN block that is not related to the point- of- sale equipment. Contact the Help Desk for assistance.";
                    break;
                case "727":
                    // Refer – Call Authorization (Checks only)
                    ret = "Refer – Call Authorization (Checks only)";
                    break;
                case "767":
                    // Hard Capture; Pick Up
                    ret = "Hard Capture; Pick Up";
                    break;
                case "773":
                    // Unsuccessful
                    ret = "Unsuccessful";
                    break;
                case "785":
                    // No reason to decline.
                    ret = "No reason to decline.";
                    break;
                case "902":
                    // Invalid transaction.  This card or terminal is not permitted to perform this transaction, or the transaction type is invalid, or DrameMex is unable to route a refund request to the network.
                    ret = "Invalid transaction.  This card or terminal is not permitted to perform this transaction, or the transaction type is invalid, or DrameMex is unable to route a refund request to the network.";
                    break;
                case "904":
                    // Format error. 
                    ret = "Format error.";
                    break;
                case "906":
                    // System Error. There is a problem with the host processing system.  Call your helpdesk or operations support.
                    ret = "System Error. There is a problem with the host processing system. Call your helpdesk or operations support.";
                    break;
                case "911":
                    // Card issuer timed out. 
                    ret = "Card issuer timed out.";
                    break;
                case "913":
                    // Duplicate transaction.  
                    ret = "Duplicate transaction.";
                    break;
                case "914":
                    //Void/Full Reversal requests in which the Original Authorization was not found.
                    ret = "Void/Full Reversal requests in which the Original Authorization was not found.";
                    break;
                case "940":
                    // Error. 
                    ret = "Error.";
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns whether or not track data is present for the given Card.
        /// </summary>
        /// <param name="card"></param>
        /// <returns></returns>
        public static bool IsCardPresent(IGiftCard card)
        {
            return !(string.IsNullOrEmpty(card.Track2) && string.IsNullOrEmpty(card.Track1));
        }

        /// <summary>
        /// Raises a Credit Card Error based on the given Response Code and Error Data.
        /// </summary>
        /// <param name="responseCode"></param>
        /// <param name="errorData"></param>
        public static void RaiseCreditError(string responseCode, string errorData)
        {
            // Every path through this method throws, so callers can treat a call as terminal.
            // Error data from the reply takes precedence over the code lookup; the lookup is used
            // only when errorData is null or empty.
            if (!string.IsNullOrEmpty(errorData))
            {
                // Pipe-separated error data is printed one segment per line under a header.
                // Consecutive or trailing pipes produce blank lines, because Split keeps empty
                // segments.
                if (errorData.Contains("|"))
                {
                    var errors = errorData.Split('|');
                    var sbError = new StringBuilder();
                    // The header, then "\n" prepended to each segment, leave one blank line
                    // between the header and the first segment.
                    sbError.Append($"Response Code: {responseCode}" + "\n");
                    foreach (var s in errors)
                    {
                        sbError.Append("\n" + s);
                    }

                    throw new CreditCardException(string.Format("{0}", sbError));
                }

                // Single-message error data is shown after the code as "code - data", without the
                // lookup text.
                throw new CreditCardException(string.Format("{0} - {1}", responseCode, errorData));
            }

            // Example: code "116" with no error data gives "116 - Not sufficient funds"; an
            // unmapped code gives "999 - ".
            throw new CreditCardException(string.Format("{0} - {1}", responseCode, GetErrorMessageForResponseCode(responseCode)));
        }

        /// <summary>
        /// Raises a Gift Card Error based on the given Response Code and Error Data.
        /// </summary>
        /// <param name="responseCode"></param>
        /// <param name="errorData"></param>
        public static void RaiseGiftError(string responseCode, string errorData)
        {
            // Mirrors RaiseCreditError exactly except for the exception type, so a change to
            // message layout must be made in both methods. This method always throws.
            if (!string.IsNullOrEmpty(errorData))
            {
                // Pipe-separated data becomes one line per segment, with empty segments kept as
                // blank lines.
                if (errorData.Contains("|"))
                {
                    var errors = errorData.Split('|');
                    var sbError = new StringBuilder();
                    sbError.Append($"Response Code: {responseCode}" + "\n");
                    foreach (var s in errors)
                    {
                        sbError.Append("\n" + s);
                    }

                    throw new GiftCardException(string.Format("{0}", sbError));
                }

                throw new GiftCardException(string.Format("{0} - {1}", responseCode, errorData));
            }

            // With no error data, the message comes from the shared code table, which includes the
            // gift card 3xx codes.
            throw new GiftCardException(string.Format("{0} - {1}", responseCode, GetErrorMessageForResponseCode(responseCode)));
        }
    }
}
