/*
 * Single-property request interfaces that a request type can combine to expose just the
 * identifiers it needs: package, changeset, group, location, user session or web service account.
 */
using System;
using System.Security.Cryptography;
using ChangesetService.Contracts.ChangesetPackage;

namespace ChangesetService.Contracts.Requests
{
	public interface IChangesetPackageRequest
	{
		string AuthorizationCode { get; }

		ChangesetPackage.ChangesetPackage Package { get; }
	}

	public interface IChangesetPackageIdRequest
	{
		Guid PackageId { get; }
	}

	public interface IChangesetRequest
	{
		int ChangesetId { get; }
	}

	public interface IGroupRequest
	{
		Guid GroupId { get; }
	}

	public interface ILocationRequest
	{
		Guid LocationId { get; }
	}


	public interface IUserSessionRequest
	{
		int UserSessionId { get; }
	}

	/// <summary>
	/// The optional variants use nullable ids, so the value may be absent.
	/// </summary>
	public interface IUserSessionOptionalRequest
	{
		int? UserSessionId { get; }
	}

	public interface IWebServiceAccountOptionalRequest
	{
		Guid? WebServiceAccountId { get; }
	}

}
