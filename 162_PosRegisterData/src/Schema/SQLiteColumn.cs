/*
 * Maps a column's CLR type to one of the SQLite storage types Integer, Text, Real or Blob.
 */
using System;

namespace Pos.Register.Data.Schema
{
    /// <summary>
    /// [Ref-1] https://www.sqlite.org/datatype3.html
    /// </summary>
    public class SQLiteColumn : Column
    {
        public SQLiteColumn(string name, Type type, bool isRequired)
            : base(name, type, isRequired)
        {

        }

        public override Enum GetColumnType()
        {
            var typeCode = Type.GetTypeCode(Type);

            // Any type code not listed below, such as Single, keeps this Text default.
            var sqliteType = SQLiteType.Text;
            // Guid reports TypeCode.Object, so it is checked first; otherwise it would map to
            // Blob.
            if (Type == typeof(Guid))
            {
                return SQLiteType.Text;
            }
            // Type.GetTypeCode reports an enum's underlying type, so an int-based enum becomes
            // Integer. Bool also maps to Integer, and DateTime and Char map to Text.
            switch (typeCode)
            {
                case TypeCode.Boolean:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    sqliteType = SQLiteType.Integer;
                    break;
                case TypeCode.Char:
                case TypeCode.DateTime:
                case TypeCode.String:
                    sqliteType = SQLiteType.Text;
                    break;
                case TypeCode.Double:
                case TypeCode.Decimal:
                    sqliteType = SQLiteType.Real;
                    break;
                // Structs and classes with no special type code report Object and become Blob.
                case TypeCode.Object:
                    sqliteType = SQLiteType.Blob;
                    break;
            }

            return sqliteType;
        }

    }
}
