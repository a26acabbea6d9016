/*
 * Stores labor shifts in a key-value table where each row holds the shift serialized as JSON, plus
 * copies of its business date, employee id, deleted flag and modified time in their own columns.
 * Insert and Update write the JSON and those columns together, so the query methods can filter by
 * date, employee, deletion and modification on columns without reading the JSON. DeleteShift marks
 * a shift deleted by rewriting both, while DeleteShiftsOlderThanDate removes rows outright. Table
 * and column names come from the schema manager and go into the SQL text, and values supplied by
 * callers are bound as named parameters.
 */
using System;
using System.Collections.Generic;
using Syrator.Foundation;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pos.Common.Data.DataAccess;
using Pos.State.Labor;
using Pos.Register.Data.Schema;
using Pos.Register.Interfaces.DataAccess;

namespace Pos.Register.Data.DataAccess
{
    public class ShiftRepository : KeyValueRepository<Guid, Shift, IRegisterKeyValueSchemaManager>, IShiftRepository
    {
        /// <summary>
        /// These names must match the @ placeholders written into the SQL strings below, since
        /// values are bound by name.
        /// </summary>
        private const string BusinessDateParam = "BusinessDate";
        private const string EmployeeIdParam = "EmployeeId";
        private const string IsDeletedParam = "IsDeleted";
        private const string ModifiedTimeParam = "ModifiedTime";
        private const string StartDateParam = "StartDate";
        private const string EndDateParam = "EndDate";

        public ShiftRepository(IRegisterKeyValueSchemaManager schemaManager, ILogger<IRepository<Guid, Shift>> logger) : base(schemaManager, logger)
        {
        }

        /// <summary>
        /// Column names are asked of the schema manager on each access rather than stored.
        /// </summary>
        private string BusinessDateColumnName => SchemaManager.GetBusinessDateColumnName();

        private string EmployeeIdColumnName => SchemaManager.GetEmployeeIdColumnName();

        private string IsDeletedColumnName => SchemaManager.GetIsDeletedColumnName();

        private string ModifiedTimeColumnName => SchemaManager.GetModifiedTimeColumnName();

        /// <summary>
        /// Soft delete: loads the shift, sets its Deleted flag and rewrites both the IsDeleted
        /// column and the stored JSON so the two agree. An id with no stored shift does nothing.
        /// </summary>
        public void DeleteShift(Guid shiftId)
        {
            var shift = GetById(shiftId);
            if (shift != null)
            {
                shift.Deleted = true;
                var sql = $"UPDATE {TableName} SET {IsDeletedColumnName} = true, {ValueColumnName} = @Data WHERE {KeyColumnName} = @Id";
                // Null properties are written into the JSON as explicit nulls, the same settings
                // Insert and Update use.
                var jsonSerializerSettings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Include
                };

                ExecuteCommand(sql, command =>
                {
                    command.Parameters.AddWithValue(IdParam, shiftId);
                    command.Parameters.AddWithValue(DataParam, SerializeEntity(shift, jsonSerializerSettings));
                    command.ExecuteNonQuery();
                });
            }
        }

        /// <summary>
        /// Hard delete by business date, strictly before date: a row whose business date equals
        /// date stays. Soft-deleted and live shifts are removed alike.
        /// </summary>
        public void DeleteShiftsOlderThanDate(DateTime date)
        {
            var sql = $"DELETE FROM {TableName} WHERE {BusinessDateColumnName} < @BusinessDate";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(BusinessDateParam, date);

                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// BETWEEN includes both ends of the range, and DISTINCT returns each employee once however
        /// many shifts they have. Shifts marked deleted count too, because IsDeleted is not
        /// filtered.
        /// </summary>
        public IdList GetEmployeesWithShifts(DateRange dateRange)
        {
            var result = new IdList();
            var sql = $"SELECT DISTINCT {EmployeeIdColumnName} FROM {TableName} WHERE {BusinessDateColumnName} BETWEEN @StartDate AND @EndDate";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(StartDateParam, dateRange.Start);
                command.Parameters.AddWithValue(EndDateParam, dateRange.End);
                using (var reader = command.ExecuteReader())
                {
                    int employeeIdOrdinal = reader.GetOrdinal(EmployeeIdColumnName);
                    while (reader.Read())
                    {
                        // Employee ids are read from the column as 32-bit integers.
                        result.Add(reader.GetInt32(employeeIdOrdinal));
                    }
                }
            });

