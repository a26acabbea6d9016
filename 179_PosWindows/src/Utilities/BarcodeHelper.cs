/*
 * Computes and verifies GTIN check digits, and builds 12-digit UPC codes that start with 2 and
 * carry a five-digit field and a four-digit field, each followed by its own check digit. GTIN
 * codes are left-padded to 13 digits and weighted 3 and 1 alternately, while the UPC field checks
 * combine per-digit weighting tables.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pos.Windows.Utilities
{
   /// <summary>
   /// Calculates barcode check digits based on the GTIN standard
   /// </summary>
   public static class BarcodeHelper
   {
      /// <summary>
      /// The first pattern accepts full codes of 8, 12, 13 or 14 digits; the second accepts the
      /// same lengths without the check digit.
      /// </summary>
      private static readonly Regex _gtinRegex1 = new Regex("^(\\d{8}|\\d{12,14})$");
      private static readonly Regex _gtinRegex2 = new Regex("^(\\d{7}|\\d{11,13})$");

      /// <summary>
      /// Calculates the check digit given a GTIN code excluding the final digit
      /// </summary>
      /// <param name="code">The GTIN code</param>
      public static int GetGtinCheckDigit(string code)
      {
         if (!_gtinRegex2.IsMatch(code))
         {
            throw new ArgumentException("Invalid code");
         }

         return GetGtinCheckDigitInternal(code);
      }

      private static int GetGtinCheckDigitInternal(string code)
      {
         // Padding makes the weight 3 fall on the digit next to the check digit for every length.
         // For example, 1234567 becomes 0000001234567, its weighted sum is 60 and the check digit
         // is 0; the outer % 10 turns a 10 into 0.
         code = code.PadLeft(13, '0');

         var sum = Enumerable.Range(0, 13).Select(i => (code[i] - '0') * (i % 2 == 0 ? 3 : 1)).ToArray().Sum();

         // Generate the check digit
         return (10 - ((sum % 10))) % 10;
      }

      public static string GetUPCEmbeddedBarcode(string fourDigitField, string fiveDigitField)
      {
         /* Given four digit field as 1234 and five digit field of 56789 result would be 256789212349 */
         return ("2" + fiveDigitField + GetCheckDigitForFiveDigitField(fiveDigitField) + fourDigitField + GetCheckDigitForFourDigitField(fourDigitField));
      }

      public static bool IsValidGtin(string code)
      {
         if (!_gtinRegex1.IsMatch(code))
         {
            return false;
         }

         // Recomputes the check digit from all but the last digit and compares it with the last
         // digit.
         var checkDigitInternal = GetGtinCheckDigitInternal(code.Substring(0, code.Length - 1));
         var reportedCheckDigit = int.Parse(code[code.Length - 1].ToString());

         return checkDigitInternal == reportedCheckDigit;
      }

      private static int GetCheckDigitForFourDigitField(string field)
      {
         // For 1234 the weights give 2, 4, 9 and 8; their sum 23 times 3 is 69, so the check digit
         // is 9.
         if (field.Length != 4 || field.Any(x => !char.IsDigit(x)))
         {
            throw new ArgumentException("Field must be exactly four digits");
         }

         // Thanks to:
         // http://barcode-coder.com/en/upc-e-specification-103.html

         return (new[] {
            WeightingFactor_TwoMinus(field[0]),
            WeightingFactor_TwoMinus(field[1]),
            WeightingFactor_Three(field[2]),
            WeightingFactor_FiveMinus(field[3])
         }).Sum() * 3 % 10;
      }

      private static int GetCheckDigitForFiveDigitField(string field)
      {
         if (field.Length != 5 || field.Any(x => !char.IsDigit(x)))
         {
            throw new ArgumentException("Field must be exactly five digits");
         }

         var sum = (new[] {
            WeightingFactor_FivePlus(field[0]),
            WeightingFactor_TwoMinus(field[1]),
            WeightingFactor_FiveMinus(field[2]),
            WeightingFactor_FivePlus(field[3]),
            WeightingFactor_TwoMinus(field[4])
         }).Sum();

         // For 56789 the weights give 7, 1, 2, 4 and 7; the sum 21 makes test 9, and the loop
         // returns 2 because FiveMinus of 2 is 9.
         var test = (50 - sum) % 10;

         var i = 0;

         // FiveMinus maps the digits 0 to 9 onto 0,5,9,4,8,3,7,2,6,1, which is a permutation, so
         // some i always matches and 10 is never returned.
         for (i = 0; i < 10; i++)
         {
            if (WeightingFactor_FiveMinus(char.Parse(i.ToString())) == test)
            {
               break;
            }
         }

         return i;
      }

      private static int WeightingFactor_TwoMinus(char digit)
      {
         var i = digit - '0';

         if (i > 4)
            return ((2 * i) - 1) % 10;
         else
            return 2 * i;
      }

      private static int WeightingFactor_Three(char digit)
      {
         var i = digit - '0';

         return (i * 3) % 10;
      }

      private static int WeightingFactor_FivePlus(char digit)
      {
         var i = (digit - '0') * 5;

         return (i / 10) + (i % 10);
      }

      private static int WeightingFactor_FiveMinus(char digit)
      {
         var i = (digit - '0') * 5;

         return (i - (i / 10)) % 10;
      }

   }
}
