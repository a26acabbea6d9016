/*
 * Sync item adding a labor schedule day, typed LaborScheduleAdd by its constructor.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class LaborScheduleAddSynchronizationItem : SynchronizationItem
	{
		public LaborScheduleData LaborScheduleData { get; set; }

		public LaborScheduleAddSynchronizationItem() : base(SynchronizationItemType.LaborScheduleAdd)
		{
		}
	}
}
