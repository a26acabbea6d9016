/*
 * Keeps one AWS configuration record in a key-value repository under the fixed key
 * AWSOverridesKey. AddAWSConfiguration upserts under that key, so each later add replaces the
 * earlier record. GetAWSConfiguration reads back the same key.
 */
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;

namespace Pos.Register.Data.DataAccess.AWS
{
    public class AWSConfigurationRepository : IAWSConfigurationRepository
    {
        private readonly IRepository<string, AwsConfigurationsModel> _repository;

        public AWSConfigurationRepository(IRepository<string, AwsConfigurationsModel> repository)
        {
            _repository = repository;
        }

        public static string TableName = "AWSConfigurations";
        public static string AWSOverridesKey = "AWSOverrides";

        public void AddAWSConfiguration(AwsConfigurationsModel awsConfiguration)
        {
            _repository.Upsert(AWSOverridesKey, awsConfiguration);
        }

        public AwsConfigurationsModel GetAWSConfiguration()
        {
            return _repository.GetById(AWSOverridesKey);
        }
    }
}
