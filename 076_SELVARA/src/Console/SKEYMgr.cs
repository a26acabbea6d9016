using System;
using System.Windows.Forms;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Collections.Generic;

namespace SELVARA.Console
{
    // UNIVERSAL IDENTIFICATION NUMBER FORMATS ========================================================================
    // SEE EXAMPLE BELOW FOR IMPLEMENTATION
    public class SKEYMgr
    {
        private static bool Initialized = false;
        protected static object SyncRoot = new object();

        public enum KeySubField { TransactionDate, ServerIx, ApplicationIx, ApplicationSTAN }
        public enum KeyType { Numeric_Readable, AlphaNumeric_Readable_NoCase, Base36_Alpha_NoCase, Base62_Alpha_CaseSensitive, Numeric_Readable_Shortened, Shortest }
        
        protected enum NumberBase { Base10=10, Base26=26, Base36=36, Base62=62}
        protected static Dictionary<NumberBase, string> BaseCharLookup = new Dictionary<NumberBase, string>();
        protected static Dictionary<NumberBase, Dictionary<char, long> > BaseValueLookup = new Dictionary<NumberBase, Dictionary<char, long> >();

        
        private static void Init()
        {
            // This uses double-checked locking so the tables are filled only once. Note that
            // Initialized is set to true only after the tables are filled.
            if (!Initialized)
            {
                lock (SyncRoot)
                {
                    if (!Initialized)
                    {
                        BaseCharLookup[NumberBase.Base10] = "0123456789";
                        BaseValueLookup[NumberBase.Base10] = GetValuesLookup(BaseCharLookup[NumberBase.Base10]);

                        BaseCharLookup[NumberBase.Base26] = "0ABCDEFGHIJKLMNOPQRSTUVWXY";
                        BaseValueLookup[NumberBase.Base26] = GetValuesLookup(BaseCharLookup[NumberBase.Base26]);

                        BaseCharLookup[NumberBase.Base36] = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
                        BaseValueLookup[NumberBase.Base36] = GetValuesLookup(BaseCharLookup[NumberBase.Base36]);

                        BaseCharLookup[NumberBase.Base62] = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
                        BaseValueLookup[NumberBase.Base62] = GetValuesLookup(BaseCharLookup[NumberBase.Base62]);

                        Initialized = true;
                    }
                }
            }
        }
        private static Dictionary<char, long> GetValuesLookup(string charsRange)
        {
            Dictionary<char, long> map = new Dictionary<char, long>();
            for (long val = 0; val < charsRange.Length; val++) map[charsRange[(int)val]] = val;
            return map;
        }


        protected static string DecimalToBase(long decimalValue, NumberBase baseToChange, int padLen)
        {
            Init();
            int targetBase = (int)baseToChange;
            // Base 10 skips the digit loop and uses the ordinary decimal string, zero-padded.
            if (targetBase == (int)NumberBase.Base10) return decimalValue.ToString().PadLeft(padLen,'0');

            StringBuilder sb = new StringBuilder();
            // Remainders are taken as digits from the least significant end and inserted at the
            // front. For example, 100 in base 36 gives remainder 28 ('S') and then 2, so the
            // result is "2S". Padding uses '0', which is the zero digit in every table here.
            while (decimalValue >= targetBase)
            {
                int remainder = (int)(decimalValue % targetBase);
                decimalValue -= remainder;
                decimalValue /= targetBase;
                sb.Insert(0, BaseCharLookup[baseToChange][remainder]);
            }            
            sb.Insert(0, BaseCharLookup[baseToChange][(int)decimalValue]);
            return sb.ToString().PadLeft(padLen, '0');
        }
        protected static long BaseToDecimal(string baseValue, NumberBase baseToRead)
        {
            Init();
            long returnValue = 0;
            int baseSize = (int)baseToRead;
            long multiplier = 1;
            for (int strIndex = baseValue.Length - 1; strIndex >= 0; strIndex--)
            {
                // The digits are read from right to left, and each position is worth baseSize
                // times the one to its right. A character that is not in the chosen table throws
                // KeyNotFoundException. The value is a long, so long inputs can overflow without
                // any check.
                returnValue += (multiplier * BaseValueLookup[baseToRead][baseValue[strIndex]]);
                multiplier *= baseSize;                
            }
            return returnValue;
        }



        // BUILD FUNCTIONS ------------------------------------------------------------------------

