/*
 * Registers FluentValidation support in the container: a singleton factory that resolves
 * validators from the service provider, and transient registrations of the concrete validators
 * found in an assembly. The factory only resolves by type, so validators must be registered for it
 * to find them.
 */
using Syrator.Extensions.FluentValidation;
using FluentValidation;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace Syrator.Extensions.DependencyInjection
{
    public static partial class ServiceCollectionExtensions
    {
        public static IServiceCollection AddValidatorFactory(this IServiceCollection serviceCollection)
        {
            // Being a singleton, the factory receives the root provider, so validators it resolves
            // come from there.
            return serviceCollection.AddSingleton<IValidatorFactory>(i => new ValidatorFactory(i));
        }

        public static IServiceCollection AddValidators(this IServiceCollection serviceCollection, Assembly assembly)
        {
            global::FluentValidation.AssemblyScanner.FindValidatorsInAssembly(assembly)
                .ForEach(i =>
                {
                    // Abstract validator classes cannot be instantiated by the container, so they
                    // are skipped.
                    if (!i.ValidatorType.IsAbstract)
                    {
                        serviceCollection.AddTransient(i.InterfaceType, i.ValidatorType);
                    }
                });

            return serviceCollection;
        }
    }
}
