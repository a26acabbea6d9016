/*
 * Adds a shift given as XML; typed ShiftAdd by its constructor.
 */
namespace Syrator.InStoreFrontendService.Contracts.Synchronization
{
	public class ShiftAddSynchronizationItem : SynchronizationItem
	{
		public string ShiftXml { get; set; }

		public ShiftAddSynchronizationItem() : base(SynchronizationItemType.ShiftAdd)
		{
		}
	}
}
