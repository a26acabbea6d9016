/*
 * Keeps the host's registry of services, filled from settings at startup and torn down in reverse
 * order. Initialize hooks assembly resolution, then loads the internal host service, the local
 * services from their assemblies and the surrogate services. It then initializes each one in load
 * order, and any failure terminates everything and rethrows. Services are indexed by list
 * position, instance id and Guid. The directories of loaded service assemblies are remembered so
 * their dependencies can be resolved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Logging;

using Syrator.Collections.Generic;
using Syrator.Foundation.Services;

namespace Syrator.Foundation.Hosting
{
	internal static class ServiceManager
	{
		#region Methods

		/// <summary>
		/// Looks for the requested simple name plus ".dll" in each remembered service directory,
		/// and the first file found wins. Returning null leaves resolution to the runtime.
		/// </summary>
		private static Assembly AppDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			var assemblyFileName = new AssemblyName(args.Name).Name + ".dll";

			foreach (var serviceDirectory in _serviceDirectories)
			{
				var assemblyPath = Path.Combine(serviceDirectory, assemblyFileName);
				if (File.Exists(assemblyPath))
					return Assembly.LoadFrom(assemblyPath);
			}

			return null;
		}

		/// <summary>
		/// Adds the service to all three indexes. Dictionary.Add throws on a duplicate instance id
		/// or Guid, and by then the service is already in the list.
		/// </summary>
		private static void AddService(Service service)
		{
			_services.Add(service);
			_serviceInstanceLookup.Add(service.InstanceId, service);
			_serviceLookup.Add(service.Id, service);
		}

		internal static Service GetService(byte instanceId)
		{
			Service service;

			lock (_serviceLock)
				_serviceInstanceLookup.TryGetValue(instanceId, out service);

			return service;
		}

		internal static Service GetService(Guid id)
		{
			Service service;

			lock (_serviceLock)
				_serviceLookup.TryGetValue(id, out service);

			return service;
		}

		/// <summary>
		/// Returns a copy of the list, so callers iterate over a snapshot.
		/// </summary>
		internal static List<Service> GetServices()
		{
			return new List<Service>(_services);
		}

		internal static void Initialize(List<Surrogate> surrogates, List<ServiceSettings> settings, ILoggerFactory loggerFactory)
		{
			AppDomain.CurrentDomain.AssemblyResolve += AppDomain_AssemblyResolve;

			try
			{
				Load(surrogates, settings, loggerFactory);
			}
			catch (ServiceLoadException exception)
			{
				// Only load errors are wrapped here, with the failing settings Id. Other
				// exceptions from Load pass through unwrapped.
				throw new SyratorException(string.Format("Failed loading service '{0}'", exception.Id.ToString()), exception);
			}

			try
			{
				foreach (var service in _services)
				{
					var display = false;

					// Display message if LocalService was not previously loaded
					if (service is LocalService)
						display = true;

					service.Initialize();

					if (display)
						loggerFactory.CreateLogger(typeof(ServiceManager)).LogInformation(service.Name + " service loaded");
				}
			}
			catch
			{
				// Terminates only the services already initialized, in reverse order, then clears
				// the registry and rethrows the original exception.
				Terminate();
				throw;
			}
		}

		/// <summary>
		/// Instance ids come from three sources: the internal service uses its fixed id, local
		/// services use their settings Id, and each surrogate takes CollectionHelper.GetNextValue
		/// over the ids already used by local services and earlier surrogates.
		/// </summary>
		private static void Load(List<Surrogate> surrogates, List<ServiceSettings> settings, ILoggerFactory loggerFactory)
		{
			// Service InstanceIds in use
			var instanceIds = new HashSet<byte>();

			// Load internal HostService
			AddService(new InternalService(new HostService(loggerFactory), loggerFactory));

			// Load local services
			if (settings != null)
			foreach (var setting in settings)
			{
				// LocalService
				if (setting is LocalServiceSettings)
				{
					var localSettings = (LocalServiceSettings)setting;
					var hostService = LoadLocal(localSettings, loggerFactory);

					AddService(new LocalService(localSettings.Id, hostService, loggerFactory));

					instanceIds.Add(localSettings.Id);
				}
			}

			// Load surrogate services
			if (surrogates != null)
			{
				foreach (var surrogate in surrogates)
				{
					var id = CollectionHelper.GetNextValue(instanceIds);
					AddService(new SurrogateService(id, surrogate, loggerFactory));
					instanceIds.Add(id);
				}
			}
		}

		/// <summary>
		/// Loads the assembly at FilePath and requires exactly one ServiceFactoryAttribute whose
		/// Type implements IServiceFactory. It then creates the service through that factory. Each
		/// failed step throws ServiceLoadException with the settings Id.
		/// </summary>
		private static IService LoadLocal(LocalServiceSettings settings, ILoggerFactory loggerFactory)
		{
			// Default FilePath
			var filePath = settings.FilePath;
			// A relative path such as Services\A.dll becomes Services\A.dll under the host
			// assembly's directory.
			if (!Path.IsPathRooted(filePath))
				filePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), filePath);


			loggerFactory.CreateLogger(typeof(ServiceManager)).LogDebug("Loading local service '" + filePath + "'");

			// Check for existence of FilePath
			if (!File.Exists(filePath))
				throw new ServiceLoadException(settings.Id, "File not found.");

			var assembly = Assembly.LoadFrom(filePath);
			// Get instance of IServiceFactory
			var attributes = assembly.GetCustomAttributes(typeof(ServiceFactoryAttribute), true);
			if (attributes.Length != 1)
				throw new ServiceLoadException(settings.Id, "Service factory not found.");

			var type = ((ServiceFactoryAttribute)attributes[0]).Type;
			// GetInterface matches by the interface's full type name.
			if (type.GetInterface(typeof(IServiceFactory).ToString()) == null)
				throw new ServiceLoadException(settings.Id, "Invalid service factory.");

			var factory = (IServiceFactory)Activator.CreateInstance(type);

			// Create IService
			var hostService = factory.CreateService(loggerFactory);

			if (hostService == null)
				throw new ServiceLoadException(settings.Id, "Service not found.");

			// Update ServiceCacheSettings
			if (settings.Cache == null)
			{
				settings.Cache = new ServiceCacheSettings
				{
					Id = hostService.Id
				};
				Host.RaiseSettingsChanged();
			}
			else if (settings.Cache.Id != hostService.Id)
			{
				settings.Cache.Id = hostService.Id;
				Host.RaiseSettingsChanged();
			}

			// Only directories other than the host's are remembered for AssemblyResolve, and the
			// same directory can be added more than once.
			var serviceDirectory = Path.GetDirectoryName(assembly.Location);
			if (serviceDirectory != Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location))
				_serviceDirectories.Add(serviceDirectory);

			return hostService;
		}

		/// <summary>
		/// Goes in reverse, so later services end before earlier ones; the internal host service at
		/// index 0 ends last. Services that never completed Initialize are skipped.
		/// </summary>
		internal static void Terminate()
		{
			for (var i = _services.Count - 1; i >= 0; i--)
			{
				var service = _services[i];
				if (service.Initialized)
					service.Terminate();
			}

			_services.Clear();
			_serviceInstanceLookup.Clear();
			_serviceLookup.Clear();

			_serviceDirectories.Clear();

			AppDomain.CurrentDomain.AssemblyResolve -= AppDomain_AssemblyResolve;
		}

		#endregion

		#region Fields

		private static readonly List<Service> _services = new List<Service>();
		/// <summary>
		/// Used only by the two GetService lookups.
		/// </summary>
		private static readonly object _serviceLock = new object();
		private static readonly Dictionary<byte, Service> _serviceInstanceLookup = new Dictionary<byte, Service>();
		private static readonly Dictionary<Guid, Service> _serviceLookup = new Dictionary<Guid, Service>();

		private static readonly List<string> _serviceDirectories = new List<string>();

		#endregion
	}
}
