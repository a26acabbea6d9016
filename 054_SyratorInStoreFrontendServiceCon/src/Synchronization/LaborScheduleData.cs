/*
 * One day's labor schedule with its business date and last modified time.
 */
using System;
using Syrator.InStoreFrontendService.Contracts.Labor;

namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class LaborScheduleData
	{
		public DateTime BusinessDate { get; set; }
		public DateTimeOffset ModifiedTime { get; set; }
		public LaborScheduleDay Schedule { get; set; }
	}
}
