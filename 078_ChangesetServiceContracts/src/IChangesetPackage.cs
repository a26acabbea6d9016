/*
 * Declares the contract of a changeset package: its changesets, targets, notifications, scheduling
 * flags and audit fields. Timestamps, IsNew and both identity ids are read-only here, so identity
 * changes only through SetUserIdentity, which ChangesetPackage implements by rejecting two empty
 * ids.
 */
using System;
using System.Collections.Generic;
using ChangesetService.Contracts.ChangesetPackage;

namespace ChangesetService.Contracts
{
    public interface IChangesetPackage
    {
        bool AutoResolveErrors { get; set; }
        ChangesetCollection Changesets { get; set; }
        DateTime CreatedTimestamp { get; }
        Guid Id { get; set; }
        bool IsImmediatePublish { get; set; }
        bool IsNew { get; }
        PackageSources Source { get; set; }
        DateTime ModifiedTimestamp { get; }
        string Name { get; set; }
        string Notes { get; set; }
        List<string> NotificationList { get; set; }
        DateTime TargetPublishBusinessDate { get; set; }
        DateTime? TargetPublishDateTimeUtc { get; set; }
        TargetsCollection Targets { get; set; }
        Guid UserId { get; }
        Guid WebServiceAccountId { get; }
        void SetUserIdentity(Guid? userId, Guid? wsAccountId);
    }
}
