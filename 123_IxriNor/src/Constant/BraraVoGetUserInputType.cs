/*
 * Turns raw underscore-separated card entries into card objects and picks one at random, alongside
 * small value holders and codes. Each card class's parameterless constructor gets its raw strings
 * from PaymentDeviceApp.CardCredentialsDetails.GetCardDetailsByType for a CardMode. Its Get method
 * splits each string on '_' and reads the fields by the positions of a private enum. Its random
 * picker parses on first use and then indexes the cached list. The credit and gift classes append
 * parsed entries to a field, while the debit class builds a new list on each parse and caches it
 * on the first pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxriNor.Constant
{
    /// <summary>
    /// Holds a gift-card sufficiency flag with an order amount; the constructor sets both and the
    /// properties allow later changes.
    /// </summary>
    public class GiftCardAmountDetails
    {
        public GiftCardAmountDetails(bool isGiftCardSufficientFund, decimal orderAmount)
        {
            this.isGiftCardSufficientFund = isGiftCardSufficientFund;
            this.orderAmount = orderAmount;
        }
        private bool isGiftCardSufficientFund;

        public bool IsGiftCardSufficientFund
        {
            get { return isGiftCardSufficientFund; }
            set { isGiftCardSufficientFund = value; }
        }

        private decimal orderAmount;

        public decimal OrderAmount
        {
            get { return orderAmount; }
            set { orderAmount = value; }
        }
    }

    /// <summary>
    /// Input kinds as plain int constants 1 to 4 rather than an enum, so the compiler does not
    /// limit a receiver to these values.
    /// </summary>
    public class BraraVoGetUserInputType
    {
        public const int AlphaNumeric = 1;
        public const int Numeric = 2;
        public const int PhoneNumber = 3;
        public const int SSN = 4;
    }

    public class TransactionTypeEnum
    {
        /// <summary>
        /// Passed to GetCardDetailsByType to choose which set of raw card entries is returned.
        /// </summary>
        public enum CardMode
        {
            CreditDebitCard,
            GiftCard
        }
    }

    public class CreditDebitCardDetail
    {
        private string cardNumber;

        public string CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }

        private string expiry;

        public string Expiry
        {
            get { return expiry; }
            set { expiry = value; }
        }

        private string cvv;

        public string CVV
        {
            get { return cvv; }
            set { cvv = value; }
        }

        private string type;

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Each member's ordinal is the position of that field in an entry split on '_': 0 number,
        /// 1 expiry, 2 CVV, 3 type.
        /// </summary>
        private enum CreditCard
        {
            CardNumber,
            Expiry,
            CVV,
            Type
        }

        private readonly List<string> creditCardDetails;

        private List<CreditDebitCardDetail> creditDebitCards;

        /// <summary>
        /// Reads the raw entries once and starts an empty parsed cache, which the picker fills on
        /// first use.
        /// </summary>
        public CreditDebitCardDetail()
        {
            creditCardDetails = PaymentDeviceApp.CardCredentialsDetails.GetCardDetailsByType(TransactionTypeEnum.CardMode.CreditDebitCard);
            creditDebitCards = new List<CreditDebitCardDetail>();
        }

        /// <summary>
        /// Builds one parsed entry without reading the source; the raw list and cache stay null, so
        /// loading and picking need an instance from the parameterless constructor.
        /// </summary>
        public CreditDebitCardDetail(string cardNumber, string expiry, string cvv, string type)
        {
            this.cardNumber = cardNumber;
            this.expiry = expiry;
            this.cvv = cvv;
            this.type = type;
        }

        public List<CreditDebitCardDetail> GetCreditDebitCardDetail()
        {
            return ConvertToCreditCardList();
        }

        public CreditDebitCardDetail GetRandomCreditCardDetails()
        {
            // Parses lazily; an empty cache counts as unloaded, so an empty source is parsed again
            // on every call.
            if (creditDebitCards == null || creditDebitCards.Count == 0)
            {
                creditDebitCards = GetCreditDebitCardDetail();
            }
            Random random = new Random();
            // Next(n) returns 0 to n-1; with no entries it returns 0 and the index throws
            // ArgumentOutOfRangeException.
            int randomNumber = random.Next(creditDebitCards.Count);

            return creditDebitCards[randomNumber];
        }

        private List<CreditDebitCardDetail> ConvertToCreditCardList()
        {
            foreach (string iter in creditCardDetails)
            {
                // For 'a_b_c_d' the fields are a, b, c, d in enum order; fewer than four parts
                // makes an index throw ArgumentOutOfRangeException, and extra parts are ignored.
                List<string> cardValues = iter.Split('_').ToList();
                creditDebitCards.Add(new CreditDebitCardDetail(cardValues[(int)CreditCard.CardNumber], cardValues[(int)CreditCard.Expiry], cardValues[(int)CreditCard.CVV], cardValues[(int)CreditCard.Type]));
            }

            // Returns the cache field itself after appending to it, so the caller shares the list
            // and a second call appends the source entries again.
            return creditDebitCards;
        }
    }

    public class DebitCardDetail
    {
        private string cardNumber;

        public string CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }

        private string expiry;

        public string Expiry
        {
            get { return expiry; }
            set { expiry = value; }
        }

        private string cvv;

        public string CVV
        {
            get { return cvv; }
            set { cvv = value; }
        }

        private string type;

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        private enum DebitCard
        {
            CardNumber,
            Expiry,
            CVV,
            Type
        }

        private readonly List<string> debitCardDetails;

        /// <summary>
        /// Stays null until the first random pick parses and caches the entries.
        /// </summary>
        private List<DebitCardDetail> debitCards;

        public DebitCardDetail()
        {
            // Reads the CreditDebitCard entries, the same mode CreditDebitCardDetail uses, and
            // leaves the cache null.
            debitCardDetails = PaymentDeviceApp.CardCredentialsDetails.GetCardDetailsByType(TransactionTypeEnum.CardMode.CreditDebitCard);
        }

        public DebitCardDetail(string cardNumber, string expiry, string cvv, string type)
        {
            this.cardNumber = cardNumber;
            this.expiry = expiry;
            this.cvv = cvv;
            this.type = type;
        }

        public List<DebitCardDetail> GetDetail()
        {
            return ConvertToDebitCardList();
        }

        public DebitCardDetail GetRandomCreditCardDetails()
        {
            // Only null triggers parsing, so a parsed empty list is kept and the pick then throws
            // ArgumentOutOfRangeException.
            if (debitCards == null)
            {
                debitCards = GetDetail();
            }
            Random random = new Random();
            int randomNumber = random.Next(debitCards.Count);

            return debitCards[randomNumber];
        }

        private List<DebitCardDetail> ConvertToDebitCardList()
        {
            // Each call builds a new list and leaves the debitCards field unchanged.
            List<DebitCardDetail> obj = new List<DebitCardDetail>();

            foreach (string iter in debitCardDetails)
            {
                List<string> cardValues = iter.Split('_').ToList();
                obj.Add(new DebitCardDetail(cardValues[(int)DebitCard.CardNumber], cardValues[(int)DebitCard.Expiry], cardValues[(int)DebitCard.CVV], cardValues[(int)DebitCard.Type]));
            }

            return obj;
        }
    }

    public class GiftCardDetail
    {
        private string cardNumber;

        public string CardNumber
        {
            get { return cardNumber; }
            set { cardNumber = value; }
        }
        private string balance;

        public string Balance
        {
            get { return balance; }
            set { balance = value; }
        }
        private string giftCardType;

        public string GiftCardType
        {
            get { return giftCardType; }
            set { giftCardType = value; }
        }

        /// <summary>
        /// Positions in a gift entry split on '_': 0 number, 1 balance, 2 card type.
        /// </summary>
        private enum GiftCard
        {
            CardNumber,
            Balance,
            CardType
        }

        private readonly List<string> giftCardDetails;

        private List<GiftCardDetail> giftCards;

        public GiftCardDetail()
        {
            giftCardDetails = PaymentDeviceApp.CardCredentialsDetails.GetCardDetailsByType(TransactionTypeEnum.CardMode.GiftCard);
            giftCards = new List<GiftCardDetail>();
        }

        public GiftCardDetail(string cardNumber, string balance, string giftCardType)
        {
            this.cardNumber = cardNumber;
            this.balance = balance;
            this.giftCardType = giftCardType;
        }

        public List<GiftCardDetail> GetGiftCardDetail()
        {
            return ConvertToGiftCardList();
        }

        public GiftCardDetail GetRandomGiftCardDetails()
        {
            if (giftCards == null || giftCards.Count == 0)
            {
                giftCards = GetGiftCardDetail();
            }
            Random random = new Random();
            int randomNumber = random.Next(giftCards.Count);

            return giftCards[randomNumber];
        }

        private List<GiftCardDetail> ConvertToGiftCardList()
        {
            foreach (string iter in giftCardDetails)
            {
                List<string> cardValues = iter.Split('_').ToList();
                // Needs at least three '_' parts; the balance is kept as text, not parsed to a
                // number.
                giftCards.Add(new GiftCardDetail(cardValues[(int)GiftCard.CardNumber], cardValues[(int)GiftCard.Balance], cardValues[(int)GiftCard.CardType]));
            }

            // As in the credit class, the shared cache is appended to and then returned.
            return giftCards;
        }
    }
}
