/*
 * Sync item carrying an updated labor schedule day, typed LaborScheduleUpdate by its constructor.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class LaborScheduleUpdateSynchronizationItem : SynchronizationItem
	{
		public LaborScheduleData LaborScheduleData { get; set; }

		public LaborScheduleUpdateSynchronizationItem() : base(SynchronizationItemType.LaborScheduleUpdate)
		{
		}
	}
}