        public static string BuildSKEY(int RTSNum, int AppIx, int AppStan)
        {
            return BuildSKEY(KeyType.Numeric_Readable, DateTime.Now, RTSNum, AppIx, AppStan);
        }
        /// <summary>
        /// Encodes the day, server number, application number and STAN in the chosen format.
        /// Invalid ranges or an unknown type throw.
        /// </summary>
        public static string BuildSKEY(KeyType KeyType, DateTime TransactionDay, int RTSNum, int AppIx, int AppStan)
        {
            // Both index fields are limited to 0..61, and the STAN to at most 8 decimal digits.
            // The base-62 table has 62 characters, so any value up to 61 has a single-character
            // digit.
            if (RTSNum > 61 || RTSNum < 0 || AppIx > 61 || AppIx < 0 || AppStan > 99999999 || AppStan < 0) throw new Exception("Invalid parameters for BuildSKEY (" + TransactionDay.ToString() + ", " + RTSNum.ToString() + ", " + AppIx.ToString() + ", " + AppStan.ToString() + ")");

            switch (KeyType)
            {
                case KeyType.Numeric_Readable:                    
                    // SIMPLE DATES FORMAT BUT DOESNT VALIDATE YEAR DIGITS
                    // ORDER BY ID BY THIS THIS SAME ORDER RETURN RECORDS IN TRANSACTION ORDER
                    // yyMMdd + RTS_ServerNum(2) + App_Ix(2) + AppStan(8)
                    // THIS IS THE RECOMMENDED KEY FORMAT
                    //  DOWNSIDE --> IS THE TOP LENGTHIEST OF ALL FORMATS                    
                    
                    return TransactionDay.ToString("yyMMdd") +
                           RTSNum.ToString("D2") +
                           AppIx.ToString("D2") +
                           AppStan.ToString("D8");
                
                case KeyType.AlphaNumeric_Readable_NoCase:
                    // ALPHA NUMERIC FORMAT YEAR AND DAY_OF_YEAR ARE INCLUDED
                    // ORDER BY ID WON'T RETURN RECORDS IN TRANSACTION ORDER BECAUSE OF THE CASE INSENSITIVE ALPHA-NUMERICAL VALUES 
                    // (YEAR+DAY_OF_YEAR) ALPHA 36 BASE1 + (RTS_SERVER_NUM + TXN_APP_IDX + ) ALPHA 36 + (STAN) LEFT PAD 8 DIGITS
                    //  THIS FORMAT ACHIEVES THE SHORTEST SIZE FOR A FULLY READABLE SKEY FORMAT (CASE INSENTITIVE)
                    
                    return
                        // DAY
                    DecimalToBase((TransactionDay.Year % 100), NumberBase.Base36, 1) +
                    DecimalToBase(TransactionDay.DayOfYear, NumberBase.Base36,2) +

                        // SYS & APP IX
                    DecimalToBase(RTSNum, NumberBase.Base36, 1) +
                    DecimalToBase(AppIx, NumberBase.Base36, 1) + 
                    
                    AppStan.ToString("D8"); // THIS LENGTH WILL VARY DEPENDING ON THE APPLICATION CONFIG SETTINGS
                                            // USING 12 DIGITS WILL PROBABLY BE ENOUGH FOR MOST APPLICATIONS                

                case KeyType.Base36_Alpha_NoCase:
                    // ALPHA NUMERIC WITH ALL FIELDS ENCODED AS A BASE 36 ALPHA NUMERIC VALUE
                    // ADITIONALY THE VARIABLE WIDTH FOR EACH FIELD IS RESTRICTED TO PROVIDE A FIXED SIZE SKEY VALUE... THIS COMES AT A PRICE, THE APP BUSSINESS RULES WILL ENFORCE THE RESTRICTIONS
                    {
                        long v1 =
                        // DAY
                        (((TransactionDay.Year % 100) * 10000) + (TransactionDay.Month * 100) + (TransactionDay.Day)) * 1000000000000 +

                        // SYS & APP IX
                        ((RTSNum%100) * 100 + (AppIx % 100)) * 100000000 +

                        // REST OF FIELDS
                        AppStan; // THIS LENGTH WILL VARY DEPENDING ON THE APPLICATION CONFIG SETTINGS
                                 // USING 12 DIGITS WILL PROBABLY BE ENOUGH FOR MOST APPLICATIONS                
                        return DecimalToBase(v1, NumberBase.Base36, 9);
                    }
                
                case KeyType.Base62_Alpha_CaseSensitive:
                    // ALPHA NUMERIC WITH ALL FIELDS ENCODED AS A BASE 62 ALPHA NUMERIC VALUE
                    // ADITIONALY THE VARIABLE WIDTH FOR EACH FIELD IS RESTRICTED TO PROVIDE A FIXED SIZE SKEY VALUE... THIS COMES AT A PRICE, THE APP BUSSINESS RULES WILL ENFORCE THE RESTRICTIONS
                    {
                        long v1 =
                        // DAY
                        (((TransactionDay.Year % 100) * 10000) + (TransactionDay.Month * 100) + (TransactionDay.Day)) * 1000000000000 +

                        // SYS & APP IX
                        ((RTSNum % 100) * 100 + (AppIx % 100)) * 100000000 +

                        // REST OF FIELDS
                        AppStan; // THIS LENGTH WILL VARY DEPENDING ON THE APPLICATION CONFIG SETTINGS
                        // USING 12 DIGITS WILL PROBABLY BE ENOUGH FOR MOST APPLICATIONS                

                        return DecimalToBase(v1, NumberBase.Base62, 8);
                    }

                case KeyType.Numeric_Readable_Shortened:
                    // SIMPLE DATES FORMAT WITH TRUNCATED YEAR 
                    // ORDER BY ID BY THIS THIS SAME ORDER RETURN RECORDS IN TRANSACTION ORDER
                    // (YEAR % 10 + DAY_OF_YEAR)  + (RTS_SERVER_NUM % 10 + TXN_APP_IDX % 10) + (STAN) LEFT PAD 8 DIGITS
                    // THIS FORMAT MANDATES THAT EXPIRING TRANSACTIONS ARE CLEARED FROM THE MM DATA CONTAINER (DONT ALLOW TRANSACTIONS LARGER THAN 10 YEARS FROM PROCESSING DAY
                    return (TransactionDay.Year % 10).ToString() +
                           TransactionDay.DayOfYear.ToString("D3") +
                           (RTSNum % 10).ToString() +
                           (AppIx % 10).ToString() +
                           AppStan.ToString("D8");

                case KeyType.Shortest:
                    // SIMPLE DATES FORMAT WITH TRUNCATED YEAR 
                    // ORDER BY ID BY THIS THIS SAME ORDER RETURN RECORDS IN TRANSACTION ORDER
                    // (YEAR % 10 + DAY_OF_YEAR)  + (RTS_SERVER_NUM % 10 + TXN_APP_IDX % 10) + (STAN) LEFT PAD 8 DIGITS
                    // THIS FORMAT MANDATES THAT EXPIRING TRANSACTIONS ARE CLEARED FROM THE MM DATA CONTAINER (DONT ALLOW TRANSACTIONS LARGER THAN 10 YEARS FROM PROCESSING DAY
                    {
                        // The layout is year%10, a 3-digit day of year, RTS%10, App%10 and the
                        // 8-digit STAN. Day 65 of 2024 with RTS 25 and App 35 gives
                        // 40655589765432. RTS and App keep only their last digit.
                        long id = ((TransactionDay.Year % 10) * 1000 + TransactionDay.DayOfYear) * 10000000000 +
                                  ((RTSNum % 10) * 10 + (AppIx % 10)) * 100000000 +
                                  AppStan;
                        return DecimalToBase(id, NumberBase.Base62, 8);
                    }

                default: throw new Exception("Invalid key type for BuildSKEY (" + TransactionDay.ToString() + ", " + RTSNum.ToString() + ", " + AppIx.ToString() + ", " + AppStan.ToString() + ")");
            }
        }

