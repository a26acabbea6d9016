/*
 * Bundles sorted changesets with publish targets, notification recipients and publishing options
 * such as immediate publish and a target business date. The constructor creates empty collections
 * for changesets, notifications and targets, so a new package has no null collections until a
 * caller replaces them.
 */
using System;
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Settings
{
	public class ChangesetPackage
	{
		public ChangesetPackage()
		{
			Changesets = new ChangesetCollection();
			NotificationList = new List<string>();
			Targets = new TargetsCollection();
		}
		public bool AutoResolveErrors { get; set; }
		public ChangesetCollection Changesets { get; set; }
		public DateTime CreatedTimestamp { get; set; }
		public Guid Id { get; set; }
		public bool IsImmediatePublish { get; set; }
		public DateTime ModifiedTimestamp { get; set; }
		public string Name { get; set; }
		public string Notes { get; set; }
		public List<string> NotificationList { get; set; }
		public PackageSources Source { get; set; }
		public DateTime TargetPublishBusinessDate { get; set; }
		public TargetsCollection Targets { get; set; }
		public Guid UserId { get; set; }
		public Guid WebServiceAccountId { get; set; }
	}
}
