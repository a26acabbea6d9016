/*
 * Root of the diagnostic settings; Debug stays null until it is set or deserialized.
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Diagnostics
{
    public class DiagnosticSettings
    {
        #region Public Properties
        public DebugSettings Debug { get; set; }

        #endregion |Public Properties
    }
}
