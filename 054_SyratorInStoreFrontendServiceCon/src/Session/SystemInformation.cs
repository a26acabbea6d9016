/*
 * Machine facts reported as strings, with disk and RAM as short values, so each must fit within
 * 32767.
 */
namespace Syrator.InStoreFrontendService.Contracts.Session
{
    public class SystemInformation
    {
        public short Disk { get; set; }

        public string DotNetVersion { get; set; }

        public string IpAddress { get; set; }

        public string MachineName { get; set; }

        public string OperatingSystem { get; set; }

        public string Processor { get; set; }

        public short Ram { get; set; }
    }
}
