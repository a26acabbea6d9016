using Syrator;
using System;

namespace Syrator.Hardware
{
    /// <summary>
    /// Structure that defines how to open up the CallerId service.  
    /// </summary>
    public class CallerIdSettings
    {
        internal UInt32 _Port;
        /// <summary>
        /// Number appended to "COM" to build the serial port name, e.g. 3 gives "COM3".
        /// </summary>
        public UInt32 Port
        {
            get
            {
                return _Port;
            }
            set
            {
                _Port = value;
            } 
        }
    }
}
