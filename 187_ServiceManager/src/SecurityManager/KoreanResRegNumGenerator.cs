/*
 * Builds random 13-digit strings in the Korean resident registration number layout: a birth date
 * YYMMDD, one digit coding sex, citizenship and century, four random digits, one random digit, and
 * a weighted mod-11 check digit. Every part draws from the single Random instance of the generator
 * object, so successive calls on one object give different values. KoreanResRegNum logs 100
 * generated numbers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;

namespace ServiceManager.SecurityManager
{
    public class KoreanResRegNumGenerator
    {
        /// <summary>
        /// Months with 30 and 31 days as two-digit strings; February is in neither list, so it
        /// takes the leap-year branch.
        /// </summary>
        public List<string> MONTH_30 = new List<string>() {"04", "06", "09", "11"};
        public List<string> MONTH_31 = new List<string>() {"01", "03", "05", "07", "08", "10", "12"};

        /// <summary>
        /// One Random per generator object; System.Random is not thread-safe, so concurrent calls
        /// on one generator share its state.
        /// </summary>
        private readonly Random _rdm = new Random();

        public void KoreanResRegNum()
        {
            for (int i = 0; i < 100; i++)
                log.Info(GenerateKoreanResidentRegNumber());
        }

        public string GenerateKoreanResidentRegNumber()
        {
            string yyyy = GenerateRandomBirthYearInYYYY();
            string yymmdd = GenerateBirthYearInYYMMDD(yyyy);
            string s = GenerateRandomSexUsingCitizenAndYear(yyyy);
            // Drawn from 1 to 9999 and padded to four digits, so "0000" never occurs; n is drawn
            // from 1 to 9.
            string bbbb = GetRandomNumber(1, 9999).ToString("0000");
            string n = GetRandomNumber(1, 9).ToString();
            string yymmddsbbbbn = yymmdd + s + bbbb + n;
            string k = GetCheckDigit(yymmddsbbbbn).ToString();
            return yymmddsbbbbn + k;
        }

        private string GenerateRandomSexUsingCitizenAndYear(string yyyy)
        {
            bool isCitizenKorean = IsCitizenKoreanORForeign();
            bool isMale = GenerateRandomMaleFemale();
            int year = int.Parse(yyyy);
            string s = "0";
            // "0" remains only for years outside 1900-2099; Korean citizens get 1 or 2 in the
            // 1900s and 3 or 4 in the 2000s, others 5 or 6 and 7 or 8, with the odd digit for
            // male.
            if (isCitizenKorean)
            {
                #region codes

                if (isMale)
                {
                    if (year >= 1900 && year <= 1999)
                    {
                        s = "1";
                    }
                    else if (year >= 2000 && year <= 2099)
                    {
                        s = "3";
                    }
                }
                else
                {
                    if (year >= 1900 && year <= 1999)
                    {
                        s = "2";
                    }
                    else if (year >= 2000 && year <= 2099)
                    {
                        s = "4";
                    }
                }

                #endregion
            }
            else
            {
                if (isMale)
                {
                    if (year >= 1900 && year <= 1999)
                    {
                        s = "5";
                    }
                    else if (year >= 2000 && year <= 2099)
                    {
                        s = "7";
                    }
                }
                else
                {
                    if (year >= 1900 && year <= 1999)
                    {
                        s = "6";
                    }
                    else if (year >= 2000 && year <= 2099)
                    {
                        s = "8";
                    }
                }
            }
            return s;
        }

        private bool IsCitizenKoreanORForeign()
        {
            // GetRandomNumber(0, 1) returns 0 or 1 with equal odds, and 1 means a Korean citizen.
            if (GetRandomNumber(0, 1) == 1) return true;
            else return false;
        }

        private bool GenerateRandomMaleFemale()
        {
            if (GetRandomNumber(0, 1) == 1) return true;
            else return false;
        }

        private string GenerateRandomBirthYearInYYYY()
        {
            // Both bounds are inclusive, so the current year itself can be drawn.
            return GetRandomNumber(1900, DateTime.Now.Year).ToString();
        }

        private string GenerateBirthYearInYYMMDD(string yyyy)
        {
            // is leapyear
            bool isLeapYear = IsLeapYear(yyyy);
            //YY
            string yy = yyyy.Substring(2, 2);

            //MM
            string mm = GetRandomNumber(1, 12).ToString("00");

            //DD
            string dd = "";
            if (MONTH_30.Contains(mm))
            {
                dd = GetRandomNumber(1, 30).ToString("00");
            }
            else if (MONTH_31.Contains(mm))
            {
                dd = GetRandomNumber(1, 31).ToString("00");
            }
            else
            {
                // February gets 29 days only in leap years: 2000 is leap because it divides by
                // 400, and 1900 is not because it divides by 100 but not by 400.
                if (isLeapYear)
                {
                    dd = GetRandomNumber(1, 29).ToString("00");
                }
                else
                {
                    dd = GetRandomNumber(1, 28).ToString("00");
                }
            }
            return yy + mm + dd;
        }

        // function to get random number between both bounds;
        private int GetRandomNumber(int lowRange, int highRange)
        {
            int low = lowRange;
            int high = highRange;
            // Inclusive on both ends: for (1, 12), Next(12) yields 0-11, and adding 1 gives 1-12.
            return _rdm.Next(high - low + 1) + low;
        }

        private bool IsLeapYear(string yyyy)
        {
            int year = int.Parse(yyyy);
            if (year%400 == 0 || (year%4 == 0 && year%100 != 0))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        private int GetCheckDigit(string yymmddsbbbbn)
        {
            int one = int.Parse(yymmddsbbbbn.Substring(0, 1));
            int two = int.Parse(yymmddsbbbbn.Substring(1, 1));
            int three = int.Parse(yymmddsbbbbn.Substring(2, 1));
            int four = int.Parse(yymmddsbbbbn.Substring(3, 1));
            int five = int.Parse(yymmddsbbbbn.Substring(4, 1));
            int six = int.Parse(yymmddsbbbbn.Substring(5, 1));
            int seven = int.Parse(yymmddsbbbbn.Substring(6, 1));
            int eight = int.Parse(yymmddsbbbbn.Substring(7, 1));
            int nine = int.Parse(yymmddsbbbbn.Substring(8, 1));
            int ten = int.Parse(yymmddsbbbbn.Substring(9, 1));
            int eleven = int.Parse(yymmddsbbbbn.Substring(10, 1));
            int twelve = int.Parse(yymmddsbbbbn.Substring(11, 1));
            // Weights 2-9 then 2-5 over the twelve digits, then k = (11 - sum % 11) % 10. For
            // 900101, 1, 0001, 1 the sum is 47, 47 % 11 = 3 and 11 - 3 = 8, so the number ends in
            // 8; a remainder of 0 gives 1 and a remainder of 1 gives 0.
            int k =
                (11 -
                 ((one*2) + (two*3) + (three*4) + (four*5) + (five*6) + (six*7) + (seven*8) + (eight*9) + (nine*2) +
                  (ten*3) + (eleven*4) + (twelve*5))%11)%10;
            return k;
        }

        /// <summary>
        /// A static logger declared last but initialized with the type, so it is ready before
        /// KoreanResRegNum uses it.
        /// </summary>
        private static readonly ILog log =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
