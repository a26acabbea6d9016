using System;

namespace Syrator.Foundation
{
    /// <summary> Exception thrown when unable to load settings. </summary>

    public class SettingsException : Exception
    {
        /// <summary>
        /// Internal, so only this assembly raises load failures of this type.
        /// </summary>
        internal SettingsException(String message)
         : base(message)
        {
        }

        /// <summary>
        /// The message is null, so the details are carried by the inner exception.
        /// </summary>
        internal SettingsException(Exception innerException)
         : base(null, innerException)
        {
        }
    } 

}
