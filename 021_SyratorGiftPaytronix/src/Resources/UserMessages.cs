namespace Syrator.Gift.Paytronix.Resources
{
    /// <summary>
    /// Messages shown to the user.
    /// </summary>
    public static class UserMessages
    {
        public static string UnexpectedApiResponse => "The gift card service gave an answer that could not be read.";
    }
}
