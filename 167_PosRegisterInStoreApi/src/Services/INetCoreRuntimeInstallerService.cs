/*
 * Installs the required .NET runtimes, returning true when they are available.
 */
namespace Pos.Register.InStoreApi.Services;

public interface INetCoreRuntimeInstallerService
{
    bool InstallNetCoreRuntime();
}