        // READ FUNCTIONS ------------------------------------------------------------------------
        public static string GetNormalForm(string sKey, KeyType KeyType)
        {
            string part1 = null;

            switch(KeyType)
            {
                case KeyType.Numeric_Readable:
                    // Numeric_Readable is already the normal form and is passed on unchanged. The
                    // final check still enforces 18 digits.
                    part1 = sKey;
                    break;
                
                case KeyType.AlphaNumeric_Readable_NoCase:
                    {
                        if (sKey.Length != 13) throw new Exception("Invalid invocation for GetKeySubfield|KeyType.AlphaRead at sKey=" + sKey);
                        sKey = sKey.ToUpper();
                        int year = (int)BaseToDecimal(sKey.Substring(0, 1), NumberBase.Base36);
                        int dayOfYear = (int)BaseToDecimal(sKey.Substring(1, 2), NumberBase.Base36);
                        // The base-36 year digit is used as a literal year, such as 24. Only "yy"
                        // of that date is printed later, so this gives back the two-digit year.
                        DateTime dayOfTxn = new DateTime(year, 1, 1);
                        // The day of year is added as days since 1 January, so the month and day
                        // account for leap years.
                        if (dayOfYear > 1) dayOfTxn +=  new TimeSpan(dayOfYear - 1, 0, 0, 0);
                        int rts = (int)BaseToDecimal(sKey.Substring(3, 1), NumberBase.Base36);
                        int txnApp = (int)BaseToDecimal(sKey.Substring(4, 1), NumberBase.Base36);
                        // int.Parse throws if the last 8 characters are not all digits.
                        Int32 txnSTAN = int.Parse(sKey.Substring(5, 8));
                        part1 = dayOfTxn.ToString("yyMMdd") + rts.ToString("D2") + txnApp.ToString("D2") +  txnSTAN.ToString("D8");
                    }
                    break;
                
                case KeyType.Base36_Alpha_NoCase:
                    if (sKey.Length != 12) throw new Exception("Invalid invocation for GetKeySubfield|KeyType.AlphaNoCase36 at sKey=" + sKey);
                    // Upper-casing makes this format case-insensitive. The base-62 reader below
                    // does not upper-case, because case carries value there.
                    part1 = BaseToDecimal(sKey.ToUpper(), NumberBase.Base36).ToString();
                    break;

                case KeyType.Base62_Alpha_CaseSensitive:
                    if (sKey.Length != 10) throw new Exception("Invalid invocation for GetKeySubfield|KeyType.AlphaYesCase62 at sKey=" + sKey);
                    part1 = BaseToDecimal(sKey, NumberBase.Base62).ToString();
                    break;

                case KeyType.Numeric_Readable_Shortened:
                    {
                        Int64 v = 0;
                        if (sKey.Length != 14 || !Int64.TryParse(sKey, out v)) throw new Exception("Invalid invocation for GetKeySubfield|KeyType.NumReadShort at sKey=" + sKey);
                        Int32 highDigit = Int32.Parse(sKey.Substring(0, 1));
                        // The year digit is read as the latest year, not after the current one,
                        // that ends in it. Keys older than ten years decode to the wrong year.
                        Int32 currYear = DateTime.Now.Year;
                        highDigit += currYear - currYear % 10;
                        if (highDigit > currYear) highDigit -= 10;
                        Int32 dayOfYear = Int32.Parse(sKey.Substring(1, 3));
                        DateTime dayOfTxn = new DateTime(highDigit, 1, 1);
                        if (dayOfYear > 1) dayOfTxn += new TimeSpan( dayOfYear - 1, 0, 0, 0);
                        Int32 rts = Int32.Parse(sKey.Substring(4, 1));
                        Int32 txnApp = Int32.Parse(sKey.Substring(5, 1));
                        Int32 txnSTAN = Int32.Parse(sKey.Substring(6, 8));
                        part1 = dayOfTxn.ToString("yyMMdd") + rts.ToString("D2") + txnApp.ToString("D2") + txnSTAN.ToString("D8");
                    }
                    break;

                case KeyType.Shortest:
                    {
                        if (sKey.Length != 8 && sKey.Length != 9) throw new Exception("Invalid invocation for GetKeySubfield|KeyType.AlphaYesCase62 at sKey=" + sKey);
                        // The base-62 value is read back as the decimal layout BuildSKEY produced.
                        // The substrings below assume it has exactly 14 digits, which holds when
                        // the year digit is not 0.
                        string intermediate = BaseToDecimal(sKey, NumberBase.Base62).ToString();
                        Int32 highDigit = Int32.Parse(intermediate.Substring(0, 1));
                        Int32 currYear = DateTime.Now.Year;
                        highDigit += currYear - currYear % 10;
                        if (highDigit > currYear) highDigit -= 10;
                        Int32 dayOfYear = Int32.Parse(intermediate.Substring(1, 3));
                        DateTime dayOfTxn = new DateTime(highDigit, 1, 1);
                        if (dayOfYear > 1) dayOfTxn += new TimeSpan(dayOfYear - 1, 0, 0, 0);
                        Int32 rts = Int32.Parse(intermediate.Substring(4, 1));
                        Int32 txnApp = Int32.Parse(intermediate.Substring(5, 1));
                        Int32 txnSTAN = Int32.Parse(intermediate.Substring(6, 8));
                        part1 = dayOfTxn.ToString("yyMMdd") + rts.ToString("D2") + txnApp.ToString("D2") + txnSTAN.ToString("D8");
                    }
                    break;

                default:
                    throw new Exception("Invalid key type for GetNormalForm for sKey=" + sKey);
            }

            // FINAL VALIDATION
            Int64 x = 0;
            // Every branch must yield an 18-digit numeric string in the Numeric_Readable layout:
            // yyMMdd, RTS(2), App(2), STAN(8).
            if (string.IsNullOrEmpty(part1) || part1.Length != 18 || !Int64.TryParse(part1, out x)) throw new Exception("Invalid invocation for GetNormalForm for sKey=" + sKey); ;

            return part1;
        }


