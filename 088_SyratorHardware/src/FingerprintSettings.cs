/*
 * Carries the reader's OPOS name to ActivateReader; it defaults to empty, and the DigitalPersona
 * reader ignores it.
 */
using System.Runtime.Remoting.Messaging;

namespace Syrator.Hardware
{
    public class FingerprintSettings
    {
        internal string _oposName = string.Empty;

        public string OposName
        {
            get { return _oposName; }
            set { _oposName = value; }
        }
    }
}
