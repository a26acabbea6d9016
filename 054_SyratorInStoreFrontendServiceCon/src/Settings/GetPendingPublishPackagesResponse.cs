/*
 * Lists the changeset packages found; the list has no default and stays null until assigned.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class GetPendingPublishPackagesResponse
	{
		public List<ChangesetPackage> ChangesetPackages { get; set; }
	}
}