        /// <summary>
        /// Returns a boxed DateTime for TransactionDate and a boxed int for the other fields, so
        /// callers have to cast to the matching type. Any other KeyField value returns null.
        /// </summary>
        public static object GetKeySubfield(string sKey, KeyType KeyType, KeySubField KeyField)
        {
            // OBTAIN THE NORMALIZED 18 DIGITS INTERNAL REPRESENTATION
            object returnVal = null;

            string part1 = GetNormalForm(sKey, KeyType);
            if (part1.Length != 18) return returnVal;

            // MAP THE SELECTED SUBFIELD FROM THE READABLE REPRESENTATION
            switch (KeyField)
            {
                case KeySubField.TransactionDate:
                    // The two-digit year is always put in the 2000s.
                    returnVal = new DateTime(2000 + Convert.ToInt32(part1.Substring(0, 2)), Convert.ToInt32(part1.Substring(2, 2)), Convert.ToInt32(part1.Substring(4, 2)));
                    break;

                case KeySubField.ServerIx:
                    returnVal = Convert.ToInt32(part1.Substring(6, 2));
                    break;

                case KeySubField.ApplicationIx:
                    returnVal = Convert.ToInt32(part1.Substring(8, 2));
                    break;

                case KeySubField.ApplicationSTAN:
                    returnVal = Convert.ToInt32(part1.Substring(10, 8));
                    break;
            }
            return returnVal;
        }



