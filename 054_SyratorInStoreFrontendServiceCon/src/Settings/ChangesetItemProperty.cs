/*
 * One name/value pair attached to a changeset item, both held as strings.
 */
namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class ChangesetItemProperty
	{
		public string Name { get; set; }
		public string Value { get; set; }
	}
}
