namespace Syrator.Hardware.PaymentDevice.VeriFonePoint
{
    /// <summary>
    /// The counter, MAC and MAC label that one request to the device carries.
    /// </summary>
    public class MessageAuthenticationTuple
    {
        public uint Counter { get; }
        public string Mac { get; }
        public string MacLabel { get; }

        public MessageAuthenticationTuple(uint counter, string mac, string macLabel)
        {
            Counter = counter;
            Mac = mac;
            MacLabel = macLabel;
        }
    }
}
