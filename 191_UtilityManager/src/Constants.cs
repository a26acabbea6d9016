namespace UtilityManager
{
    /// <summary>
    /// Values the host exchanges share: the field separator of a host reply ("status FS reply"),
    /// the status of a reply that reached the host, and the pause between polls.
    /// </summary>
    public static class Constants
    {
        public const char Char28 = (char)28;
        public const string HOST_COMM_STATUS_00 = "00";
        public const int INTERVAL_200 = 200;

        /// <summary>
        /// AESDK_CONFIG.MASTERORSLAVE of a dual back office: 1 the master, 2 the slave.
        /// </summary>
        public enum AURUSMASTERORSLAVE
        {
            MASTER = 1,
            SLAVE = 2
        }
    }
}
