/*
 * Maps three-letter card type codes back to the names of the constants that define them, kept in
 * three groups: credit, gift and debit. Each group's codes are const strings in a nested static
 * class. Each dictionary property builds its reverse lookup by reflection on first read and caches
 * it in a private field. For example, CreditCardCodeToNames["VIC"] gives "Visa" and
 * DebitCardCodeToNames["VID"] also gives "Visa", so the dictionary used, not the returned name,
 * tells credit from debit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Syrator.TableService.Dto.PayAtTable.BraraVo.Constants
{
    public static class CardTypeCodes
    {
        public static class CreditCards
        {
            public const string AmericanExpress = "AXC";
            public const string CoBranded = "CBC";
            public const string Cup = "CUP";
            public const string DinersClub = "DCC";
            public const string MasterCard = "MCC";
            public const string Discover = "NVC";
            public const string Store = "SCC";
            public const string Visa = "VIC";
        }

        public static class GiftCards
        {
            public const string GiftCard = "GCC";
        }

        public static class DebitCards
        {
            public const string MasterCard = "MCD";
            public const string Visa = "VID";
            public const string Discover = "NVD";
        }

        /// <summary>
        /// Each field stays null until its property is first read. From then on the same dictionary
        /// instance is returned every time, so a change one caller makes to it is seen by every
        /// later caller.
        /// </summary>
        private static Dictionary<string, string> _creditCardCodeToNames;
        private static Dictionary<string, string> _giftCardCodeToNames;
        private static Dictionary<string, string> _debitCardCodeToNames;
        public static Dictionary<string, string> CreditCardCodeToNames
        {
            get
            {
                // The null check makes the reflection run once per group rather than on every
                // read.
                if (_creditCardCodeToNames == null)
                {
                    _creditCardCodeToNames = ProduceValueToNameDictionaryFromStaticClass(typeof(CreditCards));
                }

                return _creditCardCodeToNames;
            }
        }

        public static Dictionary<string, string> GiftCardCodeToNames
        {
            get
            {
                if (_giftCardCodeToNames == null)
                {
                    _giftCardCodeToNames = ProduceValueToNameDictionaryFromStaticClass(typeof(GiftCards));
                }

                return _giftCardCodeToNames;
            }
        }

        public static Dictionary<string, string> DebitCardCodeToNames
        {
            get
            {
                if (_debitCardCodeToNames == null)
                {
                    _debitCardCodeToNames = ProduceValueToNameDictionaryFromStaticClass(typeof(DebitCards));
                }

                return _debitCardCodeToNames;
            }
        }

        private static Dictionary<string, string> ProduceValueToNameDictionaryFromStaticClass(System.Type type)
        {
            // Public static literal fields are the const members, and IsInitOnly excludes static
            // readonly fields. Each constant's value becomes the key and its field name the value.
            // Two constants with equal values in one class would make ToDictionary throw. A
            // non-string constant would give a null key, which ToDictionary also rejects.
            return type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)
                .Where(fi => fi.IsLiteral && !fi.IsInitOnly)
                .Select(fi => new { Value = fi.GetRawConstantValue() as string, fi.Name })
                .ToDictionary(t => t.Value, t => t.Name);
        }
    }
}
