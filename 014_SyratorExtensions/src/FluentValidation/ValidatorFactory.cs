/*
 * Lets FluentValidation's factory base obtain validators from the dependency-injection container
 * instead of constructing them.
 */
using FluentValidation;
using System;

namespace Syrator.Extensions.FluentValidation
{
    public class ValidatorFactory : ValidatorFactoryBase
    {
        private readonly IServiceProvider _serviceProvider;

        public ValidatorFactory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        }

        public override IValidator CreateInstance(Type validatorType)
        {
            // Rejects types that are not validators before asking the container.
            if (!typeof(IValidator).IsAssignableFrom(validatorType))
            {
                throw new ArgumentException($"{validatorType.Name} does not implement {nameof(IValidator)}.");
            }
            // Returns null when the container has no registration for the requested type.
            return _serviceProvider.GetService(validatorType) as IValidator;
        }
    }
}
