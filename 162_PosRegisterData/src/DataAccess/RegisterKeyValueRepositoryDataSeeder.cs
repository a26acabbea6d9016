/*
 * Seeds string-keyed register configuration entries by delegating to a generic seeder built once
 * around the given repository. That seeder upserts each dictionary entry, and its constructor
 * rejects a null repository with ArgumentNullException.
 */
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;
using System.Collections.Generic;

namespace Pos.Register.Data.DataAccess
{
    public class RegisterKeyValueRepositoryDataSeeder
    {
        private readonly KeyValueRepositoryDataSeeder<string, RegisterConfiguration<string>> _registerConfigurationDataSeeder;

        public RegisterKeyValueRepositoryDataSeeder(IRepository<string, RegisterConfiguration<string>> registerConfigurationRepository)
        {
            _registerConfigurationDataSeeder = new KeyValueRepositoryDataSeeder<string, RegisterConfiguration<string>>(registerConfigurationRepository);
        }

        public void SeedRegisterConfiguration(Dictionary<string, RegisterConfiguration<string>> registerConfigurations)
        {
            _registerConfigurationDataSeeder.Seed(registerConfigurations);
        }
    }
}
