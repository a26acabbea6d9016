namespace SELVARA.Console
{
    /// <summary>
    /// One range of incoming ports a listener may be started on, both ends included.
    /// </summary>
    public class SELVARAListenerPortRange
    {
        public SELVARAListenerPortRange(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public int Min { get; }

        public int Max { get; }
    }
}
