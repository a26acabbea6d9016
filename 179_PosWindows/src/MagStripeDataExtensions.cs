namespace Pos.Windows
{
    /// <summary>
    /// Reads the account number of a swiped card (the tracks as the reader parsed them, without sentinels): track 2
    /// up to its '=' separator, else track 1 after its format code and up to its '^' separator, else the empty string.
    /// </summary>
    public static class MagStripeDataExtensions
    {
        public static string GetAccountNumber(this IMagStripeData magStripeData)
        {
            if (!string.IsNullOrEmpty(magStripeData.Track2))
            {
                return magStripeData.Track2.Split('=')[0];
            }

            var track1 = magStripeData.Track1;
            if (!string.IsNullOrEmpty(track1))
            {
                if (char.IsLetter(track1[0]))
                {
                    track1 = track1.Substring(1);
                }

                return track1.Split('^')[0];
            }

            return string.Empty;
        }
    }
}