            return result;
        }

        /// <summary>
        /// Filters are appended to the base date-range query one at a time, and each one's
        /// parameter is collected in the list so the SQL and its parameters match. With the
        /// defaults, deleted shifts are included and no modification filter applies.
        /// </summary>
        public Shifts GetShifts(DateRange dateRange, int? employeeId = null, bool includeDeleted = true, DateTimeOffset? lastModifiedDate = null)
        {
            var result = new Shifts();
            var sql = $"SELECT {ValueColumnName} FROM {TableName} WHERE {BusinessDateColumnName} BETWEEN @StartDate AND @EndDate";

            var parameters = new List<SqliteParameter>
            {
                new SqliteParameter(StartDateParam, dateRange.Start),
                new SqliteParameter(EndDateParam, dateRange.End)
            };

            if (employeeId != null)
            {
                sql += $" AND {EmployeeIdColumnName} = @EmployeeId";
                parameters.Add(new SqliteParameter(EmployeeIdParam, employeeId.Value));
            }

            if (!includeDeleted)
            {
                sql += $" AND {IsDeletedColumnName} = false";
            }

            // DateTimeOffset.MinValue is treated like null and adds no filter. Any later value
            // returns rows modified at or after that time.
            if (lastModifiedDate != null && lastModifiedDate.Value > DateTimeOffset.MinValue)
            {
                sql += $" AND {ModifiedTimeColumnName} >= @ModifiedTime";
                parameters.Add(new SqliteParameter(ModifiedTimeParam, lastModifiedDate.Value));
            }

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddRange(parameters);
                using (var reader = command.ExecuteReader())
                {
                    int dataOrdinal = reader.GetOrdinal(ValueColumnName);
                    while (reader.Read())
                    {
                        // Each row's JSON is turned back into a full Shift.
                        result.Add(DeserializeEntity(reader.GetString(dataOrdinal)));
                    }
                }
            });

            return result;
        }

        /// <summary>
        /// Returns partial Shift objects carrying only Id, BusinessDate and ModifiedTime, read from
        /// the columns without deserializing any JSON. Every other property keeps its default, and
        /// both range ends are inclusive.
        /// </summary>
        public Shifts GetShiftTimestamps(DateRange dateRange)
        {
            var result = new Shifts();
            var sql = $"SELECT {KeyColumnName}, {BusinessDateColumnName}, {ModifiedTimeColumnName} FROM {TableName} WHERE {BusinessDateColumnName} BETWEEN @StartDate AND @EndDate";

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(StartDateParam, dateRange.Start);
                command.Parameters.AddWithValue(EndDateParam, dateRange.End);
                using (var reader = command.ExecuteReader())
                {
                    // dataOrdinal holds the position of the key column, which supplies the shift
                    // Id.
                    int dataOrdinal = reader.GetOrdinal(KeyColumnName);
                    int businessDateOrdinal = reader.GetOrdinal(BusinessDateColumnName);
                    int modifiedTimeOrdinal = reader.GetOrdinal(ModifiedTimeColumnName);
                    while (reader.Read())
                    {
                        result.Add(new Shift
                        {
                            Id = reader.GetGuid(dataOrdinal),
                            BusinessDate = reader.GetDateTime(businessDateOrdinal),
                            ModifiedTime = reader.GetDateTime(modifiedTimeOrdinal)
                        });
                    }
                }
            });

            return result;
        }

        /// <summary>
        /// The shift's own Id is passed as the key to the base class Upsert.
        /// </summary>
        public void UpsertShift(Shift shift)
        {
            Upsert(shift.Id, shift);
        }

        /// <summary>
        /// Writes the JSON together with the column copies of business date, employee id, deleted
        /// flag and modified time that the query methods filter on. The key stored is shift.Id.
        /// </summary>
        public override void Insert(Guid id, Shift shift)
        {
            var sql = $"INSERT INTO {TableName} ({KeyColumnName}, {ValueColumnName}, {BusinessDateColumnName}, {EmployeeIdColumnName}, {IsDeletedColumnName}, {ModifiedTimeColumnName}) VALUES (@Id, @Data, @BusinessDate, @EmployeeId, @IsDeleted, @ModifiedTime)";
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Include
            };

            ExecuteCommand(sql, command =>
            {
                command.Parameters.AddWithValue(IdParam, shift.Id);
                command.Parameters.AddWithValue(DataParam, SerializeEntity(shift, jsonSerializerSettings));
                command.Parameters.AddWithValue(BusinessDateParam, shift.BusinessDate);
                command.Parameters.AddWithValue(EmployeeIdParam, shift.EmployeeId);
                command.Parameters.AddWithValue(IsDeletedParam, shift.Deleted);
                command.Parameters.AddWithValue(ModifiedTimeParam, shift.ModifiedTime);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Overwrites the JSON and every column copy in the row whose key equals shift.Id. Returns
        /// the number of rows changed, which is 0 when no such row exists.
        /// </summary>
        public override int Update(Guid id, Shift shift)
        {
            var rowsAffected = 0;

            var sql = $"UPDATE {TableName} SET {ValueColumnName} = @Data, {BusinessDateColumnName} = @BusinessDate, {EmployeeIdColumnName} = @EmployeeId, {IsDeletedColumnName} = @IsDeleted, {ModifiedTimeColumnName} = @ModifiedTime WHERE {KeyColumnName} = @Id";
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Include
            };

            ExecuteCommand(sql, command =>
            {
                // Parameters bind by name, so their order here need not follow the SQL.
                command.Parameters.AddWithValue(DataParam, SerializeEntity(shift, jsonSerializerSettings));
                command.Parameters.AddWithValue(BusinessDateParam, shift.BusinessDate);
                command.Parameters.AddWithValue(EmployeeIdParam, shift.EmployeeId);
                command.Parameters.AddWithValue(IsDeletedParam, shift.Deleted);
                command.Parameters.AddWithValue(ModifiedTimeParam, shift.ModifiedTime);
                command.Parameters.AddWithValue(IdParam, shift.Id);
                rowsAffected = command.ExecuteNonQuery();
            });

            return rowsAffected;
        }
    }
}
