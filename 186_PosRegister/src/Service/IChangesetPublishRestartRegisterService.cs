/*
 * Lifecycle contract with Initialize and Finalize, plus a call that invokes the register restart
 * process after a changeset publish.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Pos.State.Events;
using Pos.Register.Hosting;
using Pos.State;
using Pos.Register.Service.Interfaces;
using Pos.Register.Connectivity;

namespace Pos.Register.Service
{
	public interface IChangesetPublishRestartRegisterService
	{
        void Finalize();
        void Initialize();
		void InvokeRestartProcess();
	}
}
