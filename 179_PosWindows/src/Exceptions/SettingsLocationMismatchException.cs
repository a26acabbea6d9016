using System;

namespace Pos.Windows.Exceptions
{
    /// <summary>
    /// Exception used to indicate the the settings received from BMS and what are in the XML are incongruent.
    /// As such, the settings may have to be ignored.
    /// </summary>
    public class SettingsLocationMismatchException : Exception
    {
        /// <summary>
        ///  Constructor
        /// </summary>
        public SettingsLocationMismatchException()
        {
        }
    }
}
