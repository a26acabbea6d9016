using Microsoft.Extensions.Logging;
using System;

namespace Syrator.Foundation.Services
{

    /// <summary> Factory for creating service instances.  An instance of this is associated with the assembly in which the service is defined. </summary>

    public abstract class ServiceFactory : IServiceFactory
    {

        /// <summary>
        /// Subclasses create the service; the explicit interface member returns it as IService.
        /// </summary>
        protected abstract Service CreateService( ILoggerFactory loggerFactory );

        IService IServiceFactory.CreateService( ILoggerFactory loggerFactory )
        {
            return CreateService(loggerFactory);
        }

        protected ServiceFactory()
        {
        }

    }


    /// <summary> Define this attribute within an assembly for each service it contains, even if it contains only one ServiceFactory.  The service factory must be associated with the service's type. </summary>
    
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    public sealed class ServiceFactoryAttribute : Attribute
    {

        private readonly Type _type;


        public Type Type
        {
            get
            {
                return _type;
            }
        }

        /// <summary>
        /// The type is stored as given; this attribute does not check it.
        /// </summary>
        public ServiceFactoryAttribute( Type type )
        {
            _type = type;
        }
    }

}
