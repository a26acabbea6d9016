/*
 * Groups the connection and logging debug settings with an Ignore flag for XML serialization. The
 * two child objects are created on first read, so reads never return null.
 */
using System.Xml.Serialization;

namespace Syrator.Foundation.Diagnostics
{
    public class DebugSettings
    {
        #region Private Fields

        private DebugConnectionSettings _connection;
        private DebugLoggingSettings _logging;

        #endregion |Private Fields

        #region Public Properties

        public DebugConnectionSettings Connection
        {
            get
            {
                // Setting null only makes the next read create a fresh default object.
                if (_connection == null)
                {
                    _connection = new DebugConnectionSettings();
                }

                return _connection;
            }
            set { _connection = value; }
        }

        public DebugLoggingSettings Logging
        {
            get
            {
                if (_logging == null)
                {
                    _logging = new DebugLoggingSettings();
                }

                return _logging;
            }
            set { _logging = value; }
        }

        [XmlAttribute]
        public bool Ignore { get; set; }
        #endregion |Public Properties
    }
}
