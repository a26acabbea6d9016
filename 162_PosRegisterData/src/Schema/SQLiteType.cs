/*
 * Four SQLite column types, text, integer, real and blob, numbered from zero.
 */
namespace Pos.Register.Data.Schema
{
    public enum SQLiteType
    {
        Text = 0,
        Integer = 1,
        Real = 2,
        Blob = 3
    }
}
