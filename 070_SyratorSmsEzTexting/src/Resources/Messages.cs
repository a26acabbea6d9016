/*
 * Holds fixed English texts for the outcomes of sending an SMS as expression-bodied properties, so
 * each read returns the same literal string and nothing is loaded at run time.
 */
namespace Syrator.Sms.EzTexting.Resources
{
    /// <summary>
    /// The texts EzTexting reports for the service's result codes (the resource the provider reads).
    /// </summary>
    internal static class Messages
    {
        internal static string CreditLimitReached => "The SMS account has reached its credit limit.";

        /// <summary>
        /// Differs from LocalOptOut in scope: this text covers every sender, while LocalOptOut
        /// covers only this account.
        /// </summary>
        internal static string GlobalOptOut => "The phone number has opted out of all text messages.";

        internal static string InvalidCredentials => "The SMS account user name or password is not valid.";

        internal static string InvalidMessage => "The text message is not valid.";

        internal static string InvalidPhoneNumber => "The phone number is not valid.";

        internal static string LocalOptOut => "The phone number has opted out of messages from this account.";

        internal static string MessageSent => "The message was sent.";

        internal static string UnknownError => "The SMS service reported an unknown error.";
    }
}
