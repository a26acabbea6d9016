/*
 * Contract for an initializer that receives the terminal service interface in a single call.
 */
namespace InStoreFrontendService.TerminalClient.Interfaces
{
	public interface IIsfsDependentServicesInitializer
	{
		void Initialize( ITerminalInStoreFrontendService terminalInStoreFrontendService );
	}
}
