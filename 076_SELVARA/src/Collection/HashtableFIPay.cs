using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using SELVARA.Console;
using System.Text.RegularExpressions;
namespace SELVARA.Collection
{
    public class HashtableFIPay
    {
        /// <summary>
        /// Prefix that marks a field whose text is TDATA-encoded in the comma format. FipayDecode
        /// strips it and decodes the rest, and FipayCreate adds it for the slots named in
        /// dicBinaryFields. The constructor also locks on this interned string instance.
        /// </summary>
        const string BINARY_HEADER = "!Binary=";
        /// <summary>
        /// Label table shared by every instance, with one entry for each value from 0 to 500. It
        /// stays null until the first default constructor builds it.
        /// </summary>
        static string[] enumLabels = null;
        /// <summary>
        /// Per-instance reference to the shared label table, used by the XML and ToString outputs
        /// to name each slot. The copy constructor assigns whatever the static field holds at that
        /// moment.
        /// </summary>
        public string[] EnumLabels = null;
        protected static object s_lockObj = new object();
        /// <summary>
        /// Next unique instance number. It is read and incremented under s_lockObj, so concurrent
        /// constructors get distinct numbers.
        /// </summary>
        protected static int s_iNextInstanceNumber = 1;
        /// <summary>
        /// Switch with three states that is read once from the ini setting: -1 means not read yet,
        /// 1 gives each instance a unique number, and 0 leaves every instance number at 0.
        /// </summary>
        protected static int b_iNextInstanceNumber = -1;
        /// <summary>
        /// Identifies this instance in the constructor, field-change and destructor log lines, and
        /// is its key in s_AllHashtableFipays.
        /// </summary>
        protected int m_iThisInstanceNumber = 0;
        /// <summary>
        /// Field storage: slot i holds the value of FIPAY_ENUM i, and null means the field is
        /// absent. Clear and the decoders replace this array, so code holding an old reference
        /// keeps the old contents.
        /// </summary>
        public object[] hsh = new object[500];
        public string sepChar = "ÿ";

        /// <summary>
        /// Each enum property uses a pair of maps: string to enum for reading, with lower-case keys
        /// to match the ToLower in the getters, and enum to string for writing.
        /// </summary>
        static readonly Dictionary<string, DebitCredit> s_stringToDebitCreditMap;
        static readonly Dictionary<DebitCredit, string> s_debitCreditToStringMap;

        static readonly Dictionary<string, TranType> s_stringToTranTypeMap;
        static readonly Dictionary<TranType, string> s_tranTypeToStringMap;

        static readonly Dictionary<string, CardTypeEnum> s_stringToCardTypeMap;
        static readonly Dictionary<CardTypeEnum, string> s_cardTypeToStringMap;

        static readonly Dictionary<string, Safable> s_stringToSafableMap;
        static readonly Dictionary<Safable, string> s_safableToStringMap;

        /// <summary>
        /// Registry of live instances for ListAll, keyed by instance number and holding the
        /// timestamped construction message. It is filled only when constructor logging is on, and
        /// it is locked on itself because the finalizer thread also removes entries.
        /// </summary>
        static Dictionary<int, string> s_AllHashtableFipays = new Dictionary<int, string>();

        /// <summary>
        /// Fills the lookup tables once per process. Dictionary.Add throws on a repeated key, so
        /// each string and each enum value may appear only once in a given map.
        /// </summary>
        static HashtableFIPay()
        {
            s_stringToDebitCreditMap = new Dictionary<string, DebitCredit>();
            s_stringToDebitCreditMap.Add("credit", DebitCredit.CREDIT);
            s_stringToDebitCreditMap.Add("debit", DebitCredit.DEBIT);
            s_stringToDebitCreditMap.Add("check", DebitCredit.CHECK);
            s_stringToDebitCreditMap.Add("giftcard", DebitCredit.GIFTCARD);
            s_stringToDebitCreditMap.Add("getcard", DebitCredit.GETCARD);
            s_stringToDebitCreditMap.Add("geteft", DebitCredit.GETEFT);
            s_stringToDebitCreditMap.Add("ebt", DebitCredit.EBT);
            s_stringToDebitCreditMap.Add("softcard", DebitCredit.SOFTCARD);
            s_stringToDebitCreditMap.Add("paypal", DebitCredit.PAYPAL);
            s_stringToDebitCreditMap.Add("merchcredit", DebitCredit.MERCH_CREDIT);
            s_stringToDebitCreditMap.Add("phonecard", DebitCredit.PHONECARD);
            s_stringToDebitCreditMap.Add("loyaltycard", DebitCredit.LOYALTY_CARD);
            s_debitCreditToStringMap = new Dictionary<DebitCredit, string>();
            s_debitCreditToStringMap.Add(DebitCredit.CREDIT, "credit");
            s_debitCreditToStringMap.Add(DebitCredit.DEBIT, "debit");
            s_debitCreditToStringMap.Add(DebitCredit.CHECK, "check");
            s_debitCreditToStringMap.Add(DebitCredit.GIFTCARD, "giftcard");
            s_debitCreditToStringMap.Add(DebitCredit.GETCARD, "getcard");
            s_debitCreditToStringMap.Add(DebitCredit.GETEFT, "geteft");
            s_debitCreditToStringMap.Add(DebitCredit.EBT, "ebt");
            s_debitCreditToStringMap.Add(DebitCredit.SOFTCARD, "softcard");
            s_debitCreditToStringMap.Add(DebitCredit.PAYPAL, "paypal");
            s_debitCreditToStringMap.Add(DebitCredit.MERCH_CREDIT, "merchcredit");
            s_debitCreditToStringMap.Add(DebitCredit.PHONECARD, "phonecard");
            s_debitCreditToStringMap.Add(DebitCredit.LOYALTY_CARD, "giftcard");


            s_stringToTranTypeMap = new Dictionary<string, TranType>();
            s_stringToTranTypeMap.Add("sale", TranType.SALE);
            s_stringToTranTypeMap.Add("refund", TranType.REFUND);
            s_stringToTranTypeMap.Add("preauth", TranType.PREAUTH);
            s_stringToTranTypeMap.Add("preauthcomp", TranType.PREAUTH_COMP);
            s_stringToTranTypeMap.Add("void", TranType.VOID);
            s_stringToTranTypeMap.Add("voidsale", TranType.VOID_SALE);
            s_stringToTranTypeMap.Add("voidrefund", TranType.VOID_REFUND);
            s_stringToTranTypeMap.Add("voidpreauth", TranType.VOID_PREAUTH);
            s_stringToTranTypeMap.Add("voidpreauthcomp", TranType.VOID_PREAUTH_COMP);
            s_stringToTranTypeMap.Add("cardvalidation", TranType.CARD_VALIDATION);
            s_stringToTranTypeMap.Add("eod", TranType.EOD);
            s_stringToTranTypeMap.Add("initdebit", TranType.INIT_DEBIT);
            s_stringToTranTypeMap.Add("activate", TranType.ACTIVATE);
            s_stringToTranTypeMap.Add("reload", TranType.RELOAD);
            s_stringToTranTypeMap.Add("balanceinquiry", TranType.BALANCE_INQUIRY);
            s_stringToTranTypeMap.Add("ecaaccept", TranType.ECA_ACCEPT);
            s_stringToTranTypeMap.Add("ecadecline", TranType.ECA_DECLINE);
            s_stringToTranTypeMap.Add("pinchange", TranType.PIN_CHANGE);
            s_stringToTranTypeMap.Add("binlookup", TranType.BINLOOKUP);
            s_stringToTranTypeMap.Add("rateinquiry", TranType.RATE_INQUIRY);
            s_tranTypeToStringMap = new Dictionary<TranType, string>();
            s_tranTypeToStringMap.Add(TranType.SALE, "sale");
            s_tranTypeToStringMap.Add(TranType.REFUND, "refund");
            s_tranTypeToStringMap.Add(TranType.PREAUTH, "preauth");
            s_tranTypeToStringMap.Add(TranType.PREAUTH_COMP, "preauthcomp");
            s_tranTypeToStringMap.Add(TranType.VOID, "void");
            s_tranTypeToStringMap.Add(TranType.VOID_SALE, "voidsale");
            s_tranTypeToStringMap.Add(TranType.VOID_REFUND, "voidrefund");
            s_tranTypeToStringMap.Add(TranType.VOID_PREAUTH, "voidpreauth");
            s_tranTypeToStringMap.Add(TranType.VOID_PREAUTH_COMP, "voidpreauthcomp");
            s_tranTypeToStringMap.Add(TranType.CARD_VALIDATION, "cardvalidation");
            s_tranTypeToStringMap.Add(TranType.EOD, "eod");
            s_tranTypeToStringMap.Add(TranType.INIT_DEBIT, "initdebit");
            s_tranTypeToStringMap.Add(TranType.ACTIVATE, "activate");
            s_tranTypeToStringMap.Add(TranType.RELOAD, "reload");
            s_tranTypeToStringMap.Add(TranType.BALANCE_INQUIRY, "balanceinquiry");
            s_tranTypeToStringMap.Add(TranType.ECA_ACCEPT, "ecaaccept");
            s_tranTypeToStringMap.Add(TranType.ECA_DECLINE, "ecadecline");
            s_tranTypeToStringMap.Add(TranType.PIN_CHANGE, "pinchange");
            s_tranTypeToStringMap.Add(TranType.BINLOOKUP, "binlookup");
            s_tranTypeToStringMap.Add(TranType.RATE_INQUIRY, "rateinquiry");
            


            s_stringToCardTypeMap = new Dictionary<string, CardTypeEnum>();
            // The empty string maps to EMPTY, so a card type field holding an empty string reads
            // back as EMPTY rather than UNRECOGNIZED, and writing EMPTY stores an empty string.
            s_stringToCardTypeMap.Add("", CardTypeEnum.EMPTY);
            s_stringToCardTypeMap.Add("mastercard", CardTypeEnum.MASTERCARD);
            s_stringToCardTypeMap.Add("visa", CardTypeEnum.VISA);
            s_stringToCardTypeMap.Add("debit", CardTypeEnum.DEBIT);
            s_stringToCardTypeMap.Add("priv", CardTypeEnum.PRIV);
            s_stringToCardTypeMap.Add("amex", CardTypeEnum.AMEX);
            s_stringToCardTypeMap.Add("diners", CardTypeEnum.DINERS);
            s_stringToCardTypeMap.Add("discover", CardTypeEnum.DISCOVER);
            s_stringToCardTypeMap.Add("jcb", CardTypeEnum.JCB);
            s_stringToCardTypeMap.Add("check", CardTypeEnum.CHECK);
            s_stringToCardTypeMap.Add("enroute", CardTypeEnum.ENROUTE);
            s_stringToCardTypeMap.Add("carte", CardTypeEnum.CARTE);
            s_stringToCardTypeMap.Add("csri", CardTypeEnum.CRSI);
            s_stringToCardTypeMap.Add("gecc", CardTypeEnum.GECC);
            s_stringToCardTypeMap.Add("gift_cert", CardTypeEnum.GIFT_CERT);
            s_stringToCardTypeMap.Add("merch_credit", CardTypeEnum.MERCH_CREDIT);
            s_stringToCardTypeMap.Add("giftcard", CardTypeEnum.GIFT_CARD);
            s_stringToCardTypeMap.Add("ebt", CardTypeEnum.EBT);
            s_stringToCardTypeMap.Add("priv1", CardTypeEnum.PRIV1);
            s_stringToCardTypeMap.Add("priv2", CardTypeEnum.PRIV2);
            s_stringToCardTypeMap.Add("phone_card", CardTypeEnum.PHONE_CARD);
            s_stringToCardTypeMap.Add("quickcred", CardTypeEnum.QUICKCRED);
            s_stringToCardTypeMap.Add("campus_card", CardTypeEnum.CAMPUS_CARD);
            s_stringToCardTypeMap.Add("loyalty_card", CardTypeEnum.LOYALTY_CARD);
            s_stringToCardTypeMap.Add("shell_lng", CardTypeEnum.SHELL_LNG);
            s_stringToCardTypeMap.Add("fleet", CardTypeEnum.FLEET);
            s_stringToCardTypeMap.Add("maestro", CardTypeEnum.MAESTRO);
            s_stringToCardTypeMap.Add("cup", CardTypeEnum.CHINA_UNIONPAY);
            s_cardTypeToStringMap = new Dictionary<CardTypeEnum, string>();
            s_cardTypeToStringMap.Add(CardTypeEnum.EMPTY, "");
            s_cardTypeToStringMap.Add(CardTypeEnum.MASTERCARD, "mastercard");
            s_cardTypeToStringMap.Add(CardTypeEnum.VISA, "visa");
            s_cardTypeToStringMap.Add(CardTypeEnum.DEBIT, "debit");
            s_cardTypeToStringMap.Add(CardTypeEnum.PRIV, "priv");
            s_cardTypeToStringMap.Add(CardTypeEnum.AMEX, "amex");
            s_cardTypeToStringMap.Add(CardTypeEnum.DINERS, "diners");
            s_cardTypeToStringMap.Add(CardTypeEnum.DISCOVER, "discover");
            s_cardTypeToStringMap.Add(CardTypeEnum.JCB, "jcb");
            s_cardTypeToStringMap.Add(CardTypeEnum.CHECK, "check");
            s_cardTypeToStringMap.Add(CardTypeEnum.ENROUTE, "enroute");
            s_cardTypeToStringMap.Add(CardTypeEnum.CARTE, "carte");
            s_cardTypeToStringMap.Add(CardTypeEnum.CRSI, "csri");
            s_cardTypeToStringMap.Add(CardTypeEnum.GECC, "gecc");
            s_cardTypeToStringMap.Add(CardTypeEnum.GIFT_CERT, "gift_cert");
            s_cardTypeToStringMap.Add(CardTypeEnum.MERCH_CREDIT, "merch_credit");
            s_cardTypeToStringMap.Add(CardTypeEnum.GIFT_CARD, "giftcard");
            s_cardTypeToStringMap.Add(CardTypeEnum.EBT, "ebt");
            s_cardTypeToStringMap.Add(CardTypeEnum.PRIV1, "priv1");
            s_cardTypeToStringMap.Add(CardTypeEnum.PRIV2, "priv2");
            s_cardTypeToStringMap.Add(CardTypeEnum.PHONE_CARD, "phone_card");
            s_cardTypeToStringMap.Add(CardTypeEnum.QUICKCRED, "quickcred");
            s_cardTypeToStringMap.Add(CardTypeEnum.CAMPUS_CARD, "campus_card");
            s_cardTypeToStringMap.Add(CardTypeEnum.LOYALTY_CARD, "loyalty_card");
            s_cardTypeToStringMap.Add(CardTypeEnum.SHELL_LNG, "shell_lng");
            s_cardTypeToStringMap.Add(CardTypeEnum.FLEET, "fleet");
            s_cardTypeToStringMap.Add(CardTypeEnum.MAESTRO, "maestro");
            s_cardTypeToStringMap.Add(CardTypeEnum.CHINA_UNIONPAY, "cup");


            s_stringToSafableMap = new Dictionary<string, Safable>();
            // As with card types, an empty field text reads as Safable.EMPTY, and EMPTY writes
            // back an empty string.
            s_stringToSafableMap.Add("", Safable.EMPTY);
            s_stringToSafableMap.Add("to-be", Safable.TO_BE);
            s_stringToSafableMap.Add("from", Safable.FROM);
            s_stringToSafableMap.Add("safable", Safable.SAFABLE);
            s_safableToStringMap = new Dictionary<Safable, string>();
            s_safableToStringMap.Add(Safable.EMPTY, "");
            s_safableToStringMap.Add(Safable.TO_BE, "to-be");
            s_safableToStringMap.Add(Safable.FROM, "from");
            s_safableToStringMap.Add(Safable.SAFABLE, "safable");
        }

