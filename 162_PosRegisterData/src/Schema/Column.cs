/*
 * Abstract column description: a name, a CLR type and a NOT NULL flag. GetColumnType returns an
 * Enum so each store can supply its own set of types.
 */
using System;

namespace Pos.Register.Data.Schema
{
    public abstract class Column : IColumn
    {
        public string Name { get; }
        public Type Type { get; }
        public bool IsRequired { get; }

        public Column(string name, Type type, bool isRequired)
        {
            Name = name;
            Type = type;
            IsRequired = isRequired;
        }

        public abstract Enum GetColumnType();
    }
}
