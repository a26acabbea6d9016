/*
 * Declares a changeset validator that returns its messages as a string array.
 */
namespace ChangesetService.Contracts.Validation
{
	public interface IChangesetValidator
	{
		string[] Validate(Changeset changeset);
	}
}
