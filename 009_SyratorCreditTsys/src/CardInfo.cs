/*
 * Models the card section of a card transaction and converts it between objects and the Card_Info
 * element. Enum-valued fields travel as fixed code strings, mapped in both directions by paired
 * static methods; an unmatched code or value throws NotSupportedException, except the card type,
 * which falls back to 0 when read. ToXml validates first, then writes the type, one card source
 * chosen by precedence (Track2, else Track1, else number and expiration), the CVV fields, an
 * optional billing address, the entry mode and the cardholder source. FromXml reads the same shape
 * back, plus an optional balance.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Syrator.Credit.Tsys
{
    internal class CardInfo
    {
        #region Fields and constants
        private const string AddressXmlName = "Billing_Address";
        private const string CvvAvailabilityXmlName = "CVV2_Availability";
        private const string CvvXmlName = "CVV2";
        private const string EntryModeXmlName = "Entry_Mode";
        private const string ExpirationFormat = "yyyyMM";
        private const string ExpirationXmlName = "ExpirationDate";
        private const string NumberXmlName = "Number";
        private const string SourceXmlName = "Cardholder";
        private const string Track1XmlName = "Track1";
        private const string Track2XmlName = "Track2";
        private const string TypeXmlName = "Type";
        internal const string XmlName = "Card_Info";
        /// <summary>
        /// Set only from a Balance_Amount element while reading; null means none was received.
        /// </summary>
        private decimal? _balance;
        #endregion

        #region Properties
        internal Address Address { get; set; }
        internal decimal? Balance
        {
            get { return _balance; }
        }
        internal string Cvv { get; set; }
        internal CvvAvailability CvvAvailability { get; set; }
        internal EntryMode EntryMode { get; set; }
        /// <summary>
        /// DateTime.MinValue, the default, counts as not set in both Validate and ToXml.
        /// </summary>
        internal DateTime Expiration { get; set; }
        internal string Number { get; set; }
        internal CardSource Source { get; set; }
        internal string Track1 { get; set; }
        internal string Track2 { get; set; }
        internal CardType Type { get; set; }
        #endregion

        #region Internal methods
        internal void FromXml(XElement element)
        {
            if (element.Name != XmlName)
            {
                throw new ArgumentException();
            }
            // An unknown or missing type code yields 0 rather than throwing, so a card read from
            // XML can hold no type. ToXml would later reject such a card in Validate.
            Type = GetType((string)element.Element(TypeXmlName));
            XElement child = element.Element(Track1XmlName);
            if (child != null)
            {
                Track1 = (string)child;
            }
            child = element.Element(Track2XmlName);
            if (child != null)
            {
                Track2 = (string)child;
            }
            child = element.Element(NumberXmlName);
            if (child != null)
            {
                Number = (string)child;
            }
            child = element.Element(ExpirationXmlName);
            if (child != null)
            {
                // The value must be six characters in yyyyMM form: a four-digit year, then a
                // two-digit month, parsed with the current culture. A blank or unparsable value
                // leaves Expiration unchanged instead of throwing.
                string expiration = (string)child;
                DateTime tryExpiration;
                if (!string.IsNullOrWhiteSpace(expiration) &&
                    DateTime.TryParseExact(expiration, ExpirationFormat, null, DateTimeStyles.None, out tryExpiration))
                {
                    Expiration = tryExpiration;
                }
            }
            child = element.Element(CvvAvailabilityXmlName);
            // CVV2_Availability, Entry_Mode and Cardholder are expected to be present, since their
            // Value is read without a null check. An empty element leaves the property at its
            // default, while any non-empty code outside the mapped set throws
            // NotSupportedException.
            if (child.Value != string.Empty)
            {
                CvvAvailability = GetCvvAvailability((string)child);
            }
            child = element.Element(CvvXmlName);
            if (child != null)
            {
                Cvv = (string)child;
            }
            child = element.Element(AddressXmlName);
            if (child != null)
            {
                // A fresh Address is created only when the element exists. Its FromXml validates
                // the zip, so a billing address that is present but empty throws.
                Address = new Address();
                Address.FromXml(child);
            }
            child = element.Element(EntryModeXmlName);
            if (child.Value != string.Empty)
            {
                EntryMode = GetEntryMode((string)child);
            }
            child = element.Element(SourceXmlName);
            if (child.Value != string.Empty)
            {
                Source = GetSource((string)child);
            }
            child = element.Element("Balance_Amount");
            if (child != null)
            {
                // The balance arrives as an integer and is converted with TsysHelper.GetAmount; a
                // non-integer value throws from the cast.
                _balance = TsysHelper.GetAmount((int)child);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The string-producing overloads are used by ToXml. Each maps an enum value to its wire
        /// code and throws NotSupportedException for any unlisted value; Validate has already
        /// rejected 0 before they run.
        /// </summary>
        private static string GetCvvAvailability(CvvAvailability cvvAvailability)
        {
            switch (cvvAvailability)
            {
                case CvvAvailability.Illegible:
                    return "ILLEGIBLE";
                case CvvAvailability.NotPresent:
                    return "NOT_PRESENT";
                case CvvAvailability.NotProvided:
                    return "NOT_PROVIDED";
                case CvvAvailability.Present:
                    return "PRESENT";
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// String lookups are exact and case-sensitive, so a lower-case "present" throws just like
        /// an unknown code.
        /// </summary>
        private static CvvAvailability GetCvvAvailability(string cvvAvailability)
        {
            switch (cvvAvailability)
            {
                case "ILLEGIBLE":
                    return CvvAvailability.Illegible;
                case "NOT_PRESENT":
                    return CvvAvailability.NotPresent;
                case "NOT_PROVIDED":
                    return CvvAvailability.NotProvided;
                case "PRESENT":
                    return CvvAvailability.Present;
                default:
                    throw new NotSupportedException();
            }
        }

        private static string GetEntryMode(EntryMode entryMode)
        {
            switch (entryMode)
            {
                case EntryMode.Manual:
                    return "MANUAL";
                case EntryMode.Swipe:
                    return "SWIPE";
                default:
                    throw new NotSupportedException();
            }
        }

        private static EntryMode GetEntryMode(string entryMode)
        {
            switch (entryMode)
            {
                case "MANUAL":
                    return EntryMode.Manual;
                case "SWIPE":
                    return EntryMode.Swipe;
                default:
                    throw new NotSupportedException();
            }
        }

        private static string GetSource(CardSource source)
        {
            switch (source)
            {
                case CardSource.Internet:
                    return "INTERNET";
                case CardSource.Present:
                    return "PRESENT";
                default:
                    throw new NotSupportedException();
            }
        }

        private static CardSource GetSource(string source)
        {
            switch (source)
            {
                case "INTERNET":
                    return CardSource.Internet;
                case "PRESENT":
                    return CardSource.Present;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Example: CardType.Discover is written as "R" and CardType.AmericanExpress as "X";
        /// reading "R" back yields Discover.
        /// </summary>
        private static string GetType(CardType type)
        {
            switch (type)
            {
                case CardType.AmericanExpress:
                    return "X";
                case CardType.DinersClub:
                    return "D";
                case CardType.Discover:
                    return "R";
                case CardType.JCB:
                    return "J";
                case CardType.MasterCard:
                    return "M";
                case CardType.Visa:
                    return "V";
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Unlike the other readers, an unmatched code returns 0 instead of throwing, which leaves
        /// the decision to Validate.
        /// </summary>
        private static CardType GetType(string type)
        {
            switch (type)
            {
                case "X":
                    return CardType.AmericanExpress;
                case "D":
                    return CardType.DinersClub;
                case "R":
                    return CardType.Discover;
                case "J":
                    return CardType.JCB;
                case "M":
                    return CardType.MasterCard;
                case "V":
                    return CardType.Visa;
                default:
                    return 0;
            }
        }

        internal XElement ToXml()
        {
            Validate();
            XElement element = new XElement(XmlName);
            element.Add(new XElement(TypeXmlName, GetType(Type)));
            // Only one card source is written. When Track2 is set, Track1, Number and Expiration
            // are all omitted even if filled; when only Track1 is set, Number and Expiration are
            // omitted too. Example: with both tracks empty, a 16-digit Number and a set
            // expiration, Number and ExpirationDate are sent.
            if (!string.IsNullOrEmpty(Track2))
            {
                element.Add(new XElement(Track2XmlName, Track2));
            }
            else if (!string.IsNullOrEmpty(Track1))
            {
                element.Add(new XElement(Track1XmlName, Track1));
            }
            else
            {
                //neither track1 or track2 is set, send card number
                if (!string.IsNullOrEmpty(Number))
                {
                    element.Add(new XElement(NumberXmlName, Number));
                }

                // Number and expiration are written independently here, but Validate has already
                // required both whenever neither track is present.
                if (Expiration != DateTime.MinValue)
                {
                    element.Add(new XElement(ExpirationXmlName, Expiration.ToString(ExpirationFormat)));
                }
            }

            // CVV2_Availability is always sent, while CVV2 itself is added only when a value
            // exists.
            element.Add(new XElement(CvvAvailabilityXmlName, GetCvvAvailability(CvvAvailability)));
            if (!string.IsNullOrEmpty(Cvv))
            {
                element.Add(new XElement(CvvXmlName, Cvv));
            }

            if (Address != null)
            {
                element.Add(Address.ToXml());
            }

            element.Add(new XElement(EntryModeXmlName, GetEntryMode(EntryMode)));
            element.Add(new XElement(SourceXmlName, GetSource(Source)));
            return element;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Runs before any XML is built, so an invalid card never produces a partial element, and
        /// every failure throws ArgumentException. Type, CvvAvailability, EntryMode and Source
        /// treat 0 as unset and are mandatory.
        /// </summary>
        private void Validate()
        {
            if (Type == 0)
            {
                throw new ArgumentException("Type is required");
            }
            // If no Track1 or Track2 need to validate the card number and expiration date
            if (string.IsNullOrEmpty(Track1) && string.IsNullOrEmpty(Track2))
            {
                if (string.IsNullOrEmpty(Number))
                {
                    throw new ArgumentException("Number, Track1, or Track2 must be provided");
                }
                if (Expiration == DateTime.MinValue)
                {
                    throw new ArgumentException("Expiration must be provided when not providing track data");
                }
            }
            // Number length is checked whenever Number is set, even when track data is present and
            // the number would not be sent. A 12-character number fails, and a 13- to 20-character
            // one passes.
            if (!string.IsNullOrEmpty(Number))
            {
                if (Number.Length < 13 || Number.Length > 20)
                {
                    throw new ArgumentException("Number must be between 13 and 20 characters");
                }
            }
            if (CvvAvailability == 0)
            {
                throw new ArgumentException("CvvAvailability is required");
            }
            // An empty Cvv is allowed; a non-empty one must be 3 or 4 characters, so "12" and
            // "12345" both throw.
            if (!string.IsNullOrEmpty(Cvv))
            {
                if (Cvv.Length < 3 || Cvv.Length > 4)
                {
                    throw new ArgumentException("Cvv must be between 3 and 4 characters");
                }
            }
            if (EntryMode == 0)
            {
                throw new ArgumentException("EntryMode is required");
            }
            if (Source == 0)
            {
                throw new ArgumentException("Source is required");
            }
        }
        #endregion
    }
}
