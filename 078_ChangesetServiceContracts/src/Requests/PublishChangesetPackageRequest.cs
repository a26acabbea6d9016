/*
 * Sends a changeset package to publish within a group, with an authorization code and an optional
 * caller identity.
 */
using ChangesetService.Contracts.ChangesetPackage;
using System;
using System.ComponentModel.DataAnnotations;

namespace ChangesetService.Contracts.Requests
{
    public class PublishChangesetPackageRequest : IChangesetPackageRequest, IGroupRequest, IUserSessionOptionalRequest, IWebServiceAccountOptionalRequest
    {
        public string AuthorizationCode { get; set; }
        /// <summary>
        /// Unlike in the prevalidation request, the package is marked required here.
        /// </summary>
        [Required]
        public ChangesetPackage.ChangesetPackage Package { get; set; }

        public Guid GroupId { get; set; }
        
        public int? UserSessionId { get; set; }
        public Guid? WebServiceAccountId { get; set; }
    }
}
