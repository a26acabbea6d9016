/*
 * Adds register-specific column name lookups, such as last-updated, legacy id and is-deleted, to
 * the key-value schema manager.
 */
namespace Pos.Register.Data.Schema
{
    public interface IRegisterKeyValueSchemaManager : IKeyValueSchemaManager
    {
        string GetLastUpdatedColumnName();
        string GetLegacyIdColumnName();
        string GetModifiedTimeColumnName();
        string GetBusinessDateColumnName();
        string GetEmployeeIdColumnName();
        string GetIsDeletedColumnName();
    }
}
