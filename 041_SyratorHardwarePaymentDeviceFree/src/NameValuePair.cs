namespace Syrator.Hardware.PaymentDevice.FreedomPay
{
    /// <summary>
    /// A name with its value, of any two types (the tip choices of the on-device tip prompt).
    /// </summary>
    public class NameValuePair<TName, TValue>
    {
        public NameValuePair(TName name, TValue value)
        {
            Name = name;
            Value = value;
        }

        public TName Name { get; }

        public TValue Value { get; }
    }
}
