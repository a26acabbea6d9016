/*
 * Carries a changed shift as XML; typed ShiftUpdate by its constructor.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class ShiftUpdateSynchronizationItem : SynchronizationItem
	{
		public string ShiftXml { get; set; }

		public ShiftUpdateSynchronizationItem() : base(SynchronizationItemType.ShiftUpdate)
		{
		}
	}
}
