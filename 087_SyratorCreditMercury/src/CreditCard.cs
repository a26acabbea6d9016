/*
 * Holds a card's number and expiration, set once at construction and exposed read-only through the
 * card interface.
 */
namespace Syrator.Credit.Mercury
{
    internal class CreditCard : ICreditCard
    {
        private readonly string _expiration;
        private readonly string _number;

        public string Name { get; }
        public string Expiration { get { return _expiration; } }
        public string Number { get { return _number; } }
        public string Track1 { get; }
        public string Track2 { get; }

        /// <summary>
        /// Both strings are stored as given, unchecked, so null or empty values pass straight
        /// through.
        /// </summary>
        internal CreditCard(string number, string expiration)
        {
            _number = number;
            _expiration = expiration;
        }

    }
}
