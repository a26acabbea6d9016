namespace Pos.Register.Data.DataAccess.AWS
{
    using Models;

    /// <summary>
    /// Represents the interface through which AwsConfiguration models are accessed. 
    /// </summary>
    public interface IAWSConfigurationRepository
    {
        /// <summary>
        /// Adds an occurence of the <see cref="AwsConfigurationsModel"/> to the table.
        /// </summary>
        /// <param name="awsConfiguration">The AWS Configuration entity.</param>
        void AddAWSConfiguration(AwsConfigurationsModel awsConfiguration);

        /// <summary>
        /// Gets all the AwsConfiguration values stored in the database.
        /// </summary>
        AwsConfigurationsModel GetAWSConfiguration();
    }
}
