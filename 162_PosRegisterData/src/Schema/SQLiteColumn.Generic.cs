/*
 * Takes the column's CLR type from a value-type argument. The override only defers to
 * SQLiteColumn's mapping.
 */
namespace Pos.Register.Data.Schema
{
    public class SQLiteColumn<T> : SQLiteColumn where T : struct
    {
        public SQLiteColumn(string name, bool isRequired) : 
            base(name, typeof(T), isRequired)
        {
        }

        public override System.Enum GetColumnType()
        {
            return base.GetColumnType();
        }
    }
}
