/*
 * Fixed character counts for card data, street address, track data, ZIP code and reversal account
 * request fields.
 */
namespace Syrator.Credit.Vantiv.Constants
{
    public class RequestConstants
    {
        public const int CardDataCharacterCount = 76;
        public const int StreetAddressCharacterCount = 20;
        public const int TrackDataCharacterCount = 76;
        public const int ZipCodeCharacterCount = 9;
        public const int ReversalAccountCharacterCount = 19;
    }
}
