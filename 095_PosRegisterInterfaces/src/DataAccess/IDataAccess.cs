/*
 * Declares a SQL Server Compact data layer: queries take SQL text, a SqlCeParameter array and a
 * converter that turns each IDataRecord row into a T, returning a list or a single result;
 * BeginTransaction hands out a SqlCeTransaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using Pos.State.Data;

namespace Pos.Register.Interfaces.DataAccess
{
   public interface IDataAccess
   {
      SqlCeTransaction BeginTransaction();

      IList<T> ExecuteQuery<T>(string query, SqlCeParameter[] parameters, Func<IDataRecord, T> readRowFunc);

      IList<T> ExecuteQueryPerformantLock<T>(string query, SqlCeParameter[] parameters, Func<IDataRecord, T> rowConverter);

      T ExecuteQuerySingleResult<T>(string query, SqlCeParameter[] parameters, Func<IDataRecord, T> readRowFunc);

      int ExecuteNonQuery(string query, SqlCeParameter[] parameters);

      void ExecuteNonQuerySynchronously(string query, SqlCeParameter[] parameters);

      T ExecuteScalarNull<T>(string query, SqlCeParameter[] parameters);

      /// <summary>
      /// Type defaults to null, so callers may pass just a name and value.
      /// </summary>
      SqlCeParameter CreateParameter(string name, object value, SqlDbType?type = null);

      void ResequenceJournalEntries(DateTime businessDate, IEnumerable<StateSourceSequence> sourceSequences);
   }
}
