/*
 * Builds the G028 token group as fixed-width text. The constructor stores five strings, with null
 * turned into empty. ToString runs one formatter per field in a fixed order and then appends the
 * group separator. Each formatter throws when its field is longer than its width from
 * TokenGroupConstants. The token is the only required field, and HasValue applies the same blank
 * test that GetFormattedToken enforces.
 */
using System;
using System.Text;

using static Syrator.Payment.Vantiv.Define;
using static Syrator.Credit.Vantiv.Constants.TokenGroupConstants;

namespace Syrator.Credit.Vantiv.Request.GroupData
{
    public class TokenGroup
    {
        private readonly string _cardExpirationDate;
        private readonly string _cvv2;
        private readonly string _lowValueCvv2Token;
        private readonly string _token;
        private readonly string _tokenId;

        /// <summary>
        /// Only the token is required; the optional fields default to empty, which the formatters
        /// render as blanks.
        /// </summary>
        public TokenGroup(string token, string tokenId = "", string cardExpirationDate = "", string cvv2 = "", string lowValueCvv2Token = "")
        {
            _token = token ?? string.Empty;
            _tokenId = tokenId ?? string.Empty;
            _cardExpirationDate = cardExpirationDate ?? string.Empty;
            _cvv2 = cvv2 ?? string.Empty;
            _lowValueCvv2Token = lowValueCvv2Token ?? string.Empty;
        }

        /// <summary>
        /// Returns the date unchanged when it has exactly four characters; any shorter value
        /// becomes four spaces rather than being padded.
        /// </summary>
        private string GetFormattedCardExpirationDate()
        {
            if (_cardExpirationDate.Length > CardExpirationDateCharacterCount)
            {
                throw new InvalidOperationException(
                    $"{nameof(_cardExpirationDate)} cannot be more than { CardExpirationDateCharacterCount } characters.");
            }

            var formatted = new StringBuilder(_cardExpirationDate);
            // A partial date such as "126" is dropped entirely, so the output is "    " and not
            // "126 ".
            if (formatted.Length < CardExpirationDateCharacterCount)
            {
                formatted.Clear();
                formatted.Append(' ', CardExpirationDateCharacterCount);
            }

            return formatted.ToString();
        }

        /// <summary>
        /// Right-justifies the CVV2 with leading spaces, so "123" becomes " 123" and an empty value
        /// becomes four spaces.
        /// </summary>
        private string GetFormattedCvv2()
        {
            if (_cvv2.Length > Cvv2CharacterCount)
            {
                throw new InvalidOperationException(
                    $"{nameof(_cvv2)} cannot be more than { Cvv2CharacterCount } characters.");
            }

            var formatted = new StringBuilder();
            if (_cvv2.Length < Cvv2CharacterCount)
            {
                formatted.Append(' ', Cvv2CharacterCount - _cvv2.Length);
            }
            formatted.Append(_cvv2);
            return formatted.ToString();
        }

        /// <summary>
        /// Left-justifies the low-value CVV2 token with trailing spaces up to 18 characters; empty
        /// input yields 18 spaces.
        /// </summary>
        private string GetFormattedLowValueCvv2Token()
        {
            if (_lowValueCvv2Token.Length > LowValueCvv2TokenCharacterCount)
            {
                throw new InvalidOperationException(
                    $"{nameof(_lowValueCvv2Token)} cannot be more than { LowValueCvv2TokenCharacterCount } characters.");
            }

            var formatted = new StringBuilder(_lowValueCvv2Token);
            if (formatted.Length < LowValueCvv2TokenCharacterCount)
            {
                formatted.Append(' ', LowValueCvv2TokenCharacterCount - formatted.Length);
            }
            return formatted.ToString();
        }

        /// <summary>
        /// Unlike the other fields, a blank token is an error, so ToString cannot produce a group
        /// without one.
        /// </summary>
        private string GetFormattedToken()
        {
            if (string.IsNullOrWhiteSpace(_token))
            {
                throw new ArgumentNullException("_token cannot be null when creating a request with G028 data.");
            }
            if (_token.Length > TokenCharacterCount)
            {
                throw new InvalidOperationException(
                    $"{nameof(_token)} cannot be more than { TokenCharacterCount } characters.");
            }

            // Right-justifies the token, so a 16-character token gets three leading spaces to
            // reach 19.
            var formatted = new StringBuilder();
            if (_token.Length < TokenCharacterCount)
            {
                formatted.Append(' ', TokenCharacterCount - _token.Length);
            }
            formatted.Append(_token);
            return formatted.ToString();
        }

        /// <summary>
        /// Left-justifies the token ID with trailing spaces, so "AB" becomes "AB" followed by four
        /// spaces.
        /// </summary>
        private string GetFormattedTokenId()
        {
            if (_tokenId.Length > TokenIdCharacterCount)
            {
                throw new InvalidOperationException(
                    $"Token ID cannot have more than { TokenIdCharacterCount } characters.");
            }

            var formatted = new StringBuilder(_tokenId);
            if (formatted.Length < TokenIdCharacterCount)
            {
                formatted.Append(' ', TokenIdCharacterCount - formatted.Length);
            }
            return formatted.ToString();
        }

        /// <summary>
        /// Uses the same whitespace test as GetFormattedToken, so a true result means ToString will
        /// not fail on the token, though other fields can still exceed their widths.
        /// </summary>
        public bool HasValue()
        {
            return !string.IsNullOrWhiteSpace(_token);
        }

        /// <summary>
        /// The field order and widths are fixed: 4-character tag, 19 token, 6 token ID, 4
        /// expiration, 4 CVV2 and 18 low-value token, which makes 55 characters before the
        /// separator.
        /// </summary>
        public override string ToString()
        {
            var formatted = new StringBuilder();
            formatted.Append("G028");
            formatted.Append(GetFormattedToken());
            formatted.Append(GetFormattedTokenId());
            formatted.Append(GetFormattedCardExpirationDate());
            formatted.Append(GetFormattedCvv2());
            formatted.Append(GetFormattedLowValueCvv2Token());
            formatted.Append(GroupDataGroupSeparator);
            return formatted.ToString();
        }
    }
}
