/*
 * Keeps the time of the last employee snapshot as one text entry under a fixed key in the register
 * configuration repository. Set converts the given time to UTC and writes it in the round-trip "o"
 * format through Upsert, so each Set replaces the stored entry. Get reads that entry back and
 * parses it, and returns null when nothing has been stored yet.
 */
using System;
using System.Globalization;
using Pos.Common.Data.DataAccess;
using Pos.Register.Data.Models;

namespace Pos.Register.Service.EmployeeSnapshot
{
    /// <summary>
    /// The time of the last employee snapshot, kept (UTC) in the register's configurations
    /// (PosRegister.db).
    /// </summary>
    public class EmployeeSnapshotDateProvider : IEmployeeSnapshotDateProvider
    {
        private const string Key = "EmployeeSnapshotDate";
        private readonly IRepository<string, RegisterConfiguration<string>> _configurations;

        public EmployeeSnapshotDateProvider(IRepository<string, RegisterConfiguration<string>> configurations)
        {
            _configurations = configurations;
        }

        public DateTimeOffset? Get()
        {
            var value = _configurations.GetById(Key)?.Value;
            // A missing entry and an entry with a null value both give null. RoundtripKind reads
            // the "+00:00" offset written by Set, so the parsed value is the same UTC instant.
            return value == null ? (DateTimeOffset?)null : DateTimeOffset.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        public void Set(DateTime lastUpdated)
        {
            // ToUniversalTime treats an Unspecified DateTime as local time, and a Utc one is left
            // unchanged. The zero offset makes the written string always end in "+00:00".
            _configurations.Upsert(Key, new RegisterConfiguration<string>(new DateTimeOffset(lastUpdated.ToUniversalTime(), TimeSpan.Zero).ToString("o", CultureInfo.InvariantCulture)));
        }
    }
}
