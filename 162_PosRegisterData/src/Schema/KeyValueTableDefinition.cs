/*
 * Describes one key-value table. It records the CLR types of the key and the entity, taken from
 * the type arguments, along with the table, key and value column names and any extra columns.
 * KeyValueSchemaManager finds a definition by EntityType and builds its CREATE TABLE statement
 * from these values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pos.Register.Data.Schema
{

    public class KeyValueTableDefinition<TKey, TEntity> : IKeyValueTableDefinition where TEntity : class
    {
        public IList<Column> Columns { get; } = new List<Column>();
        public Type EntityType { get; }
        public string KeyColumnName { get; }
        public Type KeyColumnType { get; }
        public string TableName { get; }
        public string ValueColumnName { get; }

        public KeyValueTableDefinition(string tableName, string keyColumnName, string valueColumnName)
        {
            EntityType = typeof(TEntity);
            TableName = tableName;
            KeyColumnName = keyColumnName;
            KeyColumnType = typeof(TKey);
            ValueColumnName = valueColumnName;
        }

        public void AddColumn(Column column)
        {
            Columns.Add(column);
        }

        public Column GetColumn(string name)
        {
            // Exact, case-sensitive name match; returns null when no column has that name.
            return Columns?.FirstOrDefault(x => x.Name.Equals(name));
        }
    }
}
