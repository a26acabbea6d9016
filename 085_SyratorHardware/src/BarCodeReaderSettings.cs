/*
 * Carries activation parameters; the serial reader turns Port into its port name, so 3 gives COM3.
 */
namespace Syrator.Hardware
{
    public class BarCodeReaderSettings
    {
        internal uint _Port;

        internal string _OposName;

        public uint Port
        {
            get { return _Port; }
            set { _Port = value; }
        }

        public string OposName
        {
            get { return _OposName; }
            set { _OposName = value; }
        }
    }
}
