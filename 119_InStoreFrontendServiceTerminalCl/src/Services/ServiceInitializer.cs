/*
 * Base class for services that need the terminal frontend service before they can start. The
 * constructor resolves a feature-flag value service from the global ServiceProvider. Initialize
 * then asks CheckFeatureFlagOn, and only when it returns true does it store the given service and
 * call the subclass's InitializeCore.
 */
using Syrator.FeatureFlags.Abstractions;
using Syrator.Services;
using Microsoft.Extensions.Logging;

namespace InStoreFrontendService.TerminalClient.Services
{
  /// <summary>
  /// Responsible for creating an instance of, and initializing a declared service.
  /// </summary>
  public abstract class ServiceInitializer : Interfaces.IIsfsDependentServicesInitializer
  {
	#region Fields
	private ITerminalInStoreFrontendService _terminalInStoreFrontendService;
    private IFeatureFlagValueService _featureFlagValueService;
    #endregion

    #region Properties
    public ITerminalInStoreFrontendService TerminalInStoreFrontendService
    {
      get { return _terminalInStoreFrontendService; }
    }

    public IFeatureFlagValueService FeatureFlagValueService
    {
      get { return _featureFlagValueService; }
    }
    #endregion

    #region Constructors
    public ServiceInitializer()
    {
      _featureFlagValueService = Syrator.Services.ServiceProvider.Instance.ResolveInstance<IFeatureFlagValueService>(false);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Initializes the service.
    /// </summary>
    /// <param name="terminalInStoreFrontendService">The dependent service.</param>
    public void Initialize(ITerminalInStoreFrontendService terminalInStoreFrontendService)
    {
      if (!CheckFeatureFlagOn())
      {
        // Nothing is stored on this path, so InitializeCore does not run and
        // TerminalInStoreFrontendService keeps its earlier value, which is null if it was never
        // set.
        return;
      }

      // Assigned before InitializeCore so that the subclass can read it through
      // TerminalInStoreFrontendService.
      _terminalInStoreFrontendService = terminalInStoreFrontendService;
      InitializeCore();
    }

    /// <summary>
    /// Initializes the service.
    /// </summary>
    public abstract void InitializeCore();

    /// <summary>
    /// Returns true by default. A subclass overrides this to gate initialization, and can use
    /// FeatureFlagValueService, which the constructor has already resolved.
    /// </summary>
    protected virtual bool CheckFeatureFlagOn()
    {
      return true;
    }
    #endregion
  }
}
