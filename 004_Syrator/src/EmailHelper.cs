using System;
using System.Net.Mail;

namespace Syrator
{
    public static class EmailHelper
    {
        /// <summary>
        /// Whether the text is one e-mail address (local part, @, domain), with nothing around it.
        /// </summary>
        public static bool ValidateAddress(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return false;
            }

            try
            {
                var mailAddress = new MailAddress(address);
                return mailAddress.Address == address.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