        /// <summary>
        /// Sets up instance numbering, the shared label table and optional construction logging.
        /// Every field slot starts as null.
        /// </summary>
        public HashtableFIPay()
        {
            // Only the first construction reads the ini flag; after that the cached 1 or 0
            // decides.
            if (b_iNextInstanceNumber == -1)
            {
                //First Instance -- check for the variable
                b_iNextInstanceNumber = (RTSIniManagement.SelvaraFlagStartsWith("FipayPin_Unique_Hashtable_InstanceNumber", "Y")
                                                ? 1
                                                : 0);
            }

            // With numbering off, m_iThisInstanceNumber stays 0 for every instance, and they all
            // share that key in the registry.
            if (b_iNextInstanceNumber == 1)
            {
                lock (s_lockObj)
                {
                    m_iThisInstanceNumber = s_iNextInstanceNumber;
                    s_iNextInstanceNumber++;
                }
            }


            // Double-checked creation: the outer test avoids the lock once the table exists, and
            // the inner test stops a thread that waited on the lock from building the table again.
            if (enumLabels == null)
            {
                lock (BINARY_HEADER)
                {//I'm locking off BINARY_HEADER here simply because it is a static constant string and saves my creating another Object lock variable.
                    if (enumLabels == null)
                    {
                        // The 501 entries cover values 0 through 500, one more than hsh holds.
                        // Casting an int that has no enum name gives its digits from ToString, so
                        // every entry gets a label.
                        enumLabels = new string[500 + 1];
                        int i = 0;
                        while (i <= 500)
                        {
                            try
                            {
                                enumLabels[i] = ((FIPAY_ENUM)i).ToString();
                            }
                            catch { }
                            i++;
                        }
                    }
                }
            }
            // Every instance points at the same shared array; none keeps its own copy.
            EnumLabels = enumLabels;


            // Logging failures are caught here, so construction always completes.
            try
            {
                if (LoggingEnabledForConstructor)
                {
                    //Do Field change logging if turned on.
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                    string[] stackTraceStrings = stackTrace.ToString().Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    string callerCallerString = "";
                    if (stackTraceStrings.Length > 0) callerCallerString = stackTraceStrings[0];
                    if (stackTraceStrings.Length > 1) callerCallerString = stackTraceStrings[1];
                    string message = "DEBUG: HashtableFIPay i:" + BaseRout.DefaultValue(m_iThisInstanceNumber) + " Constructed.  Called from " + callerCallerString;
                    if (message != "")
                    {
                        BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, message);
                    }

                    // Only the registry copy gets the time prefix; the line already logged above
                    // does not have it.
                    message = System.DateTime.Now.ToString("HH:mm:ss.fff") + " " + message;
                    lock (s_AllHashtableFipays)
                    {
                        // Add throws when the number is already a key, for example when unique
                        // numbering is off and every instance is 0. The catch below logs that, and
                        // this instance is then not registered.
                        s_AllHashtableFipays.Add(m_iThisInstanceNumber, message);
                    }
                }
            }
            catch (Exception e)
            {
                BaseRout.LogException(e, "DEBUG: HashtableFIPay Field Change Logging");
            }
        }

