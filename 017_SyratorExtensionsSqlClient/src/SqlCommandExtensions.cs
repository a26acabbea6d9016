/*
 * Extension methods that add positional parameters to a SqlCommand and return the same command, so
 * calls can be chained. Every public overload picks a DbType or SqlDbType for its CLR type,
 * sometimes turns a sentinel value into DBNull, and hands off to one of two private core methods
 * that create, fill and append the parameter. Lists are packed into a one-column DataTable and
 * sent as a structured parameter. Parameters are added in call order and are left unnamed, so
 * their order in command.Parameters is the order of the calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Syrator.Extensions.SqlClient
{
    public static class SqlCommandExtensions
    {
        /// <summary>
        /// Builds a table with one column and one row per element, then sends it as a structured
        /// parameter. For values {3, 5} the table has two rows holding 3 and 5.
        /// </summary>
        private static SqlCommand AddListParameter<T>(SqlCommand command, List<T> values)
        {
            var list = new DataTable();
            // The column is added with no name or type, so DataTable's default column name and
            // data type apply to every list element type.
            list.Columns.Add();

            // A null or empty list skips the loop and still sends a table, but with zero rows
            // rather than DBNull.
            if (values?.Count > 0)
            {
                foreach (var value in values)
                {
                    // Each element goes in as the single field of a new row.
                    list.Rows.Add(value);
                }
            }

            // The table is never null here, so the core method's DBNull fallback does not apply.
            return AddParameter(command, SqlDbType.Structured, list);
        }

        public static SqlCommand AddParameter(this SqlCommand command, bool value)
        {
            return AddParameter(command, DbType.Boolean, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, bool? value)
        {
            return AddParameter(command, DbType.Boolean, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, byte value)
        {
            return AddParameter(command, DbType.Byte, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, byte? value)
        {
            return AddParameter(command, DbType.Byte, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, byte[] value)
        {
            return AddParameter(command, DbType.Binary, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, List<byte> values)
        {
            return AddListParameter(command, values);
        }

        /// <summary>
        /// A caller-built table is passed through as a structured parameter; a null table becomes
        /// DBNull in the core method.
        /// </summary>
        public static SqlCommand AddParameter(this SqlCommand command, DataTable value)
        {
            return AddParameter(command, SqlDbType.Structured, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, DateTime value)
        {
            // DateTime.MinValue is treated as "no value" and stored as NULL; any other date is
            // boxed and sent unchanged.
            var dbValue = value == DateTime.MinValue ? DBNull.Value : (object)value;
            return AddParameter(command, DbType.DateTime, dbValue);
        }

        public static SqlCommand AddParameter(this SqlCommand command, DateTime? value)
        {
            return AddParameter(command, DbType.DateTime, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, DateTimeOffset value)
        {
            return AddParameter(command, DbType.DateTimeOffset, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, DateTimeOffset? value)
        {
            return AddParameter(command, DbType.DateTimeOffset, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, decimal value)
        {
            return AddParameter(command, DbType.Decimal, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, decimal? value)
        {
            return AddParameter(command, DbType.Decimal, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, double value)
        {
            return AddParameter(command, DbType.Double, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, float value)
        {
            return AddParameter(command, DbType.Single, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, Guid value)
        {
            // Guid.Empty is sent as NULL, the same way the DateTime overload treats MinValue.
            var dbValue = value == Guid.Empty ? DBNull.Value : (object)value;
            return AddParameter(command, DbType.Guid, dbValue);
        }

        public static SqlCommand AddParameter(this SqlCommand command, Guid? value)
        {
            return AddParameterNullable(command, DbType.Guid, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, List<Guid> values)
        {
            return AddListParameter(command, values);
        }

        public static SqlCommand AddParameter(this SqlCommand command, int value)
        {
            return AddParameter(command, DbType.Int32, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, int? value)
        {
            return AddParameter(command, DbType.Int32, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, List<int> values)
        {
            return AddListParameter(command, values);
        }

        public static SqlCommand AddParameter(this SqlCommand command, long value)
        {
            return AddParameter(command, DbType.Int64, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, long? value)
        {
            return AddParameter(command, DbType.Int64, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, List<long> values)
        {
            return AddListParameter(command, values);
        }

        public static SqlCommand AddParameter(this SqlCommand command, short value)
        {
            return AddParameter(command, DbType.Int16, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, short? value)
        {
            return AddParameterNullable(command, DbType.Int16, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, string value)
        {
            return AddParameter(command, DbType.String, value);
        }

        public static SqlCommand AddParameter(this SqlCommand command, List<string> values)
        {
            return AddListParameter(command, values);
        }

        public static SqlCommand AddParameter(this SqlCommand command, TimeSpan value)
        {
            var dbValue = (object)value;
            return AddParameter(command, DbType.Time, dbValue);
        }

        /// <summary>
        /// Core path for DbType-typed parameters: create the parameter from the command, set its
        /// type and value, append it, and return the command for chaining.
        /// </summary>
        private static SqlCommand AddParameter(SqlCommand command, DbType type, object value)
        {
            var parameter = command.CreateParameter();
            parameter.DbType = type;
            // A null argument, including a boxed empty nullable such as an int? with no value,
            // becomes DBNull.Value.
            parameter.Value = value ?? DBNull.Value;

            command.Parameters.Add(parameter);
            // The name is cleared only after the parameter has been appended, so the parameter
            // stays unnamed. A caller that needs a name must set ParameterName on the entry in
            // command.Parameters.
            parameter.ParameterName = null;

            return command;
        }

        /// <summary>
        /// Same steps as the DbType core method, but it sets SqlDbType. This is the only route for
        /// Structured, which has no DbType counterpart.
        /// </summary>
        private static SqlCommand AddParameter(SqlCommand command, SqlDbType type, object value)
        {
            var parameter = command.CreateParameter();
            parameter.SqlDbType = type;
            parameter.Value = value ?? DBNull.Value;

            command.Parameters.Add(parameter);
            parameter.ParameterName = null;

            return command;
        }

        /// <summary>
        /// The caller supplies its own sentinel: with nullValue -1, a value of -1 is sent as NULL
        /// and 5 is sent as 5.
        /// </summary>
        public static SqlCommand AddParameterNull(this SqlCommand command, int value, int nullValue)
        {
            var dbValue = value == nullValue ? DBNull.Value : (object)value;
            return AddParameter(command, DbType.Int32, dbValue);
        }

        public static SqlCommand AddParameterNull(this SqlCommand command, long value, long nullValue)
        {
            var dbValue = value == nullValue ? DBNull.Value : (object)value;
            return AddParameter(command, DbType.Int64, dbValue);
        }

        /// <summary>
        /// Unwraps the nullable itself: HasValue gives the boxed value, and no value gives DBNull,
        /// so the core method never sees null from here.
        /// </summary>
        private static SqlCommand AddParameterNullable<T>(SqlCommand command, DbType dbType, T? value) where T : struct
        {
            var dbValue = value.HasValue ? value.Value : (object)DBNull.Value;
            return AddParameter(command, dbType, dbValue);
        }
    }
}
