namespace Syrator.SDFMaintenanceUtility.Core.Data
{
    public class DbContextFactory :IDbContextFactory
    {
        /// <summary>
        /// Factory method for generating the RegisterContext
        /// </summary>
        public IRegisterContext CreateRegisterContext(string databaseName)
        {
            // The caller owns the returned context and must dispose it.
            return new RegisterContext(databaseName);
        }
    }
}
