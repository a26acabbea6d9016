/*
 * Contract with two members. CacheGroupId takes no arguments and returns nothing. GetGroupId
 * returns a nullable Guid, so callers must handle a null result.
 */
using Pos.InStoreClientService.Message;
using Pos.Core.Shared.Execution;
using Pos.Core.Environment;
using Pos.Core.Connectivity;
using Pos.Core.Cloud.Aws.S3;
using Pos.Core;
using Pos.Core.Utils;
using Pos.Core.Logging;
using System;

namespace InStoreFrontendService.TerminalClient.Services
{
	public interface IGroupIdProvider
	{
		void CacheGroupId();
		Guid? GetGroupId();
	}
}
