/*
 * Declares changeset package validation: a whole-package check that returns status details, checks
 * of a changeset against node settings or state, and checks for immediate or future publish with
 * optional error auto-resolution.
 */
using ChangesetService.Contracts.ChangesetPackage;
using Pos.Settings.Changes;
using Pos.State;

namespace Pos.Settings.ChangesetPackages.Validation
{
	public interface IChangesetPackageValidator
	{
		PackageStatusDetails Validate(ChangesetPackage package);
        ValidateSettingsResult ValidateAgainstSettings(NodeSettings nodeSettings, Changeset changeset, bool autoResolveValidationErrors = false);
        ValidateStateResult ValidateAgainstState(DataSet state, Changeset changeset);
		ValidateSettingsResult ValidatePackageForImmediatePublish(Changeset changeset, bool autoResolveErrors);
		ValidateSettingsResult ValidatePackageForFuturePublish(Changeset changeset, bool autoResolveErrors);
	}
}
