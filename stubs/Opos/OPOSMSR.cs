// Stand-in for the OPOS magnetic-stripe reader control (POS.Devices.OPOSMSR); see OposControl.
namespace POS.Devices
{
    public delegate void ErrorEventHandler(int resultCode, int resultCodeExtended, int errorLocus, ref int errorResponse);

    public class OPOSMSR : OposControl
    {
        public string Track1Data { get; private set; }
        public string Track2Data { get; private set; }
        public string Track3Data { get; private set; }

        /// <summary>
        /// Neither event is ever raised in this stub, unlike real OPOS.
        /// </summary>
        public event DataEventHandler DataEvent;
        public event ErrorEventHandler ErrorEvent;
    }
}
