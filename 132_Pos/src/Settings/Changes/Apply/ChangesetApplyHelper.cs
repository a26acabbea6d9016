/*
 * Wraps one apply error, built from a code, an item and an optional property name, in a new
 * one-element ChangesetApplyErrors list.
 */
namespace Pos.Settings.Changes.Apply
{
	static class ChangesetApplyHelper
	{
		internal static ChangesetApplyErrors GenerateErrors(ChangesetApplyErrorCode code, Item item, string name = null)
		{
			return GenerateErrors(new ChangesetApplyError(code, item, name));
		}

		internal static ChangesetApplyErrors GenerateErrors(ChangesetApplyError error)
		{
			return new ChangesetApplyErrors { error };
		}
	}
}
