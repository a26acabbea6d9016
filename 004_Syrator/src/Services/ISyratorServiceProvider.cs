using System;
using System.Collections.Generic;

namespace Syrator.Services
{
    /// <summary>
    /// Specifies what should be done if the type has already been
    /// registered in the named instance registry.
    /// </summary>
    public enum AlreadyRegisteredBehaviors
    {
        /// <summary>
        /// Specifies that if the type is already registered
        /// with the provider to overwrite the named instance.
        /// </summary>
        OverwriteIfExists = 0,

        /// <summary>
        /// Specifies that if the type is already registered
        /// with the provider to ignore the request to register
        /// the instance of the specified type.
        /// </summary>
        IgnoreIfExists = 1,

        /// <summary>
        /// Specifies that if the type is already registered
        /// with the provider to throw an exception.
        /// </summary>
        ErrorIfExists = 2,

        /// <summary>
        /// Specifies that if the type is already registered,
        /// add another service to the list.
        /// </summary>
        AllowMultiple = 3
    }

    /// <summary>
    /// Provides a facility to register and obtain instances 
    /// associated with a particular type both anonymously and 
    /// in a named manner.
    /// </summary>
    public interface ISyratorServiceProvider
    {
        /// <summary>
        /// Method used to register an instance keyed off of
        /// the Type of the instance.
        /// </summary>
        /// <typeparam name="T">The generic Type of instance</typeparam>
        /// <param name="instance">The instance to register, keyed off the T Type</param>
        /// <param name="alreadyRegisteredBehavior">The action to take if the type
        /// has already been registered.</param>
        void RegisterInstance<T>(T instance, AlreadyRegisteredBehaviors alreadyRegisteredBehavior 
            = AlreadyRegisteredBehaviors.ErrorIfExists);

        /// <summary>
        /// Method used to register a list of instances.  Since the instances are not named
        /// you can register multiple instances of the specified Type.  This is helpful when
        /// the TInstanceType is an IRepository implementation and each is registered with
        /// different infrastructure technologies.
        /// </summary>
        /// <typeparam name="T">The generic Type of instance</typeparam>
        /// <param name="instances">The instances to register</param>
        /// <param name="alreadyRegisteredBehavior">The action to take if the type
        /// has already been registered.</param>
        void RegisterInstances<T>(IList<T> instances, AlreadyRegisteredBehaviors alreadyRegisteredBehavior 
            = AlreadyRegisteredBehaviors.ErrorIfExists);

        /// <summary>
        /// Method used to register a service keyed off of the TServiceInterface 
        /// Type
        /// </summary>
        /// <typeparam name="T">The Generic Type of the instance</typeparam>
        /// <param name="service">The service to register keyed off 
        /// the TServiceInterface Type</param>
        /// <param name="alreadyRegisteredBehavior">The action to take if the type
        /// has already been registered.</param>
        void RegisterService<T>(T service, AlreadyRegisteredBehaviors alreadyRegisteredBehavior 
            = AlreadyRegisteredBehaviors.ErrorIfExists);

        /// <summary>
        /// Helper method used to associate a name with an instance.
        /// </summary>
        /// <typeparam name="T">The generic Type of instance</typeparam>
        /// <param name="name">The name to associate with the instance.</param>
        /// <param name="instance">The instance associated with the name.</param>
        void AddName<T>(string name, T instance);

        /// <summary>
        /// Method used to obtain an instance of type TInstanceType or throws an exception if
        /// not found.
        /// </summary>
        /// <typeparam name="TInstanceType">The type of which to retrieve an instance.</typeparam>
        /// <returns>The instance of type TInstanceType.</returns>
        TInstanceType ResolveInstance<TInstanceType>(bool errorIfNotExists = false);

        /// <summary>
        /// Method used to obtain a named instance of type 
        /// TInstanceType or thros an exception if not found.
        /// </summary>
        /// <typeparam name="TInstanceType">The type of which to retrieve an instance.</typeparam>
        /// <param name="name">The name of the instance to retrieve.</param>
        /// <returns>The instance of type {TInstanceType} found at {name}.</returns>
        TInstanceType ResolveNamedInstance<TInstanceType>(string name);

        /// <summary>
        /// Method used to obtain a list of instances of type TInstanceType or 
        /// throws if not found.
        /// </summary>
        /// <typeparam name="TInstanceType">The type of which to retrieve instances.</typeparam>
        /// <returns>The list of instances of type TInstanceType.</returns>
        IList<TInstanceType> ResolveInstances<TInstanceType>();

        /// <summary>
        /// Method used to obtain a service implementation class of type 
        /// TServiceInferface from the service map.  TServiceInterface
        /// is expected to be an Interface type.
        /// </summary>
        /// <typeparam name="TServiceInferface">The service of which to retrieve the
        /// mapped service.</typeparam>
        /// <returns>The instance of type TServiceInterface.</returns>
        TServiceInferface GetService<TServiceInferface>();

        /// <summary>
        /// Returns a list of services of type TServiceInferface, as GetService returns a single
        /// one.
        /// </summary>
        IList<TServiceInferface> GetServices<TServiceInferface>();

        /// <summary>
        /// Method used to determine if the specified type has already
        /// been registered with the provider.
        /// </summary>
        /// <typeparam name="T">The Type in question.</typeparam>
        /// <returns>True if an entry for the specified Type already exists,
        /// false otherwise.</returns>
        bool HasAlreadyBeenRegistered<T>();
    }
}
