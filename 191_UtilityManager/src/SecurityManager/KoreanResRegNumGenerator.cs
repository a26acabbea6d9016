/*
 * Produces random 13-digit numbers in resident registration layout: a six-digit birth date, one
 * sex/century digit, four digits, one more digit and a check digit. Each piece comes from
 * GetRandom, which draws from one static Random shared under a lock, with both bounds inclusive.
 * The year chosen first drives three things: leap-year handling for the day, the century part of
 * the sex digit and the two-digit year prefix. GetCheckDigit then weights the first twelve digits
 * and appends the result.
 */
using AESDK.AES;
using System;
using System.Collections.Generic;
using System.Linq;


namespace UtilityManager.SecurityManager
{
    public class KoreanResRegNumGenerator
    {
        /// <summary>
        /// Logs 100 generated numbers, one per line.
        /// </summary>
        public void KoreanResRegNum()
        {
            for (int i = 0; i < 100; i++)
            {
                Log.Info(GenerateKoreanResidentRegNumber());
            }
               
        }

        /// <summary>
        /// For KOREAN RESIDENT REGISTRATION NUMBER ( 13 digits )
        /// </summary>
        /// <returns></returns>
        public string GenerateKoreanResidentRegNumber()
        {
            //Birth Year in YYYY
            string randomBirthYearInYYYY = GenerateRandomBirthYearInYYYY();
            //Birth Year in YYMMDD
            string birthYearInYYMMDD = GenerateBirthYearInYYMMDD(randomBirthYearInYYYY);
            //Sex
            string sex = GenerateRandomSexUsingCitizenAndYear(randomBirthYearInYYYY);
            //random number
            string nums = GetRandom(1, 9999).ToString("0000");
            // Both bounds are inclusive, so the four-digit block is 0001 to 9999 (never 0000) and
            // this digit is 1 to 9.
            string random = GetRandom(1, 9).ToString();

            // That makes twelve digits: 6 date, 1 sex, 4 block and 1 extra. For example, "870315"
            // + "1" + "0042" + "7".
            string yymmddsbbbbn = birthYearInYYMMDD + sex + nums + random;

            string checkDigit = GetCheckDigit(yymmddsbbbbn).ToString();

            string koreanRegNumWithCheckDigit = yymmddsbbbbn + checkDigit;

            return koreanRegNumWithCheckDigit;                     
        }

        

        /// <summary>
        /// A true citizen flag selects 1 to 4 and a false one selects 5 to 8. Within each group,
        /// true gender gives the odd code, and the 1900s give the lower code of each pair. A year
        /// outside 1900 to 2099 would leave "0", but GenerateRandomBirthYearInYYYY never produces
        /// one.
        /// </summary>
        public string GenerateRandomSexUsingCitizenAndYear(string yyyy)
        {
            bool citizenKoreanORForeign = IsCitizenKoreanORForeign();
            bool genderMaleFemale = GenerateRandomMaleFemale();

            int y = int.Parse(yyyy);
            string sex = "0";
            if (citizenKoreanORForeign)
            {
                if (genderMaleFemale)
                {
                    if (y >= 1900 && y <= 1999)
                    {
                        sex = "1";
                    }else if(y >= 2000 && y <= 2099){
                        sex = "3";
                    }
                }
                else
                {
                    if (y >= 1900 && y <= 1999)
                    {
                        sex = "2";
                    }
                    else if (y >= 2000 && y <= 2099)
                    {
                        sex = "4";
                    }
                }
            }
            else
            {
                if (genderMaleFemale)
                {
                    if (y >= 1900 && y <= 1999)
                    {
                        sex = "5";
                    }
                    else if (y >= 2000 && y <= 2099)
                    {
                        sex = "7";
                    }

                }
                else
                {
                    if (y >= 1900 && y <= 1999)
                    {
                        sex = "6";
                    }
                    else if (y >= 2000 && y <= 2099)
                    {
                        sex = "8";
                    }
                }
            }            
            return sex;
        }

        /// <summary>
        /// Entries are two-digit strings to match ToString("00") months. Any month in neither list
        /// is "02".
        /// </summary>
        public List<string> MONTH_30 = new List<string>() { "04", "06", "09", "11" };
        public List<string> MONTH_31 = new List<string>() { "01", "03", "05", "07", "08", "10", "12" };
        

