/*
 * Gives services their settings typed as ServiceSettings and logs name and assembly version when
 * initializing.
 */
using System;
using Microsoft.Extensions.Logging;

namespace Syrator.Foundation.Services;

/// <summary>
/// Base class for all services.
/// </summary>
public abstract class Service : ServiceBaseComponent, IService
{
    /// <summary>
    /// The cast throws InvalidCastException if the base settings object is not a ServiceSettings.
    /// </summary>
    public new ServiceSettings Settings => (ServiceSettings)base.Settings;

    protected Service(Guid id, string name) : base(id, name)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();
        Version assemblyVersion = System.Reflection.Assembly.GetCallingAssembly().GetName().Version!;
        Logger.LogInformation($"{Name} service v{assemblyVersion} initializing");
    }
}
