/*
 * A column's name, CLR type, required flag, and database type.
 */
using System;

namespace Pos.Register.Data.Schema
{
    public interface IColumn
    {
        bool IsRequired { get; }
        string Name { get; }
        Type Type { get; }
        Enum GetColumnType();
    }
}
