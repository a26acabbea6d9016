/*
 * Describes a terminal machine: name, IP address, operating system, processor and .NET version,
 * with disk and RAM sizes held as short integers.
 */
namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
	public class SystemInformation 
	{
		public short Disk { get; set; }
		public string DotNetVersion { get; set; }
		public string IPAddress { get; set; }
		public string MachineName { get; set; }
		public string OperatingSystem { get; set; }
		public string Processor { get; set; }
		public short Ram { get; set; }
	}
}
