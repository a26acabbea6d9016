/*
 * Holds the user and password parsed from JSON, and IsValid requires both to be non-empty.
 */
using System;

namespace Syrator.Sms.EzTexting
{
    public class EzTextingSettings
    {
        public String Password { get; set; }

        public String User { get; set; }

        public Boolean IsValid()
        {
            return !String.IsNullOrEmpty(Password)
                    && !String.IsNullOrEmpty(User);
        }
    }
}
