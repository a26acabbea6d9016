namespace Syrator.SDFMaintenanceUtility.Core.Data
{
    /// <summary>
    /// Exists so services can swap in a fake register context when testing.
    /// </summary>
    public interface IDbContextFactory
    {
        /// <summary>
        /// CreateRegisterContext will create an instance of the RegisterContext to use for the 
        /// data provided by the sdf file. 
        /// </summary>
        /// <param name="databaseName">Filename for the SDF file.</param>
        /// <returns>A DbContext which can be used for all the Database information of the sdf file.</returns>
        IRegisterContext CreateRegisterContext(string databaseName);
    }
}
