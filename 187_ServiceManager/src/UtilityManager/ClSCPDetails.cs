/*
 * Groups the host, the port as text, the user name, password, file path, file name and key used
 * for SCP, all as strings.
 */
namespace ServiceManager.UtilityManager
{
    public class ClSCPDetails
    {
        public string SCPIP { get; set; }

        public string SCPPort { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string FilePath { get; set; }

        public string FileName { get; set; }

        public string Key { get; set; }

    }
}
