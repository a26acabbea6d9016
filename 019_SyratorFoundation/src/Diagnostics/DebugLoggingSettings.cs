/*
 * Debug switch, stored as an XML attribute, that turns off remote error reporting; it is false by
 * default.
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Diagnostics
{
    public class DebugLoggingSettings
    {
        #region Public Properties

        [XmlAttribute]
        public bool DisableRemoteErrorReporting { get; set; }

        #endregion |Public Properties
    }
}
