/*
 * A single-call contract for bringing the journal event-log schema up to date.
 */
namespace Pos.Register.Data.Schema
{
    public interface IJournalEventLogSchemaManager
    {
        void EnsureSchemaIsCurrent();
    }
}
