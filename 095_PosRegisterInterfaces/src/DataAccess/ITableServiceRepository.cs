namespace Pos.Register.Interfaces.DataAccess
{
    /// <summary>
    /// Repository of the register's table service, registered by AddTableServiceServices.
    /// </summary>
    public interface ITableServiceRepository
    {
    }
}