        public bool IsCitizenKoreanORForeign()
        {
            // GetRandom(0, 1) includes 1, so each outcome has an even chance.
            int randomNumber = GetRandom(0, 1);
            if (randomNumber == 1)
                return true;
            else
                return false;
        }

        public bool GenerateRandomMaleFemale()
        {
            int randomNumber = GetRandom(0, 1);
            if (randomNumber == 1)
                return true;
            else
                return false;
        }

              
        public string GenerateRandomBirthYearInYYYY()
        {            
            // The range is 1900 up to and including the current year, because GetRandom adds 1 to
            // the upper bound.
            return GetRandom(1900, DateTime.Now.Year).ToString();
        }

        public string GenerateBirthYearInYYMMDD(string yyyy)
        {
            bool leapYear = IsLeapYear(yyyy);            
            // Characters 2 and 3 of the year, so "1987" gives "87".
            string yy = yyyy.Substring(2, 2);

            string mm = GetRandom(1, 12).ToString("00");
            string dd = string.Empty;
            if (MONTH_30.Contains(mm))
            {
                dd = GetRandom(1, 30).ToString("00");
            }
            else if (MONTH_31.Contains(mm))
            {
                dd = GetRandom(1, 31).ToString("00");
            }
            else
            {//Febuary
                // February allows day 29 only in a leap year, so 2000 allows it and 1900 does not.
                if (leapYear)
                {
                    dd = GetRandom(1, 29).ToString("00");
                }
                else
                {
                    dd = GetRandom(1, 28).ToString("00");
                }
            }
            
            
            return yy + mm + dd;
        }

        private static readonly Random rand = new Random();
        
        /// <summary>
        /// Random.Next excludes its upper bound, hence max + 1. The lock is needed because Random
        /// is not thread-safe. A highRange of int.MaxValue overflows to a negative bound and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int GetRandom(int lowRange,int highRange)
        {
            int min = lowRange; 
            int max = highRange;
            int result;
            lock (rand)
            {
                result = rand.Next(min, max + 1);
            }
            return result;
        }


        public bool IsLeapYear(string yyyy)
        {
            int y = int.Parse(yyyy);
            // Gregorian rule: 2000 is divisible by 400, so it is a leap year. 1900 is divisible by
            // 100 but not by 400, so it is not.
            if ((y % 400 == 0) || ((y % 4 == 0) && (y % 100 != 0)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Weights the twelve digits by 2 to 9 and then 2 to 5, and computes (11 - sum mod 11) mod
        /// 10. For 870315100427 the sum is 156, 156 mod 11 is 2, and 11 - 2 = 9, so the check digit
        /// is 9. A remainder of 0 or 1 gives 1 or 0. Fewer than twelve characters throws
        /// ArgumentOutOfRangeException, and a non-digit throws FormatException.
        /// </summary>
        public int GetCheckDigit(string yymmddsbbbbn)
        {
            int yy1 = int.Parse(yymmddsbbbbn.Substring(0, 1));
            int yy2 = int.Parse(yymmddsbbbbn.Substring(1, 1));
            int mm1 = int.Parse(yymmddsbbbbn.Substring(2, 1));
            int mm2 = int.Parse(yymmddsbbbbn.Substring(3, 1));
            int dd1 = int.Parse(yymmddsbbbbn.Substring(4, 1));
            int dd2 = int.Parse(yymmddsbbbbn.Substring(5, 1));
            int s = int.Parse(yymmddsbbbbn.Substring(6, 1));
            int b1 = int.Parse(yymmddsbbbbn.Substring(7, 1));
            int b2 = int.Parse(yymmddsbbbbn.Substring(8, 1));
            int b3 = int.Parse(yymmddsbbbbn.Substring(9, 1));
            int b4 = int.Parse(yymmddsbbbbn.Substring(10, 1));
            int n = int.Parse(yymmddsbbbbn.Substring(11, 1));
            return (11 - ((2 * yy1) + (3 * yy2) + (4 * mm1) + (5 * mm2) + (6 * dd1) + (7 * dd2) + (8 * s) + (9 * b1) + (2 * b2) + (3 * b3) + (4 * b4) + (5 * n)) % 11) % 10;
        }
        private static readonly log4net.ILog Log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
    
}
