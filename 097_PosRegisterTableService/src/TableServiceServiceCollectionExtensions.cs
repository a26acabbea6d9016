/*
 * Registers the table service repository in a dependency injection container and returns the same
 * collection, so calls can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using Pos.Register.TableService.DataAccess;
using Pos.Register.Interfaces.DataAccess;

namespace Pos.Register.TableService
{
    public static class TableServiceServiceCollectionExtensions
    {
        public static IServiceCollection AddTableServiceServices(this IServiceCollection serviceCollection)
        {
            // As a singleton, one instance is built on first request and shared, with its logger
            // and client interface resolved from the container.
            return serviceCollection.AddSingleton<ITableServiceRepository, TableServiceRepository>();
        }
    }
}
