/*
 * Declares package publishing and its stages: applying the whole changeset, the node-settings
 * stage with optional error auto-resolution, and the DataSet state stage.
 */
using ChangesetService.Contracts.ChangesetPackage;
using Pos.Settings.Changes;

namespace Pos.Settings.ChangesetPackages.Publish
{
	public interface IChangesetPackagePublisher
	{
		PackageStatusDetails Publish(ChangesetPackage package);
		ChangesetLocationError ApplyChangeset(Changeset changeset,bool autoResolveErrors);
		ChangesetLocationError ApplyToSettings(NodeSettings nodeSettings, Changeset changeset, bool autoResolveErrors);
		ChangesetLocationError ApplyToState(Pos.State.DataSet state, Changeset changeset);
	}
}
