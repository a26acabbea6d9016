/*
 * Status details for terminals, starting as an empty list.
 */
using System.Collections.Generic;

namespace Syrator.InStoreFrontendService.Contracts.Terminals
{
	public class GetTerminalStatusesResponse
	{
		public List<TerminalStatusInfo> TerminalStatusInfos { get; set; } = new List<TerminalStatusInfo>();
	}
}