        /// <summary>
        /// Copies the references in slots 0 through 137 from other_req_hash, and later slots stay
        /// null. It skips numbering and logging, so m_iThisInstanceNumber stays 0, and EnumLabels
        /// is null if no instance has run the default constructor yet.
        /// </summary>
        public HashtableFIPay(HashtableFIPay other_req_hash)
        {
            for (int i = 0; i < 138; i++)
            {
                hsh[i] = other_req_hash.hsh[i];
            }
            EnumLabels = enumLabels;
        }
        /// <summary>
        /// Runs on the finalizer thread when the object is collected. It removes this instance's
        /// registry entry so ListAll only reports objects not yet finalized, and the removal runs
        /// whether or not logging is still on.
        /// </summary>
        ~HashtableFIPay()
        {
            try
            {
                if (LoggingEnabledForConstructor)
                {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, "DEBUG: HashtableFIPay i:" + BaseRout.DefaultValue(m_iThisInstanceNumber) + " Destructed.");
                }
                lock (s_AllHashtableFipays)
                {
                    if (s_AllHashtableFipays.ContainsKey(m_iThisInstanceNumber))
                    {
                        s_AllHashtableFipays.Remove(m_iThisInstanceNumber);
                    }
                }
            }
            catch (Exception e)
            {
                BaseRout.LogException(e, "DEBUG: HashtableFIPay Destructor Logging");
            }
        }

        /// <summary>
        /// Returns a count header and then one stored construction message per line, or an empty
        /// string when the registry is empty. Building the text under the lock keeps the finalizer
        /// from changing the dictionary during enumeration.
        /// </summary>
        public static string ListAll()
        {
            string returnObj = string.Empty;
            lock (s_AllHashtableFipays)
            {
                if (s_AllHashtableFipays.Count > 0)
                {
                    returnObj += "There are " + s_AllHashtableFipays.Count + " HashtableFIPay instances in existence:" + Environment.NewLine;
                    foreach (string s in s_AllHashtableFipays.Values)
                    {
                        returnObj = returnObj + s + Environment.NewLine;
                    }
                }
            }

            return returnObj;
        }
        // ////////////////////////////////////////////////////////
        public static string MaskBlind(string inStr)
        {
            // Stars out long digit runs for logging. Characters below '0' (blanks, commas, dashes,
            // periods) neither count nor break a run. Characters from '0' through 'F' count, which
            // includes ':' to '@' as well as digits and 'A'-'F'. Any other character ends the run.
            // Example: 4111111111111111 gives 411111111*****11.
            ArrayByte abresponse = new ArrayByte();
            abresponse.Append(inStr);
            int afterClear = 0;
            for (int i = 0; i < inStr.Length; i++)
            {
                if (abresponse[i] < '0')
                {
                    //Do Nothing -- ignore
                }
                else
                {
                    // The count grows only for characters in the '0' to 'F' range; letters past
                    // 'F' and lower-case letters reset it.
                    if (abresponse[i] >= '0' && abresponse[i] <= 'F') afterClear++;
                    else afterClear = 0;
                    // Counted characters 10 through 14 are starred. When the count passes 13 it
                    // restarts, so the next nine counted characters are shown again before masking
                    // resumes.
                    if (afterClear > 9) abresponse[i] = (byte)'*';
                    if (afterClear > 13) afterClear = 0;	//should never happen!  just in case we end up in a loop with a large string.
                }
            }

            return abresponse.ToString();
        }
        /// <summary>
        /// This variant keeps the end of a run visible. Only '0'-'9' and 'A'-'F' count, characters
        /// below '0' are passed over without breaking a run, and other characters end it. Example
        /// with 4111111111111111: the 9th digit stars positions 5 to 8, the 10th to 12th digits are
        /// starred, and at the 13th the look-ahead finds fewer than four positions left, so the
        /// count restarts and the result is 41111*******1111.
        /// </summary>
        public static string MaskBlind(string inStr, bool skipChar)
        {
            ArrayByte abresponse = new ArrayByte();
            abresponse.Append(inStr);
            int afterClear = 0;
            for (int i = 0; i < inStr.Length; i++)
            {
                if (abresponse[i] < '0')
                {
                    //Do Nothing -- ignore
                }
                else
                {
                    if ((abresponse[i] >= '0' && abresponse[i] <= '9') || (abresponse[i] >= 'A' && abresponse[i] <= 'F'))
                    {//dropping BLANKS, comma, "funny" stuff -- basically any non '0' - '9' no longer blocks us from clearing out an account number while looking for 9 digits in a row.
                        // Once the count is past nine, it keeps running only while the character
                        // four places ahead is also a hex digit. Otherwise it restarts, which
                        // leaves the final four characters of the run unmasked.
                        if (afterClear > 9)
                        {
                            if (i + 4 < inStr.Length)
                            {
                                if ((abresponse[i + 4] >= '0' && abresponse[i + 4] <= '9') || (abresponse[i + 4] >= 'A' && abresponse[i + 4] <= 'F')) { }
                                else { afterClear = 0; }
                            }
                            else { afterClear = 0; }
                        }
                        afterClear++;
                    }
                    else afterClear = 0;
                    // Reaching nine stars the current position and the three before it. These are
                    // buffer positions, so a passed-over separator among them is starred in place
                    // of a digit.
                    if (afterClear == 9)
                    {//Keep the first 4 - SKIP that 5th character then the last four to print in the log t.
                        abresponse[i - 3] = (byte)'*';
                        abresponse[i - 2] = (byte)'*';
                        abresponse[i - 1] = (byte)'*';
                        abresponse[i] = (byte)'*';
                    }
                    if (afterClear > 9) abresponse[i] = (byte)'*';
                }
            }

            return abresponse.ToString();
        }

        //Runs of more than nine hex digits are passed through RTS_maskAccount.
        public static string MaskBlindAcc(string inStr)
        {
            // Finds runs of hex digits in either case and hands each run of ten or more to
            // BaseRout.RTS_maskAccount, then copies the result back over the run. Characters below
            // '0' are passed over without ending a run, and other characters end it. Runs of nine
            // or fewer are left as they are.
            ArrayByte abresponse = new ArrayByte();
            abresponse.Append(inStr);
            int afterClear = 0;
            // The loop runs one step past the end, so i == inStr.Length ends a run that reaches
            // the last character. The i < inStr.Length tests keep that extra step from reading the
            // buffer.
            for (int i = 0; i <= inStr.Length; i++)
            {
                if (i < inStr.Length && abresponse[i] < '0')
                {
                    //Do Nothing -- ignore
                }
                else
                {
                    if (i < inStr.Length && ((abresponse[i] >= '0' && abresponse[i] <= '9') || (abresponse[i] >= 'A' && abresponse[i] <= 'F') || (abresponse[i] >= 'a' && abresponse[i] <= 'f')))
                    {//dropping BLANKS, comma, "funny" stuff -- basically any non '0' - '9' no longer blocks us from clearing out an account number while looking for 9 digits in a row.
                        afterClear++;
                    }
                    else
                    {//Age out
                        if (afterClear > 9)
                        {
                            StringBuilder acct = new StringBuilder();
                            // The run is taken as the afterClear positions just before i. Those
                            // match the counted characters when no passed-over character sits
                            // inside the run.
                            for (int loopI = i - afterClear; loopI < i; loopI++)
                            {
                                acct.Append((char)abresponse[loopI]);
                            }
                            string cleaned = BaseRout.RTS_maskAccount(acct.ToString());
                            for (int loopI = 0; loopI < cleaned.Length; loopI++)
                            {
                                // The masked text is written back one position at a time from the
                                // run's start, so the length of cleaned decides how many positions
                                // change.
                                abresponse[i - afterClear + loopI] = (byte)cleaned[loopI];
                            }
                        }
                        afterClear = 0;
                    }
                }
            }

            return abresponse.ToString();
        }

        /// <summary>
        /// Compact form of all non-null slots. Each entry is two chars for the slot number (high
        /// byte, then low byte), four chars for the value length (lowest byte first, 8 bits per
        /// char), and then the value text. Example: slot 5 holding "abc" becomes chars 0,5,3,0,0,0
        /// followed by abc.
        /// </summary>
        public string StringKeysValues
        {
            get
            {
                StringBuilder sb1 = new StringBuilder();
                string s1 = "";

                sb1.Remove(0, sb1.Length);
                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        sb1.Append((char)(i >> 8));
                        sb1.Append((char)(i & 0xFF));

                        // Non-string values are written as their ToString text, so a round trip
                        // through the setter turns every value into a string.
                        s1 = hsh[i].ToString();
                        int len1 = s1.Length;
                        sb1.Append((char)(len1 & 0xFF));
                        len1 >>= 8;		// ">>"  shift right
                        sb1.Append((char)(len1 & 0xFF));
                        len1 >>= 8;		// ">>"  shift right
                        sb1.Append((char)(len1 & 0xFF));
                        len1 >>= 8;		// ">>"  shift right					
                        sb1.Append((char)(len1 & 0xFF));
                        if (s1.Length > 0)
                            sb1.Append(s1);
                    }
                }
                return sb1.ToString();
            }
            set
            {
                Clear();	//just in case it has preexisting data -  we will clear it out.

                StringBuilder sb1 = new StringBuilder();
                sb1.Remove(0, sb1.Length);
                sb1.Append(value);
                string s1 = "";
                for (int i = 0; i < sb1.Length - 5; i++)
                {//Make sure there is room for at least 1 digit in a field.  (-5 at end of that for loop = 2 for the field plus 4 for the length.)
                    int fld = 0;
                    int len = 0;
                    try
                    {
                        // Decodes the header that the getter writes. The assignment to i below
                        // skips past this entry's header and value, so the loop's i++ lands on the
                        // next entry's first char.
                        fld = (sb1[i] << 8) + sb1[i + 1];
                        len = (sb1[i + 2]) + (sb1[i + 3] << 8) + (sb1[i + 4] << 16) + (sb1[i + 5] << 24);

                        s1 = "";
                        // An entry with length 0 is restored as an empty string, while slots
                        // absent from the text stay null, so the null/empty difference survives
                        // the round trip.
                        if (len > 0)
                            s1 = sb1.ToString(i + 6, len);
                        i = i + 6 + len - 1;
                        // Slot numbers at or above 500 are skipped but still consumed, so later
                        // entries stay aligned.
                        if (fld < hsh.Length)
                            hsh[fld] = s1;
                    }
                    catch (Exception e)
                    {
                        // A length that runs past the end makes ToString throw. The entries read
                        // so far stay in place and the rest are dropped.
                        BaseRout.LogException(e, "String Key Values Problem : textlen=" + sb1.Length + " i=" + i + "  hsh=" + hsh.Length + " fld=" + fld + "  len=" + len);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Writes each non-null slot as &lt;Label&gt;value&lt;/Label&gt;, taking the tag names from
        /// EnumLabels; values are not escaped. The setter reads the same shape back.
        /// </summary>
        public virtual string StringKeysValuesXml
        {
            get
            {
                StringBuilder sb1 = new StringBuilder();

                for (int i = 0; i < hsh.Length; i++)
                {
                    if (hsh[i] != null)
                    {
                        sb1.Append("<" + EnumLabels[i] + ">");
                        sb1.Append(SELVARA.Console.BaseRout.DefaultValue(hsh[i]));
                        sb1.Append("</" + EnumLabels[i] + ">");
                    }
                }
                return sb1.ToString();
            }
            set
            {
                Clear();	//just in case it has preexisting data -  we will clear it out.

                FIPAY_ENUM chkFPE = FIPAY_ENUM.IxCmd;
                // The type is taken from an instance; Enum.Parse only needs FIPAY_ENUM's Type.
                Type enum_type = chkFPE.GetType();


                // Turns every tag into a '>' separator, so each element gives four pieces: an
                // empty lead, the name, the value and the closing name. Example: <A>1</A><B>2</B>
                // splits to "",A,1,A,"",B,2,B,"" and the loop reads names at 1 and 5 and values at
                // 2 and 6. A '<' or '>' inside a value shifts this grouping.
                string[] subs = value.Replace("</", ">").Replace("<", ">").Split(new char[] { '>' });

                for (int i = 0; i < subs.Length - 3; i += 4)
                {
                    // Blanks, carriage returns, line feeds and tabs around the name are removed,
                    // so indented XML still parses.
                    string fld = subs[i + 1].Trim().ToLower().Trim(new char[] { '\r' }).Trim(new char[] { '\n' }).Trim(new char[] { '\t' });
                    // Enum.Parse ignores case here and throws ArgumentException for a name that is
                    // not a FIPAY_ENUM member. The slots set before that point remain.
                    FIPAY_ENUM fe = (FIPAY_ENUM)Enum.Parse(enum_type, fld, true);
                    hsh[(int)fe] = subs[i + 2];
                }
            }
        }

        /// <summary>
        /// Fills slots from a comma-separated message, up to FIPAY_ENUM.MaxInternalFields.
        /// </summary>
        public void FipayDecode(string commaSeparatedString)
        {
            FipayDecode(commaSeparatedString, FIPAY_ENUM.MaxInternalFields);
        }
        /// <summary>
        /// Splits on every comma with no quoting, so a comma inside a value moves all later fields
        /// one slot along.
        /// </summary>
        public void FipayDecode(string commaSeparatedString, FIPAY_ENUM lastFieldToFill)
        {
            FipayDecode(commaSeparatedString.Split(new char[] { ',' }), lastFieldToFill);
        }

        //V4.3.0 Added support for "binary" fields  -- ((Field contain Non-displayable characters.)
        //A binary field starts with BINARY_HEADER = "!Binary=" and the remainder is decoded with TDATA_Decode.
        public void FipayDecode(string[] flds, FIPAY_ENUM lastFieldToFill)
        {
            // The number of fields filled is the smallest of the array length, lastFieldToFill +
            // 1, and 500. Example: 200 pieces with a lastFieldToFill numbered 137 fill slots 0
            // through 137.
            int maxf = (int)lastFieldToFill + 1;
            int NRflds = flds.Length;
            if (NRflds > maxf)
                NRflds = maxf;		//just in case the string has too many fields, we won't try to fill last fields.
            if (NRflds > hsh.Length)
                NRflds = hsh.Length;

            // Clear runs before the early return, so an empty array still leaves every slot null.
            Clear();	//just in case it has preexisting data -  we will clear it out.

            if (NRflds < 1)
                return;
            for (int i = 0; i < NRflds; i++)
            {
                // Empty pieces stay null, which is how the consecutive commas from FipayCreate
                // come back as absent fields.
                if (string.IsNullOrEmpty(flds[i]))
                {
                    //Do Nothing 
                }
                else if (flds[i].StartsWith(BINARY_HEADER ))
                {
                    // The text after the prefix is decoded back to the field's original characters
                    // by TDATA_Decode.
                    hsh[i] = BaseRout.TDATA_Decode(flds[i].Substring(BINARY_HEADER.Length));
                }
                else   
                {
                    hsh[i] = flds[i];
                }
            }
        }

        /// <summary>
        /// Moves the first field whose text starts with ^^SIG (after leading blanks, in any case)
        /// to the end of the message. The field is set to null in this object, fields 0 to 137 are
        /// built, and the signature follows two more commas. FipayCreate already ends in ",,", so
        /// four commas come before the signature.
        /// </summary>
        public string FipayCreateWithSig()
        {
            string signatureString = "";
            for (int i = 0; i < hsh.Length; i++)
            {
                if (BaseRout.DefaultValue(hsh[i]).TrimStart().ToUpper().StartsWith("^^SIG"))
                {
                    signatureString = BaseRout.DefaultValue(hsh[i]);
                    // Nulling the slot keeps the signature out of the field list, and it also
                    // removes the signature from this object for good.
                    hsh[i] = null;
                    break;
                }
            }
            if (string.IsNullOrEmpty(signatureString)) return FipayCreate(138);
            else return FipayCreate(138) + ",," + signatureString;
        }

        /// <summary>
        /// This version of Fipay create appends the signature data without the separating commas.
        /// </summary>
        /// <param name="bShortVersion">if set to <c>true</c> [short version].</param>
        /// <returns></returns>
        public string FipayCreateWithSig(bool bShortVersion)
        {
            // This overload matches ^^SIG anywhere in the text, not only at the start, and appends
            // the signature straight after the trailing ",," of FipayCreate.
            string signatureString = "";
            for (int i = 0; i < hsh.Length; i++)
            {
                if (BaseRout.DefaultValue(hsh[i]).TrimStart().ToUpper().Contains("^^SIG"))
                {
                    signatureString = BaseRout.DefaultValue(hsh[i]);
                    hsh[i] = null;
                    break;
                }
            }
            if (string.IsNullOrEmpty(signatureString)) return FipayCreate(138);
            else return FipayCreate(138) + signatureString;
        }

        /// <summary>
        /// Fields 0 to 137, with trimEnd choosing whether trailing empty fields are removed.
        /// </summary>
        public string FipayCreate(bool trimEnd)
        {
            return FipayCreate(138, trimEnd);
        }

        /// <summary>
        /// Fields 0 to 137 with trailing empty fields trimmed.
        /// </summary>
        public string FipayCreate()
        {
            return FipayCreate(138);
        }

        public string FipayCreate(int max_field)
        {
            return FipayCreate(max_field, true);
        }

        public string FipayCreate(int max_field, bool trimEnd)
        {
            return FipayCreate(max_field, trimEnd, null);
        }

		#region	 FipayMesage Build comma separated string 

        //use to GROUP - that is use everything up to max_field with commans around every field even for blanks - no trailing commas unless trimEnd is false.
        public string FipayCreate(int max_field, bool trimEnd, Dictionary<int, object>  dicBinaryFields)
        {
            // Writes slots 0 to max_field-1, each followed by a comma, with empty values left
            // blank; max_field must not exceed Length, or the read of hsh throws. With trimEnd,
            // all trailing commas are removed and exactly two are added back. Example, max_field 5
            // with slot 0 = a and slot 2 = c: a,,c,,, becomes a,,c,, when trimmed and a,,c,,,,,
            // when not. An all-empty object trimmed gives ,,.
            StringBuilder sb1 = new StringBuilder();
            string sv = "";
            for (int i = 0; i < max_field; i++)
            {
                // Slots listed in dicBinaryFields are written as !Binary= plus TDATA_Encode of
                // their text, which FipayDecode reverses. Only the dictionary's keys are used.
                if (dicBinaryFields != null && dicBinaryFields.Count > 0 && dicBinaryFields.ContainsKey(i))
                {
                    sv = string.Format("{0}{1}", BINARY_HEADER, BaseRout.TDATA_Encode(BaseRout.DefaultValue(hsh[i])));
                }
                else
                {
                    sv = BaseRout.DefaultValue(hsh[i]);
                }

                // Values are joined without escaping, so a comma inside a value is read back as a
                // field boundary by FipayDecode.
                if (sv != "") sb1.Append(sv);
                sb1.Append(",");
            }
            if (trimEnd)
                sv = sb1.ToString().TrimEnd(new char[] { ',' }) + ",,";
            else
                sv = sb1.ToString() + ",,";
            return sv;
        }


        /// <summary>
        /// Variant with commas only between fields and no trailing pair: max_field 3 with only slot
        /// 1 = x gives ,x,. Empty trailing fields are kept, so the output always holds max_field -
        /// 1 separating commas.
        /// </summary>
        public string FipayCreate350(int max_field)
        {
            StringBuilder sb1 = new StringBuilder(1000);
            string sv = "";
            for (int i = 0; i < max_field; i++)
            {
                sv = BaseRout.DefaultValue(hsh[i]);

                if (!string.IsNullOrEmpty(sv))
                {
                    sb1.Append(sv);
                }
                if (i + 1 < max_field)
                {
                    sb1.Append(",");
                }

            }
            return sb1.ToString();
        }
		#endregion

        
        /// <summary>
        /// True when the slot is non-null, even if it holds an empty string.
        /// </summary>
        public bool Contains(FIPAY_ENUM key)
        {
            return hsh[(int)key] != null;
        }

        /// <summary>
        /// A new array of the same size replaces the old one instead of nulling each slot, and no
        /// field-change logging runs for this.
        /// </summary>
        public void Clear()
        {
            int leng = hsh.Length;				//This function just clears out all the fields.
            hsh = new object[leng];
        }

        /// <summary>
        /// Compares the GetString text of fields 0 to 137, so values that produce the same text
        /// count as equal; fields from 138 on are not compared. The result is in field order.
        /// </summary>
        public List<FIPAY_ENUM> Differences(HashtableFIPay other_req_hash)
        {
            List<FIPAY_ENUM> ret = new List<FIPAY_ENUM>();
            for (int i = 0; i < 138; i++)
            {
                if (this.GetString((FIPAY_ENUM)i) != other_req_hash.GetString((FIPAY_ENUM)i))
                {
                    ret.Add((FIPAY_ENUM)i);
                }
            }
            return ret;
        }

		#region Debug string code - get or manage Debug string 
        /// <summary>
        /// Builds a log block with the label, the count, and one line per changed field showing its
        /// 1-based number. The value from other_req_hash is shown as "from" and this object's value
        /// as "to", both passed through MaskForFieldChangeLogging.
        /// </summary>
        public string Differences(HashtableFIPay other_req_hash, string label)
        {
            string ret = label + ":";
            List<FIPAY_ENUM> difs = Differences(other_req_hash);
            if (difs.Count > 0)
            {
                ret += " " + difs.Count + " fields changed.";
                for (int i = 0; i < difs.Count; i++)
                {
                    FIPAY_ENUM fi = difs[i];
                    // The number in parentheses is the enum value plus one, matching the 1-based
                    // numbers used by the logging settings.
                    ret += Environment.NewLine + "  Field " + fi.ToString() + " (" + ((int)fi + 1) + ") Changed from \"" + MaskForFieldChangeLogging((int)fi, other_req_hash.GetString(fi)) + "\" to \"" +
                                                            MaskForFieldChangeLogging((int)fi, GetString(fi)) + "\",";
                }
            }
            else
            {
                ret = ret + " NO Changes.";
            }
            return ret;
        }

        /// <summary>
        /// The ini value is read on every access, so each logging check sees the current setting.
        /// Format: it must start with Y to enable logging. Y alone logs every field, a second token
        /// ALL also logs construction, CONSTRUCTOR logs construction only, and numbers list 1-based
        /// fields, for example Y,13,15.
        /// </summary>
        protected static string FieldChangeLoggingValue
        {
            get
            {
                return RTSIniManagement.FindSelvaraParms("Fipay_MessageFieldChangeLogging", false).Trim().ToUpper();
            }
        }
        protected bool FieldChangeLoggingEnabled
        {
            get
            {
                return FieldChangeLoggingValue.StartsWith("Y");
            }
        }

        /// <summary>
        /// True for a single token (Y or any word starting with Y), or when the second token is
        /// ALL. Later tokens are not checked for ALL.
        /// </summary>
        protected bool LoggingEnabledForALLFields
        {
            get
            {
                if (FieldChangeLoggingEnabled)
                {
                    char[] delimiters = { ',', ' ' };
                    // Commas and blanks both separate tokens, so Y 13 and Y,13 are read the same
                    // way.
                    string[] flds = FieldChangeLoggingValue.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    if (flds.Length == 1)
                    {
                        return true;
                    }
                    else if (flds.Length > 1)
                    {
                        if (flds[1] == "ALL")
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// A lone Y turns on field logging but not construction logging. ALL, or a second token of
        /// CONSTRUCTOR, turns construction logging on.
        /// </summary>
        protected bool LoggingEnabledForConstructor
        {
            get
            {
                if (FieldChangeLoggingEnabled)
                {
                    char[] delimiters = { ',', ' ' };
                    string[] flds = FieldChangeLoggingValue.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    if (flds.Length == 1)
                    {
                        return false;
                    }
                    if (LoggingEnabledForALLFields) return true; //ALL includes constructor
                    else if (flds.Length > 1)
                    {
                        if (flds[1] == "CONSTRUCTOR")
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Should we log field changes.
        /// </summary>
        protected bool LoggingEnabledForField(int iFieldNumber)
        {
            // Compares the 1-based field number with every token, including the first. Example:
            // the setting Y,13 logs changes to index 12.
            if (FieldChangeLoggingEnabled)
            {
                if (LoggingEnabledForALLFields)
                {
                    return true;
                }
                char[] delimiters = { ',', ' ' };
                string[] flds = FieldChangeLoggingValue.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                if (flds.Length > 1)
                {
                    string fldNumberString = BaseRout.DefaultValue((iFieldNumber + 1));
                    if (fldNumberString != "")
                    {
                        foreach (string fldNumber in flds)
                        {
                            if (fldNumber == fldNumberString)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Masks values for logging only; the stored field does not change. The listed fields are
        /// replaced by stars of the same length. Field 55 keeps its text but stars the body of the
        /// first &lt;57&gt;...&lt;/57&gt; pair and the first &lt;5A&gt;...&lt;/5A&gt; pair,
        /// matching the tags in any case. Example: x&lt;57&gt;1234&lt;/57&gt; becomes
        /// x&lt;57&gt;****&lt;/57&gt;.
        /// </summary>
        protected string MaskForFieldChangeLogging(int iFieldNumber, string orgValue)
        {
            string returnValue = orgValue;
            // An empty value is returned as it is, which also keeps PadRight from turning it into
            // a single star.
            if (orgValue.Length > 0)
            {
                switch (iFieldNumber)
                {
                    case 12: //IxClientReference = 12,
                    case 14: //IxClientUniqueId = 14,
                    case 30: //lc_id = 30,
                    case 84: //IxOdometer = 84,
                    case 90: //OdBaID = 90,
                    case 91: //OdOTAP = 91,
                    case 92: //OdInput = 92,
                    case 93: //OdTran = 93,
                        returnValue = "*".PadRight(orgValue.Length, '*');
                        break;
                    case 55: //IxChallenge = 55,
                        try
                        {
                            int loc1 = orgValue.IndexOf("<57>", StringComparison.CurrentCultureIgnoreCase);
                            int loc2 = orgValue.IndexOf("</57>", StringComparison.CurrentCultureIgnoreCase);
                            if (loc1 >= 0 && loc2 > loc1)
                            {
                                loc1 = loc1 + "<57>".Length;
                                int len = loc2 - loc1;
                                // PadRight never shortens, so an empty tag body gets one star
                                // inserted.
                                returnValue = orgValue.Substring(0, loc1) + "*".PadRight(len, '*') + orgValue.Substring(loc2);
                            }
                            // The second search runs on the already masked text, so both tag
                            // bodies are masked in a single result.
                            loc1 = returnValue.IndexOf("<5A>", StringComparison.CurrentCultureIgnoreCase);
                            loc2 = returnValue.IndexOf("</5A>", StringComparison.CurrentCultureIgnoreCase);
                            if (loc1 >= 0 && loc2 > loc1)
                            {
                                loc1 = loc1 + "<5A>".Length;
                                int len = loc2 - loc1;
                                returnValue = returnValue.Substring(0, loc1) + "*".PadRight(len, '*') + returnValue.Substring(loc2);
                            }
                        }
                        catch
                        {
                            // If the slicing throws, the whole value is starred.
                            returnValue = "*".PadRight(orgValue.Length, '*');
                        }
                        break;
                    default:
                        break;
                }
            }
            return returnValue;
        } //MaskForFieldChangeLogging


        /// <summary>
        /// return log string or empty string for calls that we don't need to log.
        /// </summary>
        protected string FormatFieldChangeLogMessage(int iFieldNumber, string oldValue, string newValue, string caller)
        {
            // Returns an empty string when the field is not enabled for logging or the value is
            // unchanged. Otherwise it returns a masked old/new message with the instance number,
            // the 1-based field number and the caller.
            string fieldTrackingMessage = "";
            if (LoggingEnabledForField(iFieldNumber) )
            {
                if (oldValue != newValue)
                {
                    fieldTrackingMessage = "DEBUG: HashtableFIPay i:" + BaseRout.DefaultValue(m_iThisInstanceNumber) + " Field " + BaseRout.DefaultValue(iFieldNumber + 1) + " Changes from \"" + MaskForFieldChangeLogging(iFieldNumber, oldValue) + "\" to \"" + MaskForFieldChangeLogging(iFieldNumber, newValue) + "\".  Called from " + caller;

                    int fieldNumber = iFieldNumber+1;
                    string fieldNumberString = fieldNumber.ToString() + "=";
                    // Optional second setting made of comma-separated N=rule entries for 1-based
                    // field N. Entries are not trimmed, so an entry matches only when N= follows
                    // the comma directly. The Contains check is only a quick filter, and
                    // StartsWith picks the entry.
                    string stackTraceMasksString = RTSIniManagement.FindSelvaraParms("Fipay_MessageFieldChangeLogging_StackTrace");
                    if (stackTraceMasksString.Contains(fieldNumberString))
                    {
                        string[] masks = stackTraceMasksString.Split(new char[] { ',' });
                        foreach (string mask in masks)
                        {
                            if (mask.StartsWith(fieldNumberString))
                            {
                                // A rule is either two parts, old|new, or a single text, or the
                                // word all.
                                string[] maskValues = mask.Substring(fieldNumberString.Length).Split(new char[] {'|'});
                                bool addStackTrace = false;
                                if (maskValues.Length == 2)
                                {
                                    maskValues[0] = maskValues[0].Trim();
                                    maskValues[1] = maskValues[1].Trim();
                                    // Two-part rules add a trace when text leaves, arrives or is
                                    // swapped. A| fires when old holds A and new does not. |B
                                    // fires when new holds B and old does not. A|B fires when old
                                    // holds A but not B and new holds B but not A. Matching
                                    // ignores case. Example: 13=|DECLINE traces the write that
                                    // first puts DECLINE into field 13.
                                    addStackTrace = maskValues[0] != "" && oldValue.IndexOf(maskValues[0], StringComparison.OrdinalIgnoreCase) != -1 &&
                                                                           maskValues[1] == "" && newValue.IndexOf(maskValues[0], StringComparison.OrdinalIgnoreCase) == -1;
                                    addStackTrace = addStackTrace || (maskValues[1] != "" && newValue.IndexOf(maskValues[1], StringComparison.OrdinalIgnoreCase) != -1 &&
                                                                                              maskValues[0] == "" && oldValue.IndexOf(maskValues[1], StringComparison.OrdinalIgnoreCase) == -1);
                                    addStackTrace = addStackTrace || (maskValues[0] != "" && maskValues[1] != "" &&
                                                                      newValue.IndexOf(maskValues[1], StringComparison.OrdinalIgnoreCase) != -1 &&
                                                                      oldValue.IndexOf(maskValues[0], StringComparison.OrdinalIgnoreCase) != -1 &&
                                                                      newValue.IndexOf(maskValues[0], StringComparison.OrdinalIgnoreCase) == -1 &&
                                                                      oldValue.IndexOf(maskValues[1], StringComparison.OrdinalIgnoreCase) == -1);
                                }
                                else if (maskValues.Length == 1)
                                {
                                    // A single part fires when it is all, or when either value
                                    // contains the text.
                                    if (maskValues[0].ToLower() == "all")
                                    {
                                        addStackTrace = true;
                                    }
                                    else if (newValue.IndexOf(maskValues[0], StringComparison.OrdinalIgnoreCase) != -1 ||
                                             oldValue.IndexOf(maskValues[0], StringComparison.OrdinalIgnoreCase) != -1)
                                    {
                                        addStackTrace = true;
                                    }
                                }
                                // Environment.StackTrace is the full current stack, so it is
                                // appended after the one-line caller already in the message.
                                if (addStackTrace) fieldTrackingMessage += Environment.NewLine + Environment.StackTrace;
                                break;//out of foreach (string mask in masks) as we have found our entry.
                            }
                        }
                    }
                }
            }
            return fieldTrackingMessage;

        }
        #endregion


        /// <summary>
        /// Text used to compare values for logging. Null gives an empty string, so setting a null
        /// field to "" is not logged as a change. A ToString that throws falls back to
        /// DefaultValue.
        /// </summary>
        protected string FieldValue(object value)
        {
            string ret = "";
            if (value != null)
            {
                try
                {
                    ret = value.ToString();
                }
                catch
                {
                    ret = BaseRout.DefaultValue(value);
                }
            }
            return ret;
        }

        #region Tools for get/set Hashtable values.
        /// <summary>
        /// Number of slots; Clear keeps it unchanged.
        /// </summary>
        public int Length
        {
            get
            {
                return hsh.Length;
            }
        }

        /// <summary>
        /// Reads return the raw slot. Writes store the value last, after field-change logging that
        /// runs inside its own try, so a logging failure is logged and the write still happens.
        /// </summary>
        public object this[FIPAY_ENUM key]
        {
            get
            {
                return hsh[(int)key];
            }
            set
            {
                try
                {
                    if (LoggingEnabledForField((int)key))
                    {
                        //Do Field change logging if turned on.
                        string cfv = FieldValue(hsh[(int)key]);
                        string nfv = FieldValue(value);
                        // The stack is walked only when the text really changes, since building a
                        // trace for every write is costly.
                        if (cfv != nfv)
                        {
                            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                            string[] stackTraceStrings = stackTrace.ToString().Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                            string callerCallerString = "";

                            int stackIndex = 0;
                            if (stackTraceStrings.Length > 1) stackIndex = 1; //First item is this indexer itself
                            if (stackTraceStrings.Length > stackIndex) callerCallerString = stackTraceStrings[stackIndex];
                            // Frames from SELVARA.Console.FipayPin_RecFormat are skipped, so the
                            // log names the first caller outside that class. If the trace runs
                            // out, the last checked frame is used.
                            while (callerCallerString.Contains("SELVARA.Console.FipayPin_RecFormat"))
                            {
                                stackIndex++;
                                if (stackTraceStrings.Length > stackIndex) callerCallerString = stackTraceStrings[stackIndex]; else break;
                            }

                            string message = FormatFieldChangeLogMessage((int)key, cfv, nfv, callerCallerString);
                            if (message != "")
                            {
                                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, message);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    BaseRout.LogException(e, "DEBUG: HashtableFIPay Field Change Logging");
                }

                hsh[(int)key] = value;
            }
        }
        /// <summary>
        /// Same as the enum indexer, but it reports its direct caller from frame 1 without skipping
        /// any class. A key outside 0..Length-1 throws on the final store.
        /// </summary>
        public object this[int key]
        {
            get
            {
                return hsh[key];
            }
            set
            {
                try
                {
                    if (LoggingEnabledForField(key))
                    {
                        //Do Field change logging if turned on.
                        string cfv = FieldValue(hsh[(int)key]);
                        string nfv = FieldValue(value);
                        if (cfv != nfv)
                        {
                            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                            string callerCallerString = stackTrace.GetFrame(1).ToString();

                            string message = FormatFieldChangeLogMessage(key, cfv, nfv, callerCallerString);
                            if (message != "")
                            {
                                BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Trace_Message_Entry, message);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    BaseRout.LogException(e, "DEBUG: HashtableFIPay Field Change Logging");
                }

                hsh[key] = value;
            }
        }

        /// <summary>
        /// Every typed getter below reads through this method and the indexer, then parses the text
        /// with BaseRout helpers.
        /// </summary>
        public string GetString(FIPAY_ENUM key)
        {
            return BaseRout.DefaultValue(this[key]);
        }
        /// <summary>
        /// The remainder keeps the sign of the parsed value, so negative fallbacks stay negative,
        /// and a ModWith of 0 throws DivideByZeroException. Example: "12345" with ModWith 100 gives
        /// 45.
        /// </summary>
        public int GetInt(FIPAY_ENUM key, int defValue, int ModWith)
        {
            return BaseRout.atoi(GetString(key), defValue) % ModWith;
        }
        public int GetInt(FIPAY_ENUM key, int defValue)
        {
            return BaseRout.atoi(GetString(key), defValue);
        }
        public int GetInt(FIPAY_ENUM key)
        {
            // -1 is the value atoi falls back to here.
            return BaseRout.atoi(GetString(key), -1);
        }
        /// <summary>
        /// Converts an integer amount in cents to a decimal amount in dollars.
        /// Only for legacy callers; money fields normally carry a decimal point.
        /// </summary>
        public double GetAmountInt(FIPAY_ENUM key)
        {
            // Divides the parsed integer by 100: "1234" gives 12.34, and atoi's -1 fallback gives
            // -0.01.
            return ((double)BaseRout.atoi(GetString(key), -1)) / 100;
        }
        public double GetDouble(FIPAY_ENUM key)
        {
            return (double)BaseRout.atod(GetString(key), -1);
        }
        public long GetLong(FIPAY_ENUM key)
        {
            return BaseRout.atol(GetString(key), -1);
        }
        public long GetLong0(FIPAY_ENUM key)
        {
            // Same as GetLong but with 0 (written -0) as the fallback.
            return BaseRout.atol(GetString(key), -0);
        }
        public double GetCurrencyWithDecimal(FIPAY_ENUM key)
        {//Same as GetDouble except only positive values are divided by 100.
            double rv = GetDouble(key);
            // Example: "250" gives 2.5, while "-250" stays -250 and the -1 fallback stays -1.
            if (rv > 0) rv = rv / 100;
            return rv;
        }
        /// <summary>
        /// Converts an amount in cents to dollars; an empty or invalid field gives 0.
        /// Only for legacy callers; money fields normally carry a decimal point.
        /// </summary>
        public double GetDecimal(FIPAY_ENUM key)
        {
            // Unlike GetCurrencyWithDecimal, negative values are divided too: "-250" gives -2.5,
            // and an empty field gives 0.
            double rv = (double)BaseRout.atod(GetString(key), 0);
            if (rv != 0) rv = rv / 100;
            return rv;
        }

        /// <summary>
        /// The integer-key versions mirror the FIPAY_ENUM versions above and read through the int
        /// indexer.
        /// </summary>
        public string GetString(int key)
        {
            return BaseRout.DefaultValue(this[key]);
        }
        public int GetInt(int key, int defValue, int ModWith)
        {
            return BaseRout.atoi(GetString(key), defValue) % ModWith;
        }
        public int GetInt(int key, int defValue)
        {
            return BaseRout.atoi(GetString(key), defValue);
        }
        public int GetInt(int key)
        {
            return BaseRout.atoi(GetString(key), -1);
        }
        public short GetShort(int key)
        {
            // Parses with atoi_short, with -1 as the fallback.
            return BaseRout.atoi_short(GetString(key), -1);
        }
        public short GetShort(int key, short defValue)
        {
            return BaseRout.atoi_short(GetString(key), defValue);
        }
        /// <summary>
        /// Converts an integer amount in cents to a decimal amount in dollars.
        /// Only for legacy callers; money fields normally carry a decimal point.
        /// </summary>
        public double GetAmountInt(int key)
        {
            return ((double)BaseRout.atoi(GetString(key), -1)) / 100;
        }
        public double GetDouble(int key)
        {
            return (double)BaseRout.atod(GetString(key), -1);
        }
        public long GetLong(int key)
        {
            return BaseRout.atol(GetString(key), -1);
        }
        /// <summary>
        /// As with GetInt and ModWith: the sign follows the parsed value, and a ModWith of 0
        /// throws.
        /// </summary>
        public long GetLong(FIPAY_ENUM key, long defValue, long ModWith)
        {
            return BaseRout.atol(GetString(key), defValue) % ModWith;
        }
        public long GetLong0(int key)
        {
            return BaseRout.atol(GetString(key), -0);
        }
        public double GetCurrencyWithDecimal(int key)
        {
            double rv = GetDouble(key);
            if (rv > 0) rv = rv / 100;
            return rv;
        }
        /// <summary>
        /// Converts an amount in cents to dollars; an empty or invalid field gives 0.
        /// Only for legacy callers; money fields normally carry a decimal point.
        /// </summary>
        public double GetDecimal(int key)
        {
            double rv = (double)BaseRout.atod(GetString(key), 0);
            if (rv != 0) rv = rv / 100;
            return rv;
        }


        #endregion


        /// <summary>
        /// One line per non-null slot in slot order, such as Label = 'value'. Values are not
        /// masked.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb1 = new StringBuilder();
            for (int i = 0; i < hsh.Length; i++)
            {
                if (hsh[i] != null)
                    sb1.AppendLine(EnumLabels[i] + " = '" + hsh[i].ToString() + "'");
            }
            return sb1.ToString();
        }
        /// <summary>
        /// Single-line form: each non-null slot as a leading blank plus Label(value).
        /// </summary>
        public virtual string ToString(bool doCrlf)
        {
            StringBuilder sb1 = new StringBuilder();
            for (int i = 0; i < hsh.Length; i++)
            {
                if (hsh[i] != null) sb1.Append(" " + EnumLabels[i] + "(" + hsh[i].ToString() + ")");
            }
            return sb1.ToString();
        }

        /// <summary>
        /// Ignores the case on lookup to see if this field contains this value.
        /// </summary>
        /// <returns>True if the trimmed field equals this value when both are made lower case.</returns>
        public virtual bool ContainsFieldValueIgnoreCase(FIPAY_ENUM field, string strValueToFind)
        {
            // Only the field is trimmed; strValueToFind is compared as given, so "sale " never
            // matches.
            string ixOptions1 = GetString(field).Trim().ToLower();
            if (ixOptions1 == strValueToFind.ToLower())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores the case on lookup to see if this option exists.
        /// </summary>
        /// <param name="strOptionToFind"></param>
        /// <returns>True if IxOptions Contains this value when all are made lower case.</returns>
        public virtual bool ContainsIxOptionIgnoreCase(string strOptionToFind)
        {
            string ixOptions1 = GetString(FIPAY_ENUM.IxOptions);
            // Only the first case-insensitive occurrence is tested, and only the character after
            // it is checked. Example: in "debitpp debit", searching debit finds the first at 0,
            // followed by p, so the result is false. In "nodebit x" it is true, because nothing
            // checks the character before.
            int loc1 = ixOptions1.ToLower().IndexOf(strOptionToFind.ToLower());
            if (loc1 >= 0)
            {
                int loc2 = loc1 + strOptionToFind.Length;
                return (ixOptions1.Length == loc2 || ixOptions1[loc2] == ' ');
            }
            return false;
        }

        /// <summary>
        /// Replaces an option regardless of its lower/mixed case, e.g. statement=home or Statement=Home.
        /// </summary>
        /// <param name="strReplacement">This string must include the "=" or "_" if it is a key=nnn or code_xxxx option.</param>
        /// <returns></returns>
        public virtual bool ReplaceIxOptionIgnoreCase(string strOptionToFind, string strReplacement)
        {
            // The matched span is read back from the original text. String.Replace, which is
            // case-sensitive, then swaps every occurrence with exactly that casing. Example:
            // Statement=Home, found for statement=home, is replaced by the new text.
            string ixOptions1 = GetString(FIPAY_ENUM.IxOptions);
            int loc1 = ixOptions1.ToLower().IndexOf(strOptionToFind.ToLower());

            if (loc1 >= 0)
            {
                string strExistingOption = ixOptions1.Substring(loc1, strOptionToFind.Length);
                this[FIPAY_ENUM.IxOptions] = ixOptions1.Replace(strExistingOption, strReplacement).Trim();
                // lc_ixoptions is kept as the lower-case copy of IxOptions after every options
                // edit in this class.
                this[FIPAY_ENUM.lc_ixoptions] = GetString(FIPAY_ENUM.IxOptions).ToLower();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the option's existing entry or appends it; see ReplaceIxOption for the accepted
        /// forms.
        /// </summary>
        public virtual void AddIxOption(string strReplacement)
        {
            ReplaceIxOption(strReplacement, true);
        }

        /// <summary>
        /// Returns True if location of option to replace is found in lower-case ixoptions.  False if not found.  Doesn't Add new (1st-time) option.
        /// </summary>
        public virtual bool ReplaceIxOption(string strReplacement)
        {
            return ReplaceIxOption(strReplacement, false);
        }

        /// <summary>
        /// The replacement's delimiter decides the option form: '=' first, then '_', then a blank
        /// for option-plus-value pairs. Text with none of these is refused without any change. The
        /// name up to the first delimiter, plus the delimiter, is located, and its expanded span is
        /// replaced.
        /// </summary>
        public virtual bool ReplaceIxOption(string strReplacement, bool addIfNotExists)
        {
            char cFollowingCharacter = ' ';
            bool hasFollowingCharacterField = true;
            if (strReplacement.IndexOf('=') != -1)
            {
                cFollowingCharacter = '=';
                hasFollowingCharacterField = false;
            }
            else if (strReplacement.IndexOf('_') != -1)
            {
                cFollowingCharacter = '_';
                hasFollowingCharacterField = false;
            }
            else if (strReplacement.IndexOf(' ') == -1)
            {
                hasFollowingCharacterField = true;
                return false;//Not a valid replacement -- return WITHOUT Trying to add because we don't know how to add.
            }
            // Example: debitpp=Y searches for debitpp=. In a=1 debitpp=N b the expanded span is
            // the 10 characters from index 4, so the result is a=1 debitpp=Y b.
            string[] strReplacementSplit = strReplacement.Split(new char[] { cFollowingCharacter });
            int startPos;
            int length;
            int expandedStartPos;
            int expandedLength;
            bool found = GetIxOptionLocation(strReplacementSplit[0] + cFollowingCharacter.ToString(), out startPos, out length, out expandedStartPos, out expandedLength, hasFollowingCharacterField);
            if (found)
            {
                string newIxOptions = GetString(FIPAY_ENUM.IxOptions).Substring(0, expandedStartPos) +
                                    strReplacement + " " +
                                    GetString(FIPAY_ENUM.IxOptions).Substring(expandedStartPos + expandedLength);
                // Trim removes the blank added after the replacement when the option was last.
                this[FIPAY_ENUM.IxOptions] = newIxOptions.Trim();
            }
            else if (addIfNotExists)
            {
                // An empty IxOptions gives a result that starts with a blank, since this append is
                // not trimmed.
                this[FIPAY_ENUM.IxOptions] = this[FIPAY_ENUM.IxOptions] + " " + strReplacement;
            }
            // lc_ixoptions is refreshed even when nothing was found or added.
            this[FIPAY_ENUM.lc_ixoptions] = GetString(FIPAY_ENUM.IxOptions).ToLower();
            return found;
        }

        /// <summary>
        /// Reads the field case-insensitively through the string-to-enum map and returns
        /// UNRECOGNIZED for text not in it. The setter writes the mapped lower-case text through
        /// the logging indexer and throws ArgumentException for any enum value without a mapping,
        /// such as UNRECOGNIZED.
        /// </summary>
        public DebitCredit IxDebitCredit
        {
            get
            {
                string key = GetString(FIPAY_ENUM.IxDebitCredit).ToLower();
                if (s_stringToDebitCreditMap.ContainsKey(key))
                {
                    return s_stringToDebitCreditMap[key];
                }
                else
                {
                    return DebitCredit.UNRECOGNIZED;
                }
            }
            set
            {
                if (s_debitCreditToStringMap.ContainsKey(value))
                {
                    this[FIPAY_ENUM.IxDebitCredit] = s_debitCreditToStringMap[value];                    
                }
                else
                {
                    throw new ArgumentException("Can't assign DebitCredit of type '" + value.ToString() + "' to IxDebitCredit");
                }
            }
        }
        //   ////Added properties for IxTranType, IxCardType, and IxIsSafable
        //  Properties added to allow cleared up switch case code for Decline handling
        //	in preauthcomp transactions.
        public TranType IxTranType
        {
            // Same read and write pattern as IxDebitCredit, for the transaction type field.
            get
            {
                string key = GetString(FIPAY_ENUM.IxTranType).ToLower();
                if (s_stringToTranTypeMap.ContainsKey(key))
                {
                    return s_stringToTranTypeMap[key];
                }
                else
                {
                    return TranType.UNRECOGNIZED;
                }
            }
            set
            {
                if (s_tranTypeToStringMap.ContainsKey(value))
                {
                    this[FIPAY_ENUM.IxTranType] = s_tranTypeToStringMap[value];
                }
                else
                {
                    throw new ArgumentException("Can't assign TranType of type '" + value.ToString() + "' to IxTranType");
                }
            }
        }
        /// <summary>
        /// Same pattern for the card type field, where an empty string maps to EMPTY.
        /// </summary>
        public CardTypeEnum IxCardType
        {
            get
            {
                string key = GetString(FIPAY_ENUM.IxCardType).ToLower();
                if (s_stringToCardTypeMap.ContainsKey(key))
                {
                    return s_stringToCardTypeMap[key];
                }
                else
                {
                    return CardTypeEnum.UNRECOGNIZED;
                }
            }
            set
            {
                if (s_cardTypeToStringMap.ContainsKey(value))
                {
                    this[FIPAY_ENUM.IxCardType] = s_cardTypeToStringMap[value];
                }
                else
                {
                    throw new ArgumentException("Can't assign CardTypeEnum of type '" + value.ToString() + "' to IxCardType");
                }
            }
        }
        /// <summary>
        /// Same pattern for the SAF field, using the four-entry Safable maps.
        /// </summary>
        public Safable IxIsSAFable
        {
            get
            {
                string key = GetString(FIPAY_ENUM.IxIsSAFable).ToLower();
                if (s_stringToSafableMap.ContainsKey(key))
                {
                    return s_stringToSafableMap[key];
                }
                else
                {
                    return Safable.UNRECOGNIZED;
                }
            }
            set
            {
                if (s_safableToStringMap.ContainsKey(value))
                {
                    this[FIPAY_ENUM.IxIsSAFable] = s_safableToStringMap[value];
                }
                else
                {
                    throw new ArgumentException("Can't assign Safable of type '" + value.ToString() + "' to IxIsSafable");
                }
            }
        }


        /// <summary>
        /// Remove an option from the Option string.
        /// </summary>
        /// <param name="strOptionToRemove">This string must include the "=" or "_" if it is a key=nnn or code_xxxx option.</param>
        /// <returns>True if option was found and removed.  False otherwise</returns>
        public virtual bool RemoveIxOption(string strOptionToRemove)
        {
            // Removes the option's expanded span, so the blanks around it collapse to one.
            // Examples: a debitpp=N b gives a b, debitpp=N b gives b, and a debitpp=N gives a.
            int startPos;
            int length;
            int expandedStartPos;
            int expandedLength;
            bool found = GetIxOptionLocation(strOptionToRemove, out startPos, out length, out expandedStartPos, out expandedLength);
            if (found)
            {
                this[FIPAY_ENUM.IxOptions] = GetString(FIPAY_ENUM.IxOptions).Substring(0, expandedStartPos) + GetString(FIPAY_ENUM.IxOptions).Substring(expandedStartPos + expandedLength);
                this[FIPAY_ENUM.lc_ixoptions] = GetString(FIPAY_ENUM.IxOptions).ToLower();
            }
            return found;
        }

        /// <summary>
        /// Given an option in the Option string.
        /// Return the value OR an empty string if no option is found.
        /// </summary>
        /// <param name="optionToFind">This string must include the "=" or "_" if it is a key=nnn or code_xxxx option, or nnn for a fixed length field option.</param>
        /// <returns>The option's value, or an empty string.</returns>
        public virtual string GetIxOptionValue(string optionToFind)
        {
            // Returns the text after the name. The key= and code_ forms give the characters up to
            // the next blank. The nnn form assumes one blank between name and value, so extra
            // blanks stay at the front of the result. Other forms give an empty string even when
            // found. Example: in x rtpf 123, rtpf nnn yields 123.
            int startPos;
            int length;
            int expandedStartPos;
            int expandedLength;
            if (!GetIxOptionLocation(optionToFind, out startPos, out length, out expandedStartPos, out expandedLength))
            {
                return "";
            }

            if (optionToFind.EndsWith("=") || optionToFind.EndsWith("_"))
            {
                startPos = startPos += optionToFind.Length;
                length -= optionToFind.Length;
            }
            else if (optionToFind.ToLower().EndsWith(" nnn"))
            {
                // The trailing nnn is dropped, and the name plus one blank is skipped: for rtpf
                // nnn that is 5 characters.
                startPos = startPos += (optionToFind.Length - 3);
                length -= (optionToFind.Length - 3);
            }
            else
            {
                return "";
            }
            return GetString(FIPAY_ENUM.IxOptions).Substring(startPos, length);
        }

        /// <summary>
        /// Protected entry point: the option needs no trailing value unless its name ends in nnn.
        /// </summary>
        protected virtual bool GetIxOptionLocation(string optionToFind, out int startPos, out int length, out int expandedStartPos, out int expandedLength)
        {
            return GetIxOptionLocation(optionToFind, out startPos, out length, out expandedStartPos, out expandedLength, false);
        }

        /// <summary>
        /// Finds an option in the lower-cased IxOptions. In every mode the match must start the
        /// string or follow a blank. Names ending in = or _ accept any continuation and run to the
        /// next blank. Other names must be followed by a blank or the end, and they also need a
        /// value after blanks when hasFollowingCharacterField is set or the name ends in nnn. Every
        /// out value is -1 when nothing is found.
        /// </summary>
        private bool GetIxOptionLocation(string optionToFind, out int startPos, out int length, out int expandedStartPos, out int expandedLength, bool hasFollowingCharacterField)
        {
            bool doubleCheckForSpaceAfter = false;
            bool stopAtAnAndAllTrailingDigits = false;
            string ixOptions = GetString(FIPAY_ENUM.IxOptions).ToLower();
            // The = and _ tests below look at the untrimmed optionToFind, while the search uses
            // this trimmed lower-case copy.
            string ixFieldToLookup = optionToFind.Trim().ToLower();
            char ixOptionNameEndDelimiter = ' ';

            if (optionToFind.EndsWith("=") || optionToFind.EndsWith("_"))
            {//We have a keytype field that is OK to match when embedded in the middle of a bigger field.  e.g. SafStoreID=123123123 can be easily found in a string like:  fluffyfuffysafstoreid=123123123&solmeren=cde&asdpawe saf_store_id=77
                ixOptionNameEndDelimiter = optionToFind.EndsWith("=") ? '=' : '_';
                stopAtAnAndAllTrailingDigits = true;
            }
            else if (ixFieldToLookup.EndsWith(" nnn"))
            {//Special case: an option followed by a value field, e.g. "rtpf 999".
                ixFieldToLookup = ixFieldToLookup.Substring(0, ixFieldToLookup.Length - 4).Trim();
                hasFollowingCharacterField = true;

            }
            else
            {
                doubleCheckForSpaceAfter = true;
            }

            startPos = 0;
            while (true)
            {
                startPos = ixOptions.IndexOf(ixFieldToLookup, startPos);
                if (startPos == -1)
                {
                    expandedLength = length = startPos = expandedStartPos = -1;  //Not Found would be startPos == -1;
                    return false;
                }
                // A hit inside a longer word is skipped, and the search resumes one character
                // later.
                if (startPos == 0 || ixOptions[startPos - 1] == ' ')
                {//Match - either right @ the beginning or @ space
                    if (stopAtAnAndAllTrailingDigits == true)
                    {
                        break;
                    }
                    else if (startPos + ixFieldToLookup.Length >= ixOptions.Length || ixOptions[startPos + ixFieldToLookup.Length] == ' ')
                    {//I need DEBITPP=N VOIDPP=N to work even if I type DEBITPP= or VOIDPP=

                        break;//the inner loop!
                    }
                }
                startPos++;
            }

            int endParsePos = startPos + ixFieldToLookup.Length;
            if (stopAtAnAndAllTrailingDigits)
            {

                while (endParsePos < ixOptions.Length && ixOptions[endParsePos] != ' ')
                {
                    endParsePos++;
                }
            }
            else if (hasFollowingCharacterField)
            {
                // Blanks between the name and its value are skipped, but they still count in
                // length.
                while (endParsePos < ixOptions.Length && ixOptions[endParsePos] == ' ')
                {//skip blank spaces to look for field
                    endParsePos++;
                }
                if (endParsePos >= ixOptions.Length)
                {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "HashtableFIPay.GetIxOptionLocation failed because option '" + ixFieldToLookup + "' had no trailing set of characters.  IxOption = '" + ixOptions + "'");

                    expandedLength = length = startPos = expandedStartPos = -1;  //Since it didn't have a trailing value,
                    //we have failed to get a valid location.
                    return false;
                }
                //We don't want to think that we have something that is a trailing x509 Certiifcate 
                if (hasFollowingCharacterField && !char.IsLetterOrDigit(ixOptions[endParsePos]) && !Char.IsPunctuation(ixOptions[endParsePos]))
                {
                    BaseRout.node_sys_log(Error_Number_SELVARA_Enum.Informational_Messages, "HashtableFIPay.GetIxOptionLocation failed because first character in field after option '" + ixFieldToLookup + "' was not a Digit, Letter, or Punctuation character.  IxOption = '" + ixOptions + "'");

                    expandedLength = length = startPos = expandedStartPos = -1;  //Since it didn't have a valid following field,
                    //we have failed to get a valid location.
                    return false;
                }


                while (endParsePos < ixOptions.Length && (Char.IsLetterOrDigit(ixOptions[endParsePos]) || Char.IsPunctuation(ixOptions[endParsePos])))
                {
                    endParsePos++;
                }
            }

            // length covers the name and its value, without the blanks around them.
            length = endParsePos - startPos;

            // The expanded span adds the blanks on both sides. When the option sits between two
            // others, the start moves forward by one, so removing the span leaves a single blank.
            // At either end of the string all adjacent blanks go.
            expandedStartPos = startPos;
            int expandedEndPos = endParsePos;
            while (expandedStartPos > 0 && ixOptions[expandedStartPos - 1] == ' ')
            {
                expandedStartPos--;
            }
            while (expandedEndPos < ixOptions.Length && ixOptions[expandedEndPos] == ' ')
            {
                expandedEndPos++;
            }
            if (expandedStartPos > 0 && expandedEndPos < ixOptions.Length)
            {
                if (expandedStartPos > 0) expandedStartPos++;
                else expandedEndPos--;
            }
            expandedLength = expandedEndPos - expandedStartPos;
            return true;
        }

        /// <summary>
        /// Allows a caller to append a string to the tail of the IxOptions if string not already there-in.
        /// </summary>
        /// <returns><c>true</c>if the string was appended.</returns>
        public virtual bool AddIxOptionOnlyNotExist(string toAdd)
        {
            // The existence test is a plain case-insensitive substring search, so text already
            // present inside another option also counts. toAdd is trimmed before it is appended,
            // and an empty IxOptions gives a leading blank.
            string ixOptions1 = GetString(FIPAY_ENUM.IxOptions);
            int loc1 = ixOptions1.ToLower().IndexOf(toAdd.ToLower());

            if (loc1 < 0)
            {
                this[FIPAY_ENUM.IxOptions] = this[FIPAY_ENUM.IxOptions] + " " + toAdd.Trim();
                this[FIPAY_ENUM.lc_ixoptions] = GetString(FIPAY_ENUM.IxOptions).ToLower();
                return true;
            }
            return false;
        }


        //to all three "Get" sub field functions:
        //Please pass the string that contains the full subfield draw here, otherwise conflating may occur.
        // i.e. BATCH and BATCH_NBR, you must include ". _";
        public void SetSubFieldValue(FIPAY_ENUM fipayField, string subFieldHeader, string subFieldVal)
        {
            // Rewrites the field through the indexer, so the change is subject to field-change
            // logging.
            this[fipayField] = SetSubFieldValue(GetString(fipayField), subFieldHeader, subFieldVal);
        }

        public void RemoveSubFieldAndValue(FIPAY_ENUM fipayField, string subFieldHeader)
        {
            this[fipayField] = RemoveSubFieldAndValue(GetString(fipayField), subFieldHeader);
        }

        /// <summary>
        /// Removes a header and a value that is ended by subValue_delimiter and then by delimiter.
        /// It finds subValue_delimiter after the header, then the next delimiter, and cuts from the
        /// header through that delimiter. Example with header FOS, '=' and ' ': ACH FOS=1 X becomes
        /// ACH X. If either delimiter is missing, everything from the header on is dropped.
        /// </summary>
        public void RemoveForceBankFamily(FIPAY_ENUM fipayField, string subFieldHeader, char subValue_delimiter, char delimiter)
        {
            string array = null;
            string oneFipayField = GetString(fipayField);
            if (!string.IsNullOrEmpty(oneFipayField))
            {
                int index = oneFipayField.IndexOf(subFieldHeader);
                if (index >= 0)
                {
                    int secondDelimiter = oneFipayField.IndexOf(subValue_delimiter, index + 1); //FOS
                    int thirdDelimiter = secondDelimiter;
                    if (secondDelimiter >= index)
                    {
                        thirdDelimiter = oneFipayField.IndexOf(delimiter, thirdDelimiter + 1);// 1
                    }
                    if (thirdDelimiter >= 0)
                    {
                        if (index > 0) array = string.Format("{0}{1}{2}", oneFipayField.Substring(0, index).TrimEnd(new char[] { delimiter }), delimiter, oneFipayField.Substring(thirdDelimiter + 1)); //FIPAY_ENUM.TRANSFER_ROUTING,"fos=" 
                        else array = oneFipayField.Substring(thirdDelimiter + 1); //"FOS=1 ACH", FIPAY_ENUM.TRANSFER_ROUTING,"fos=" 
                    }
                    else
                    {
                        if (index > 0) array = oneFipayField.Substring(0, index).TrimEnd(new char[] { delimiter });  //This is the case where there is no ending delimiter.
                        else array = string.Empty; //FIPAY_ENUM.TRANSFER_ROUTING
                    }
                }
                else
                {
                    array = oneFipayField.TrimEnd(new char[] { delimiter });
                }
            }
            else
            {
                array = string.Empty;
            }
            // The result is stored trimmed of the delimiter, again through the logging indexer.
            this[fipayField] = array.Trim(new char[] { delimiter });
        }

        /// <summary>
        /// Gets the sub field value.  This assumes the ' ' is the subfield delimiter.   Look at overload if it could be something else.
        /// </summary>
        /// <param name="fipayField">The fipay field.</param>
        /// <param name="subFieldHeader">The sub field header.</param>
        /// <returns></returns>
        public string GetSubFieldValue(FIPAY_ENUM fipayField, string subFieldHeader)
        {
            // Uses a blank as the delimiter, and returns null when the field is empty or the
            // header is absent.
            return GetSubFieldValue(GetString(fipayField), subFieldHeader);
        }
        //This is just like above except the delimiter can be sent in as a parameter; the result is cut at the first blank.
        public string GetSubFieldValue(FIPAY_ENUM fipayField, string subFieldHeader, char delimiter)
        {
            // The value is cut at the first blank after the delimiter cut. A missing header gives
            // null.
            string subValue = GetSubFieldValue(GetString(fipayField), subFieldHeader, delimiter);
            // A null from the static overload is passed on. Otherwise the value is cut again at
            // the first blank.
            return subValue == null ? null : subValue.Split(new char[] { ' ' })[0];
        }
        //This was added so that it is case insensative.
        public string GetSubFieldValueIgnoreCase(FIPAY_ENUM fipayField, string subFieldHeader)
        {
            // Both sides are lower-cased, so the returned value is lower case too.
            return GetSubFieldValue(GetString(fipayField).ToLower(), subFieldHeader.ToLower());
        }

        //this function overload doesn't require a delimiter passed in because SubField Delimiter is assumed to be ' '.
        public static string SetSubFieldValue(string oneFipayField, string subFieldHeader, string subFieldVal)
        {
            return SetSubFieldValue(oneFipayField, subFieldHeader, subFieldVal, ' ');
        }

        /// <summary>
        /// Header matching is case-sensitive and finds the first occurrence anywhere, even inside
        /// another subfield. The old value runs from the header to the next delimiter, and the
        /// header plus the new value replace it; when the header is absent they are appended after
        /// a delimiter. Example: SID=1 FOS=0 X with FOS= and 1 gives SID=1 FOS=1 X.
        /// </summary>
        public static string SetSubFieldValue(string oneFipayField, string subFieldHeader, string subFieldVal, char delimiter)
        {
            string array = null;
            if (!string.IsNullOrEmpty(oneFipayField))
            {
                int index = oneFipayField.IndexOf(subFieldHeader);
                if (index >= 0)
                {
                    int oneDel = oneFipayField.IndexOf(delimiter, index + 1);
                    if (oneDel >= 0)
                    {
                        if (index > 0) array = string.Format("{0}{1}{2}{3}{4}{5}", oneFipayField.Substring(0, index).TrimEnd(new char[] { delimiter }), delimiter, subFieldHeader, subFieldVal, delimiter, oneFipayField.Substring(oneDel + 1));
                        else array = string.Format("{0}{1}{2}{3}", subFieldHeader, subFieldVal, delimiter, oneFipayField.Substring(oneDel + 1));
                    }
                    else
                    {
                        if (index > 0) array = string.Format("{0}{1}{2}{3}", oneFipayField.Substring(0, index).TrimEnd(new char[] { delimiter }), delimiter, subFieldHeader, subFieldVal);
                        else array = string.Format("{0}{1}", subFieldHeader, subFieldVal);
                    }
                }
                else
                {
                    array = string.Format("{0}{1}{2}{3}", oneFipayField.TrimEnd(new char[] { delimiter }), delimiter, subFieldHeader, subFieldVal);
                }
            }
            else
            {
                // An empty field becomes just the header and the value.
                array = string.Format("{0}{1}", subFieldHeader, subFieldVal);
            }
            // Delimiters at either end are trimmed, so appending to a field that ended in a
            // delimiter does not double it.
            return array.Trim(new char[] { delimiter });
        }

        public static string RemoveSubFieldAndValue(string oneFipayField, string subFieldHeader)
        {
            return RemoveSubFieldAndValue(oneFipayField, subFieldHeader, ' ');
        }

        /// <summary>
        /// Cuts from the header through the next delimiter, or to the end when no delimiter
        /// follows. Example: removing FOS= from SID=1 FOS=0 X gives SID=1 X.
        /// </summary>
        public static string RemoveSubFieldAndValue(string oneFipayField, string subFieldHeader, char delimiter)
        {
            string array = null;
            if (!string.IsNullOrEmpty(oneFipayField))
            {
                int index = oneFipayField.IndexOf(subFieldHeader);
                if (index >= 0)
                {
                    int oneDel = oneFipayField.IndexOf(delimiter, index + 1);
                    if (oneDel >= 0)
                    {
                        if (index > 0) array = string.Format("{0}{1}{2}", oneFipayField.Substring(0, index).TrimEnd(new char[] { delimiter }), delimiter, oneFipayField.Substring(oneDel + 1));
                        else array = oneFipayField.Substring(oneDel + 1);
                    }
                    else
                    {
                        if (index > 0) array = oneFipayField.Substring(0, index).TrimEnd(new char[] { delimiter });  //This is the case where there is no ending delimiter.
                        else array = string.Empty;
                    }
                }
                else
                {
                    // When the header is absent, the field comes back with its delimiters trimmed
                    // and nothing else changed.
                    array = oneFipayField.TrimEnd(new char[] { delimiter });
                }
            }
            else
            {
                array = string.Empty;
            }
            return array.Trim(new char[] { delimiter });
        }

        /// <summary>
        /// Gets the sub field value, assuming ' ' terminates the value.
        /// </summary>
        /// <param name="oneFipayField">The one fipay field.</param>
        /// <param name="subFieldHeader">The sub field header.</param>
        /// <returns></returns>
        public static string GetSubFieldValue(string oneFipayField, string subFieldHeader)
        {
            return GetSubFieldValue(oneFipayField, subFieldHeader, ' ');
        }

        /// <summary>
        /// Returns the text after the first occurrence of the header, up to the next delimiter or
        /// the end. Example: SID=7 FOS=1 with FOS= gives 1. A header followed directly by the
        /// delimiter gives an empty string, and an empty field or a missing header gives null.
        /// </summary>
        public static string GetSubFieldValue(string oneFipayField, string subFieldHeader, char delimiter)
        {
            string array = null;
            if (!string.IsNullOrEmpty(oneFipayField))
            {
                int index = oneFipayField.IndexOf(subFieldHeader);
                if (index >= 0)
                {
                    string tempStr = oneFipayField.Substring(index + subFieldHeader.Length);
                    index = tempStr.IndexOf(delimiter);
                    if (index >= 0)
                    {
                        tempStr = tempStr.Substring(0, index);
                    }
                    array = tempStr.Trim(new char[] { delimiter });
                }
            }
            return array;
        }

        /// <summary>
        /// Subfield headers for the methods above. The = is part of each header, so
        /// GetSubFieldValue returns only the value.
        /// </summary>
        public const string SUBFIELD_HEADER__SETDUP_DBFILE_ID = "SID=";
        public const string SUBFIELD_HEADER__FAILOVER_ON_SECONDARY = "FOS=";
        public const string SUBFIELD_HEADER__FAILBACK_ATTEMPT = "FBA=";
        #region Xml Hashable Conversion -- code that converts this into an XMLRequest or Response equivalent.

        /// <summary>
        /// Copies every field that has a matching property into an XML request object,
        /// escaping separator characters and markup.
        /// </summary>
        public XMLAJBFipayRequest ConvertHshToXmlRequest()
        {
            // Matches each FIPAY_ENUM name to a public property of the same name by reflection.
            // Names with no property, and fields with empty text, are skipped. SetValue passes a
            // string, so each matched property must accept one.
            XMLAJBFipayRequest returnObj = new XMLAJBFipayRequest();

            foreach (FIPAY_ENUM fipayEnumvalue in Enum.GetValues(typeof(FIPAY_ENUM)))
            {
                System.Reflection.PropertyInfo propertyInfo = returnObj.GetType().GetProperty(fipayEnumvalue.ToString());
                if (propertyInfo != null)
                {
                    string hashValue = GetString(fipayEnumvalue);
                    if (!string.IsNullOrEmpty(hashValue))
                    {
                        //Convert those to html code so that they are save to send over the Routing URLs!!!!
                        hashValue = hashValue.Replace(((char)28).ToString(), "&#x1C;");
                        hashValue = hashValue.Replace(((char)31).ToString(), "&#x1F;");
                        hashValue = hashValue.Replace(((char)29).ToString(), "&#x1D;");
                        // Besides the three control characters, &, < and > are replaced with
                        // entity references before the value is set.
                        hashValue = hashValue.Replace("&", "&amp;");
                        hashValue = hashValue.Replace("<", "&lt;");
                        hashValue = hashValue.Replace(">", "&gt;");
                        propertyInfo.SetValue(returnObj, hashValue, null);
                    }
                }
            }
            return returnObj;
        }//ConvertHshToXmlRequest

        /// <summary>
        /// Copies every field that has a matching property into an XML response object,
        /// escaping separator characters and markup.
        /// </summary>
        public XMLAJBFipayResponse ConvertHshToXmlResponse()
        {
            // Same copying and escaping as ConvertHshToXmlRequest, into a response object.
            XMLAJBFipayResponse returnObj = new XMLAJBFipayResponse();

            foreach (FIPAY_ENUM fipayEnumvalue in Enum.GetValues(typeof(FIPAY_ENUM)))
            {
                System.Reflection.PropertyInfo propertyInfo = returnObj.GetType().GetProperty(fipayEnumvalue.ToString());
                if (propertyInfo != null)
                {
                    string hashValue = GetString(fipayEnumvalue);
                    if (!string.IsNullOrEmpty(hashValue))
                    {
                        //Convert those to html code so that they are save to send over the Routing URLs!!!!
                        hashValue = hashValue.Replace(((char)28).ToString(), "&#x1C;");
                        hashValue = hashValue.Replace(((char)31).ToString(), "&#x1F;");
                        hashValue = hashValue.Replace(((char)29).ToString(), "&#x1D;");
                        hashValue = hashValue.Replace("&", "&amp;");
                        hashValue = hashValue.Replace("<", "&lt;");
                        hashValue = hashValue.Replace(">", "&gt;");
                        propertyInfo.SetValue(returnObj, hashValue, null);
                    }
                }
            }
            return returnObj;
        }//ConvertHshToXmlResponse
        #endregion

        /// <summary>
        /// All fields below IxMAXVALUES, with none masked.
        /// </summary>
        public string GetBGDebugString()
        {
            return GetBGDebugString("", FIPAY_ENUM.IxMAXVALUES);
        }
        //For display in logs.
        public string GetBGDebugString(string maskFields)
        {
            return GetBGDebugString(maskFields, FIPAY_ENUM.IxMAXVALUES);
        }
        /// <summary>
        /// Lists Name-value, for each FIPAY_ENUM value below maxField whose text is non-empty, in
        /// enum value order. maskFields holds 0-based enum numbers, unlike the 1-based numbers used
        /// by field-change logging.
        /// </summary>
        public string GetBGDebugString(string maskFields, FIPAY_ENUM maxField)
        {
            if (!string.IsNullOrEmpty(maskFields))
            {//Allows caller to list fields that should be suppressed -- " *fields*" -- delimited by commas -- used e.g. for CausalMiscID[44].
                // Wrapping the list in commas lets the check below match whole numbers only: "44"
                // becomes ",44,", so 4 or 144 do not match. A masked value is shown as stars of
                // the same length.
                maskFields = "," + maskFields.TrimStart(new char[] { ',' }).TrimEnd(new char[] { ',' }) + ",";
            }
            // StringKeysValues is non-empty exactly when some slot is non-null, so this builds the
            // serialized form only to test whether the object has content.
            if (!string.IsNullOrEmpty(StringKeysValues))
            {
                StringBuilder retObj = new StringBuilder();
                string val = "";
                foreach (FIPAY_ENUM fe in Enum.GetValues(typeof(FIPAY_ENUM)))
                {
                    if ((int)fe < (int)maxField && Contains(fe))
                    {
                        val = GetString(fe);
                        if (!string.IsNullOrEmpty(val))
                        {
                            retObj.Append(fe.ToString() + "-");
                            if (!string.IsNullOrEmpty(maskFields) && maskFields.Contains("," + (int)fe + ","))
                            {
                                retObj.Append("".PadRight(val.Length, '*'));
                            }
                            else
                            {
                                retObj.Append(val);
                            }
                            retObj.Append(",");
                        }
                    }
                }
                return retObj.ToString();
            }
            return "";
        }

        /// <summary>
        /// Copies by building all 500 fields as text and decoding them into a new object. Every
        /// value becomes its string form, slots past FIPAY_ENUM.MaxInternalFields are not filled,
        /// and a comma inside a value splits it. The new object goes through the normal
        /// constructor.
        /// </summary>
        public static HashtableFIPay Duplicate(HashtableFIPay req_hash)
        {
            string fpCreated = req_hash.FipayCreate(500);
            HashtableFIPay rv = new HashtableFIPay();
            rv.FipayDecode(fpCreated);
            return rv;
        }

        /// <summary>
        /// Same text round trip into an existing object, which FipayDecode clears first. The method
        /// returns that same object.
        /// </summary>
        public static HashtableFIPay Duplicate(HashtableFIPay new_req_hash, HashtableFIPay orig_req_hash)
        {
            string fpCreated = orig_req_hash.FipayCreate(500);
            new_req_hash.FipayDecode(fpCreated);
            return new_req_hash;
        }

        #region  APPLICATION_REDIRECT DEMO camel  routines

        /// <summary>
        /// Case-insensitive whole-word search using \b boundaries. lookUpString goes into the
        /// pattern unchanged, so regex metacharacters keep their meaning. A lookup ending in =
        /// matches only when a word character follows it: debitpp= matches in debitpp=N but not at
        /// the end of the text.
        /// </summary>
        public bool findIxOptions(string lookUpString) {
            string toSearch = GetString(FIPAY_ENUM.IxOptions);
            Regex wordSearch = new Regex(@"\b" + lookUpString + @"\b", RegexOptions.IgnoreCase);
            Match myMatch = wordSearch.Match(toSearch);
            return myMatch.Success;
        }

        /// <summary>
        /// Same whole-word search, on any field.
        /// </summary>
        public bool findIxField(FIPAY_ENUM Ixfield, string lookUpString) {
            string toSearch = GetString(Ixfield);
            Regex wordSearch = new Regex(@"\b" + lookUpString + @"\b", RegexOptions.IgnoreCase);
            Match myMatch = wordSearch.Match(toSearch);
            return myMatch.Success;
        }

        /// <summary>
        /// findIxField - Overload 3 - returns true only if every lookup string is found
        /// as a whole word in the field (a Boolean AND).
        /// </summary>
        /// <param name="Ixfield">Which FIPAY field we are to Look Up</param>
        /// <param name="lookUpStrings">Array of strings that we are to perform textual AND operations find on.</param>		
        public bool findIxField(FIPAY_ENUM Ixfield, string[] lookUpStrings) {
            // Boolean AND over all lookups, stopping at the first miss. An empty array returns
            // true.
            string toSearch = GetString(Ixfield);

            foreach (string eachLookup in lookUpStrings) {
                Regex wordSearch = new Regex(@"\b" + eachLookup + @"\b", RegexOptions.IgnoreCase);
                Match myMatch = wordSearch.Match(toSearch);
                if (!myMatch.Success) return false;
            }
            return true;
        }

        /// <summary>
        /// AND when allInclusive, otherwise OR. The loop stops at the first miss for AND or the
        /// first hit for OR and returns the last test's result, so an empty list gives false.
        /// </summary>
        public bool findIxField(FIPAY_ENUM Ixfield, bool allInclusive, params string[] lookUpStrings) {
            bool result = false;
            string toSearch = GetString(Ixfield);
            foreach (string eachLookup in lookUpStrings) {
                Regex wordSearch;
                // An empty lookup is anchored at both ends, so it matches only a field whose text
                // is empty.
                if (eachLookup.Equals("")) {
                    wordSearch = new Regex(@"^" + eachLookup + @"$", RegexOptions.IgnoreCase);
                } else {
                    wordSearch = new Regex(@"\b" + eachLookup + @"\b", RegexOptions.IgnoreCase);
                }
                Match myMatch = wordSearch.Match(toSearch);
                result = myMatch.Success;
                if (!myMatch.Success) {
                    if (allInclusive)	//Logical AND underlying check.
                    {
                        break;				//only one test false stop in an AND
                    }
                } else {
                    if (!allInclusive)	//Logical OR underlying check.
					{
                        break;				//Any string was found for OR so break out
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same AND/OR logic on IxOptions, without the special case for an empty lookup.
        /// </summary>
        public bool findIxOptions(bool allInclusive, params string[] lookUpStrings) {
            bool result = false;
            string toSearch = GetString(FIPAY_ENUM.IxOptions);
            foreach (string eachLookup in lookUpStrings) {
                Regex wordSearch = new Regex(@"\b" + eachLookup + @"\b", RegexOptions.IgnoreCase);
                Match myMatch = wordSearch.Match(toSearch);
                result = myMatch.Success;
                if (!myMatch.Success) {
                    if (allInclusive)	//Logical AND underlying check.
                    {
                        break;				//only one test false stop in an AND
                    }
                } else {
                    if (!allInclusive)	//Logical OR underlying check.
					{
                        break;				//Any string was found for OR so break out
                    }
                }
            }
            return result;
        }
        #endregion
    } //HashtableFIPay
}
