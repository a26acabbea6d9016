// Part of the stand-in card hosts: the accounts a host knows and the authorizations it has
// granted. A card is approved when its number passes the Luhn check, it has not expired and its
// available amount covers the request (a partial approval when it covers only part).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Stubs.CardHosts
{
    public class CardLedger
    {
        private readonly Dictionary<string, decimal> _available = new Dictionary<string, decimal>();
        private readonly Dictionary<string, Authorization> _authorizations = new Dictionary<string, Authorization>();
        private int _nextReference = 1000;

        public class Authorization
        {
            public string Reference { get; set; }
            public string AuthCode { get; set; }
            public string CardNumber { get; set; }
            public decimal Amount { get; set; }
            public decimal Tip { get; set; }
            public bool Voided { get; set; }
        }

        /// <summary>
        /// Sets what a card may spend (a gift card's balance); cards never set have no limit.
        /// </summary>
        public void SetAvailable(string cardNumber, decimal amount) => _available[cardNumber] = amount;

        public decimal? GetAvailable(string cardNumber) => _available.TryGetValue(cardNumber, out var value) ? value : (decimal?)null;

        public IReadOnlyCollection<Authorization> Authorizations => _authorizations.Values;

        /// <summary>
        /// A card's MMYY expiry as the first day of that month, in this century; null when it is
        /// not in that form.
        /// </summary>
        public static DateTime? ExpiryFromMonthYear(string mmyy)
        {
            mmyy = mmyy?.Replace("/", "");
            if (mmyy == null || mmyy.Length != 4 || !int.TryParse(mmyy.Substring(0, 2), out var month) || !int.TryParse(mmyy.Substring(2), out var year) || month < 1 || month > 12)
                return null;
            return new DateTime(DateTime.Today.Year / 100 * 100 + year, month, 1);
        }

        public static bool PassesLuhn(string number)
        {
            if (string.IsNullOrEmpty(number) || !number.All(char.IsDigit))
                return false;
            var sum = 0;
            for (var i = 0; i < number.Length; i++)
            {
                var digit = number[number.Length - 1 - i] - '0';
                if (i % 2 == 1)
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                sum += digit;
            }
            return sum % 10 == 0;
        }

        /// <summary>
        /// Authorizes up to the amount; returns null with the reason when declined.
        /// </summary>
        public Authorization Authorize(string cardNumber, DateTime? expiry, decimal amount, out string declineReason)
        {
            declineReason = null;
            if (!PassesLuhn(cardNumber))
                declineReason = "INVALID CARD NUMBER";
            else if (expiry.HasValue && expiry.Value.AddMonths(1) <= DateTime.Today)
                declineReason = "CARD EXPIRED";
            else if (amount <= 0)
                declineReason = "INVALID AMOUNT";
            else if (GetAvailable(cardNumber) is decimal available && available <= 0)
                declineReason = "INSUFFICIENT FUNDS";
            if (declineReason != null)
                return null;

            var granted = GetAvailable(cardNumber) is decimal limit ? Math.Min(limit, amount) : amount;
            if (_available.ContainsKey(cardNumber))
                _available[cardNumber] -= granted;
            var reference = (_nextReference++).ToString();
            var authorization = new Authorization { Reference = reference, AuthCode = "A" + reference, CardNumber = cardNumber, Amount = granted };
            _authorizations[reference] = authorization;
            return authorization;
        }

        /// <summary>
        /// Adds value to a card (gift activation, reload, refund); returns the new balance.
        /// </summary>
        public decimal Load(string cardNumber, decimal amount)
        {
            _available[cardNumber] = (GetAvailable(cardNumber) ?? 0) + amount;
            return _available[cardNumber];
        }

        public Authorization Find(string reference) => reference != null && _authorizations.TryGetValue(reference, out var value) ? value : null;

        /// <summary>
        /// Voids an authorization and gives its amount back to the card.
        /// </summary>
        public bool Void(string reference)
        {
            var authorization = Find(reference);
            if (authorization == null || authorization.Voided)
                return false;
            authorization.Voided = true;
            if (_available.ContainsKey(authorization.CardNumber))
                _available[authorization.CardNumber] += authorization.Amount;
            return true;
        }
    }
}
