using System;
using System.Collections.Generic;

namespace Pos.Global
{
    /// <summary>
    /// Utilities for parsing email addresses.
    /// </summary>
    public static class EmailAddressHelper
    {
        /// <summary>
        /// Sanitizes a string containing one or more email
        /// addresses and returns the results in a list.
        /// </summary>
        /// <param name="emailAddresses">The raw email address string.</param>
        /// <returns>A list of email addresses.</returns>
        public static List<string> GetEmailAddressCollection(string emailAddresses)
        {
            // Null or empty input returns null, not an empty list, so callers must check for null.
            if(string.IsNullOrEmpty(emailAddresses))
            {
                return null;
            }

            List<string> emails = new List<string>();
            string[] emailArray = emailAddresses.Replace(" ", "")           //remove space in between email addresses
                                                .Replace("\n", ",")         //To handle situation where email addresses are copied and pasted into email field
                                                .Replace(",,", ",")         //remove any double commas
                                                .Replace("\r", "")
                                                .Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);         //allow for semi-colon delimited lists
            // No check is made on the format of each part, so any non-empty text between
            // delimiters is returned as an address.
            foreach (string email in emailArray)
            {
                emails.Add(email);
            }

            return emails;
        }
    }
}
