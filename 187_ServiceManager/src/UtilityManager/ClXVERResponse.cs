/*
 * Holds a version reply as one string per item, from APP and OS through UNITID and MODEL to the
 * two RFID entries; each starts null.
 */
namespace ServiceManager.UtilityManager
{
    public class ClXVERResponse
    {
        public string APP { get; set; }
        public string OS { get; set; }
        public string PACKAGES { get; set; }
        public string GUIMGR { get; set; }
        public string UNITID { get; set; }
        public string MODEL { get; set; }
        public string CLOCK { get; set; }
        public string RFIDFW { get; set; }
        public string RFIDLIB { get; set; }
    }
}
