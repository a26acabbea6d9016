/*
 * Internal enum of stored settings scopes with explicit values from 1, so the default value 0
 * matches no member.
 */
using Microsoft.Data.Sqlite;

namespace Pos.Register.Data
{
    internal enum StoredSettingsType
    {
        Location = 1,
        Global = 2,
        Group = 3,
    }
}
