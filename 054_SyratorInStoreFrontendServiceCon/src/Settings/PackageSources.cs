namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	/// <summary>Represents a possible cause for a site to request cached configuration item(s).</summary>
	public enum PackageSources
	{
		/// <summary> Options are sourced during automated changeset publishes. </summary>
		ChangesetPublisher,

		/// <summary> Options are sourced during manual selection via Integrations Wizard. </summary>
		SettingsEditor,

		/// <summary> Options are sourced during site-to-central POST request. </summary>
		ExternalApi,

		/// <summary> The package scopes that the terminal client names. </summary>
		Local,
		ParentLocations,
		AncestorLocation
	}
}
