using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrator.Services
{
    public class ServiceProvider : ISyratorServiceProvider
    {
        /// <summary>
        /// Names map directly to instances and are kept apart from the type lists, so one instance
        /// can carry several names while each name stays unique.
        /// </summary>
        private readonly IDictionary<string, object> _namedInstances = new Dictionary<string, object>();

        /// <summary>
        /// Each service type maps to a list that is never empty; GetService and ResolveInstance
        /// rely on this when they read index 0 without a count check.
        /// </summary>
        private readonly IDictionary<Type, List<object>> _serviceDictionary = new Dictionary<Type, List<object>>();

        /// <summary>
        /// The lazy default provider registers itself under ISyratorServiceProvider, so code that
        /// resolves the provider interface from the registry gets this same object back.
        /// </summary>
        private static Lazy<ISyratorServiceProvider> _instance = new Lazy<ISyratorServiceProvider>(() =>
        {
            var provider = new ServiceProvider();
            provider.RegisterInstance<ISyratorServiceProvider>(provider);
            return provider;
        });

        /**
        * Represents the singleton instance of the ServiceProvider.
        *
        * @name Instance
        * @type ISyratorServiceProvider
        * @profile
        */
        public static ISyratorServiceProvider Instance
        {
            get => _instance.Value;
            // A replacement is wrapped in a fresh Lazy, so every later read of Instance returns
            // the assigned value and the default provider is never built.
            set => _instance = new Lazy<ISyratorServiceProvider>(() => value);
        }

        /**
        * Registers a given instance using the specified name. The
        * instance must already be registered with the service provider.
        *
        * @function AddName
        * @param name {string}
        *    The name with which the instance should be named.
        * @param instance {T}
        *    The instance to apply the name to.
        * @profile
        */
        public void AddName<T>(string name, T instance)
        {
            // Names are unique across all types, so an existing name fails even when the instance
            // or T differs.
            if (_namedInstances.ContainsKey(name))
            {
                throw new ArgumentException($"already registered instance with name {name}");
            }

            // Membership is checked only against instances registered under exactly T; an object
            // registered under a different interface is rejected.
            var instances = ResolveInstances<T>();
            if (!instances.Contains(instance))
            {
                throw new ArgumentException("Cannot add name to unregistered instance");
            }

            _namedInstances.Add(name, instance);
        }

        /**
        * Retrieves the first registered instance for a particular
        * service interface.
        *
        * @function GetService&lt;TServiceInferface&gt;
        * @typeparam TServiceInterface
        * @return TServiceInterface
        * @profile
        */
        public TServiceInferface GetService<TServiceInferface>()
        {
            if (_serviceDictionary.TryGetValue(typeof(TServiceInferface), out var services))
            {
                // With AllowMultiple this returns only the earliest registration, and it throws
                // InvalidCastException if the stored object is not a TServiceInferface.
                return (TServiceInferface)services[0];
            }

            return default(TServiceInferface);
        }

        /**
        * Retrieves all of the registered instances for a particular
        * service interface.
        *
        * @function GetServices&lt;TServiceInferface&gt;
        * @typeparam TServiceInterface
        * @return TServiceInterface[]
        * @profile
        */
        public IList<TServiceInferface> GetServices<TServiceInferface>()
        {
            var serviceType = typeof(TServiceInferface);

            if (_serviceDictionary.TryGetValue(serviceType, out var services))
            {
                // Returns a copy, so callers can change the list without touching the registry.
                return services.Cast<TServiceInferface>().ToList();
            }

            return new List<TServiceInferface>();
        }

        /**
        * Indicates whether a service has already been registered for
        * a particular service interface.
        *
        * @function HasAlreadyBeenRegistered&lt;T&gt;
        * @typeparam T
        * @return boolean
        * @profile
        */
        public bool HasAlreadyBeenRegistered<T>()
        {
            return _serviceDictionary.ContainsKey(typeof(T));
        }

        /**
        * Registers a service instance with the Service Provider. This method should
        * generally be used to register objects that will exist across the lifetime of
        * an application (i.e.&#32;the commander, side file, etc.). Objects that will exist
        * only across a single action (i.e. registering an encoder in
        * &#42;&#42;canEncode&#42;&#42;) and then releasing that object in
        * &#42;&#42;encode&#42;&#42;) should instead use an anonymous injector instance.
        * Registration of temporary objects inevitably creates bloat and can cause memory leaks
        * as it keeps instances alive longer than needed.
        *
        * &#64;function RegisterInstance&lt;T&gt; ( instance, alreadyRegisteredBehavior )
        * @param instance {Object}
        *    The instance of the service implementation.
        * @param alreadyRegisteredBehavior {AlreadyRegisteredBehaviors}
        *    One of the Syrator.AlreadyRegisteredBehaviors enumerations.
        * @typeparam T
        * @profile
        */
        public void RegisterInstance<T>(T instance, AlreadyRegisteredBehaviors alreadyRegisteredBehavior = AlreadyRegisteredBehaviors.ErrorIfExists)
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            var serviceType = typeof(T);
            if (_serviceDictionary.ContainsKey(serviceType))
            {
                // Every AlreadyRegisteredBehaviors value that has a case either returns, replaces,
                // appends or throws. A value with no case leaves the registry as it was.
                switch (alreadyRegisteredBehavior)
                {
                    
                    case AlreadyRegisteredBehaviors.IgnoreIfExists:
                        return;
                    
                    case AlreadyRegisteredBehaviors.OverwriteIfExists:
                        // Overwrite drops every earlier instance for this type, including any that
                        // were added with AllowMultiple.
                        _serviceDictionary[serviceType] = new List<object> { instance };
                        break;

                    case AlreadyRegisteredBehaviors.AllowMultiple:
                        // New instances are appended, so GetService and ResolveInstance keep
                        // returning the first one that was registered.
                        _serviceDictionary[serviceType].Add(instance);
                        break;

                    case AlreadyRegisteredBehaviors.ErrorIfExists:
                        throw new ArgumentException($"A service implementing {serviceType.Name} has already been registered.");
                }
                    
            }
            else
            { 
                _serviceDictionary.Add(serviceType, new List<object> { instance });
            }
        }

        /**
        * Registers an array of instances with the Service Provider. The instances
        * must be a logical grouping in that they all implement the same service interface.
        *
        * &#64;function RegisterInstances&lt;T&gt; ( instances[], alreadyRegisteredBehavior )
        * @param instances {T[]}
        * @param alreadyRegisteredBehavior {AlreadyRegisteredBehaviors}
        *    One of the Syrator.AlreadyRegisteredBehaviors enumerations.
        * @typeparam T
        * @profile
        */
        public void RegisterInstances<T>(IList<T> instances, AlreadyRegisteredBehaviors alreadyRegisteredBehavior= AlreadyRegisteredBehaviors.ErrorIfExists)
        {
            // A null or empty list does nothing, so ErrorIfExists cannot throw and no empty entry
            // is ever stored, which would break the index-0 reads.
            if (instances != null && instances.Any())
            {

                var serviceType = typeof(T);
                if (_serviceDictionary.ContainsKey(serviceType))
                {
                    switch (alreadyRegisteredBehavior)
                    {
                            case AlreadyRegisteredBehaviors.IgnoreIfExists:
                                return;

                            case AlreadyRegisteredBehaviors.OverwriteIfExists:
                                _serviceDictionary[serviceType] = instances.Cast<object>().ToList();
                                break;

                            case AlreadyRegisteredBehaviors.AllowMultiple:
                                // Unlike RegisterInstance, the items in this list are not checked
                                // for null.
                                _serviceDictionary[serviceType].AddRange(instances.Cast<object>().ToList());
                                break;

                            case AlreadyRegisteredBehaviors.ErrorIfExists:
                                throw new ArgumentException($"A service implementing {serviceType.Name} has already been registered.");
                    }
                }
                else
                {
                    _serviceDictionary.Add(serviceType, instances.Cast<object>().ToList());
                }
            }
        }

        /**
        * Register a service implementation with the Service Provider.
        *
        * &#64;function RegisterService&lt;T&gt; ( service )
        * @param TServiceInterface {Object}
        *    The service interface class.   This must be an interface class, and NOT the implementation class.
        * @param serviceImplementation {Object}
        *    The instance of the service implementation.
        * @param alreadyRegisteredBehavior {AlreadyRegisteredBehaviors}
        *    One of the Syrator.AlreadyRegisteredBehaviors enumerations.
        * @typeparam T
        * @profile
        */
        public void RegisterService<T>(T service, AlreadyRegisteredBehaviors alreadyRegisteredBehavior = AlreadyRegisteredBehaviors.ErrorIfExists)
        {
            var type = typeof(T);
            // T is checked rather than the runtime type of service, so the call must name the
            // interface explicitly, for example RegisterService<IFoo>(impl).
            if (!type.IsInterface)
            {
                throw new ArgumentException("TServiceInterface must be an interface.");
            }

            RegisterInstance(service, alreadyRegisteredBehavior);
        }

        /**
        * Retrieves a registered service instance&#32;by class type.
        * Returns &#42;&#42;null&#42;&#42; if the class has not yet been registered.
        *
        * &#64;function ResolveInstance ( TInstanceType [, errorIfNotExists] )
        * @param TInstanceType {Type}
        *    The class type being requested.
        * @param errorIfNotExists {boolean}
        *    If &#42;&#42;true, throws an exception if a service has not already been registered&#42;&#42;.
        *    If &#42;&#42;false&#42;&#42; (the default), returns the default value if the specified type has not been registered.
        * @return T
        *    Returns the registered service, or &#42;&#42;null&#42;&#42; if no service is registered
        *    and the errorIfNotExists parameter is false.
        * @typeparam TInstanceType
        * @profile
        */
        public TInstanceType ResolveInstance<TInstanceType>(bool errorIfNotExists = false)
        {
            if (_serviceDictionary.TryGetValue(typeof(TInstanceType), out var instances))
            {
                // Same first-wins rule as GetService; errorIfNotExists applies only when the type
                // has never been registered.
                return (TInstanceType)instances[0];
            }

            if (errorIfNotExists)
            {
                throw new ArgumentException("No instance registered of type " + typeof(TInstanceType).Name);
            }

            return default(TInstanceType);
        }

        /**
        * Retrieves all registered service instances for the
        * specified class type.
        *
        * &#64;function ResolveInstances ( TInstanceType )
        * @param TInstanceType {Type}
        *    The class type being requested.
        * @return T[]
        *    Returns a list of the registered service instances.
        * @typeparam TInstanceType
        * @profile
        */
        public IList<TInstanceType> ResolveInstances<TInstanceType>()
        {
            return _serviceDictionary.TryGetValue(typeof(TInstanceType), out var instances) ?
                instances.Cast<TInstanceType>().ToList() :
                new List<TInstanceType>();
        }


        /**
        * Retrieves a named instance that was registered with
        * AddName.
        *
        * @function ResolveNamedInstance&lt;TInstanceType&gt; ( name )
        * @param name {string}
        *    Resolves the instance with the specified name.
        * @return TInstanceType
        * @typeparam TInstanceType
        * @profile
        */
        public TInstanceType ResolveNamedInstance<TInstanceType>(string name)
        {
            if (_namedInstances.TryGetValue(name, out var instance))
            {
                // The cast fails with InvalidCastException when the named object is not a
                // TInstanceType, and a missing name throws rather than returning default.
                return (TInstanceType)instance;
            }
            throw new ArgumentException($"No instance registered with name {name}");
        }
    }
}
