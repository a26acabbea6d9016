/*
 * Metadata for one key-value table: its entity and key types, its table, key and value column
 * names, and a list of further columns.
 */
using System;
using System.Collections.Generic;

namespace Pos.Register.Data.Schema
{
    public interface IKeyValueTableDefinition
    {
        Type EntityType { get; }
        string KeyColumnName { get; }
        Type KeyColumnType { get; }
        string TableName { get; }
        string ValueColumnName { get; }
        IList<Column> Columns { get; }
        void AddColumn(Column column);
        Column GetColumn(string name);
    }
}