        public static void RunUnitTests()
        {
            DateTime currTransactionTime = DateTime.Now;
            int currRTSNum = 25;
            int currAppIX = 35;
            int currAppStan = 89765432;
            string fullRange36_1base =  SKEYMgr.BuildSKEY(KeyType.Numeric_Readable,                      currTransactionTime, currRTSNum, currAppIX, currAppStan);
            string fullRange36_2base =  SKEYMgr.BuildSKEY(KeyType.AlphaNumeric_Readable_NoCase,          currTransactionTime, currRTSNum, currAppIX, currAppStan);
            string fullRange36_3base =  SKEYMgr.BuildSKEY(KeyType.Base36_Alpha_NoCase,                   currTransactionTime, currRTSNum, currAppIX, currAppStan);
            string fullRange62_3case =  SKEYMgr.BuildSKEY(KeyType.Base62_Alpha_CaseSensitive,            currTransactionTime, currRTSNum, currAppIX, currAppStan);
            string shRange36_1cardi  =  SKEYMgr.BuildSKEY(KeyType.Numeric_Readable_Shortened,            currTransactionTime, currRTSNum, currAppIX, currAppStan);
            string shRange36_1base =    SKEYMgr.BuildSKEY(KeyType.Shortest,                              currTransactionTime, currRTSNum, currAppIX, currAppStan);
            string testData = "TS:" + currTransactionTime.ToString("yyyy/MM/dd") + ", RTS#" + currRTSNum.ToString("D2") + ", APP#" + currAppIX.ToString("D2") + ", STAN#" + currAppStan.ToString("D2") +

                                "\n\nFULL RANGE OF VALUES:" +
                                "\n\tNumeric_Readable             ==> " + fullRange36_1base.PadRight(19) + " [len:" + fullRange36_1base.Length.ToString() + "]" +

                                "\n\tAlphaNumeric_Readable_NoCase ==> " + fullRange36_2base.PadRight(19) + " [len:" + fullRange36_2base.Length.ToString() + "]" +

                                "\n\tBase36_Alpha_NoCase          ==> " + fullRange36_3base.PadRight(19) + " [len:" + fullRange36_3base.Length.ToString() + "]" +

                                "\n\tBase62_Alpha_CaseSensitive   ==> " + fullRange62_3case.PadRight(19) + " [len:" + fullRange62_3case.Length.ToString() + "]" +

                                "\n\nREDUCED RANGE OF VALUES:" +
                                "\n\tNumeric_Readable_Shortened   ==> " + shRange36_1cardi.PadRight(19) + " [len:" + shRange36_1cardi.Length.ToString() + "]" +

                                "\n\tShortest                     ==> " + shRange36_1base.PadRight(19) + " [len:" + shRange36_1base.Length.ToString() + "]";



            System.Console.WriteLine(testData);
                                
            string normFullRange36_2base = GetNormalForm(     fullRange36_2base,           KeyType.AlphaNumeric_Readable_NoCase);
            string normFullRange36_3base = GetNormalForm(     fullRange36_3base,           KeyType.Base36_Alpha_NoCase);
            string normFullRange62_3case = GetNormalForm(     fullRange62_3case,           KeyType.Base62_Alpha_CaseSensitive);
            string normShRange36_1cardi = GetNormalForm(      shRange36_1cardi,            KeyType.Numeric_Readable_Shortened);
            string normMaxRange36_1base = GetNormalForm(      shRange36_1base,             KeyType.Shortest);

            testData = "TS:" + currTransactionTime.ToString("yyyy/MM/dd") + ", RTS#" + currRTSNum.ToString("D2") + ", APP#" + currAppIX.ToString("D2") + ", STAN#" + currAppStan.ToString("D2") +


                        "\n\nFrom FULL RANGE OF VALUES:" +
                        "\n\tAlphaNumeric_Readable_NoCase : " + fullRange36_2base.PadRight(19) + " ==> " + normFullRange36_2base + "]" +

                        "\n\tBase36_Alpha_NoCase          : " + fullRange36_3base.PadRight(19) + " ==> " + normFullRange36_3base + "]" +

                        "\n\tBase62_Alpha_CaseSensitive   : " + fullRange62_3case.PadRight(19) + " ==> " + normFullRange62_3case + "]" +

                        "\n\nFrom REDUCED RANGE OF VALUES (notice the TRUNCATION for RTS and APP):" +
                        "\n\tNumeric_Readable_Shortened   : " + shRange36_1cardi.PadRight(19) + " ==> " + normShRange36_1cardi + "]" +

                        "\n\tShortest                     : " + shRange36_1base.PadRight(19) + " ==> " + normMaxRange36_1base + "]\n";
            System.Console.WriteLine("\n" + testData);

            DateTime dayOfTxn = (DateTime) SKEYMgr.GetKeySubfield(fullRange62_3case, KeyType.Base62_Alpha_CaseSensitive, KeySubField.TransactionDate);
            Int32 rts = (Int32)SKEYMgr.GetKeySubfield(fullRange62_3case, KeyType.Base62_Alpha_CaseSensitive, KeySubField.ServerIx);
            Int32 txnApp = (Int32)SKEYMgr.GetKeySubfield(fullRange62_3case, KeyType.Base62_Alpha_CaseSensitive, KeySubField.ApplicationIx);
            Int64 txnSTAN = (Int32)SKEYMgr.GetKeySubfield(fullRange62_3case, KeyType.Base62_Alpha_CaseSensitive, KeySubField.ApplicationSTAN);
            
            testData = "TS:" + currTransactionTime.ToString("yyyy/MM/dd") + ", RTS#" + currRTSNum.ToString("D2") + ", APP#" + currAppIX.ToString("D2") + ", STAN#" + currAppStan.ToString("D2") +

            "\n\tFROM: Base62_Alpha_CaseSensitive ==> " + fullRange62_3case +
            "\n\tTO  : Numeric_Readable           ==> " + fullRange36_1base +

            "\n\t --> DAY: " + dayOfTxn.ToString("yyyy/MM/dd") +
            "\n\t --> RTS: " + rts.ToString("D2") +
            "\n\t --> APP: " + txnApp.ToString("D2") +
            "\n\t --> STAN: " + txnSTAN.ToString("D8");

            System.Console.WriteLine( testData );
        }
    }
}
