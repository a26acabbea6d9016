/*
 * Wraps a SqlCommand as either text or a stored procedure and fills its parameter list one typed
 * overload at a time, mapping each CLR type to a DbType or SqlDbType and turning null, and some
 * sentinel values, into DBNull. Instances come from Connection's factory methods and share that
 * connection's retry handler. Each Execute method first attaches the connection's current
 * SqlConnection in PreExecute, then passes the call to the retry handler together with the command
 * text and that connection. List overloads send their values as one structured, table-valued
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Syrator.Data;

namespace Syrator.Data
{
	public class Command : IDisposable
	{
		private SqlCommand _command;
		/// <summary>
		/// Read only when executing, through PreExecute, so the command can be built before the
		/// underlying connection exists in a usable state.
		/// </summary>
		private readonly Connection _connection;
		private readonly IRetryHandler _retryHandler;

		public string Text
		{
			set { _command.CommandText = value; }
			get { return _command.CommandText; }
		}

		private Command(CommandType type, string text, Connection connection, IRetryHandler retryHandler, int timeout)
		{
			_retryHandler = retryHandler ?? throw new ArgumentNullException("retryHandler");
			_command = new SqlCommand(text){CommandType = type};
			_connection = connection;
			// A timeout of 0 keeps the SqlCommand default rather than setting 0, so callers cannot
			// use 0 to ask for an unlimited wait.
			if( timeout != 0 )
				_command.CommandTimeout = timeout;
		}

		/// <summary>
		/// Builds a one-column table with the default column name, one row per item; a null or
		/// empty list still adds the parameter, as a table with no rows.
		/// </summary>
		private void AddListParameter<T>(List<T> values)
		{
			var table = new DataTable();
			table.Columns.Add();

			if (!Syrator.Collections.Generic.CollectionHelper.IsNullOrEmpty(values))
			{
				foreach (var item in values)
					table.Rows.Add(item);
			}

			AddParameter(SqlDbType.Structured, table);
		}

		public void AddDateTime2Parameter(DateTime value)
		{
			AddParameter(DbType.DateTime2, value);
		}

		public void AddParameter(bool value)
		{
			AddParameter(DbType.Boolean, value);
		}

		public void AddParameter(bool? value)
		{
			AddParameter(DbType.Boolean, value);
		}

		public void AddParameter(byte value)
		{
			AddParameter(DbType.Byte, value);
		}

		public void AddParameter(byte? value)
		{
			AddParameter(DbType.Byte, value);
		}

		public void AddParameter(byte[] value)
		{
			AddParameter(DbType.Binary, value);
		}

		public void AddParameter(List<byte> values)
		{
			AddListParameter(values);
		}

		public void AddParameter(DataTable value)
		{
			AddParameter(SqlDbType.Structured, value);
		}

		public void AddParameter(DateTime value)
		{
			// DateTime.MinValue acts as "no value" and is sent as NULL, so a real MinValue date
			// cannot be passed through this overload.
			var parameter = value == DateTime.MinValue ? DBNull.Value : (object)value;

			// SqlParameter.Value requires the data type be DateTime for System.Data.Linq.DataContext; however, System.Data.DbType works with Commands
			AddParameter(DbType.DateTime, parameter);
		}

		public void AddParameter(DateTime? value)
		{
			AddParameter(DbType.DateTime, value);
		}

		public void AddParameter(DateTimeOffset value)
		{
			AddParameter(DbType.DateTimeOffset, value);
		}

		public void AddParameter(DateTimeOffset? value)
		{
			AddParameter(DbType.DateTimeOffset, value);
		}

		public void AddParameter(decimal value)
		{
			// value of type decimal cannot be represented as SqlDbType.Decimal
			AddParameter(DbType.Decimal, (object)value);
		}

		public void AddParameter(decimal? value)
		{
			// value of type decimal cannot be represented as SqlDbType.Decimal
			AddParameter(DbType.Decimal, (object)value);
		}

		public void AddParameter(double value)
		{
			AddParameter(DbType.Double, value);
		}

		public void AddParameter(float value)
		{
			AddParameter(DbType.Single, value);
		}

		public void AddParameter(Guid value)
		{
			// Guid.Empty is likewise sent as NULL; the nullable overload sends NULL only for a
			// missing value.
			var parameter = value == Guid.Empty ? DBNull.Value : (object)value;

			// SqlParameter.Value requires the data type be Guid for System.Data.Linq.DataContext; however, System.Data.DbType works with Commands
			AddParameter(DbType.Guid, parameter);
		}

		public void AddParameter(Guid? value)
		{
			AddParameterNullable(DbType.Guid, value);
		}

		public void AddParameter(List<Guid> values)
		{
			AddListParameter(values);
		}

		public void AddParameter(int value)
		{
			AddParameter(DbType.Int32, value);
		}

		public void AddParameter(int? value)
		{
			AddParameter(DbType.Int32, value);
		}

		public void AddParameter(List<int> values)
		{
			AddListParameter(values);
		}

		public void AddParameter(long value)
		{
			AddParameter(DbType.Int64, value);
		}

		public void AddParameter(long? value)
		{
			AddParameter(DbType.Int64, value);
		}

		public void AddParameter(List<long> values)
		{
			AddListParameter(values);
		}

		public void AddParameter(short value)
		{
			AddParameter(DbType.Int16, value);
		}

		public void AddParameter(short? value)
		{
			AddParameterNullable(DbType.Int16, value);
		}

		public void AddParameter(string value)
		{
			AddParameter(DbType.String, value);
		}

		public void AddParameter(string paramName, string paramValue)
		{
			AddParameter(DbType.String, paramName, paramValue);
		}

		public void AddParameter(List<string> values)
		{
			AddListParameter(values);
		}

		public void AddParameter(TimeSpan value)
		{
			// Silverlight displayed a dialog box requesting updating Microsoft SqlClient Data Provider
			AddParameter(DbType.Time, (object)value);
		}

		/// <summary>
		/// The only overload that sets TypeName, needed when a structured parameter must name its
		/// server-side table type.
		/// </summary>
		public void AddParameter(SqlDbType type, string typeName, string parameterName, object paramValue)
		{
			var param = _command.CreateParameter();
			param.ParameterName = parameterName;
			param.SqlDbType = type;
			param.TypeName = typeName;
			param.Value = paramValue ?? DBNull.Value;
			_command.Parameters.Add(param);
		}

		private void AddParameter(DbType type, object value)
		{
			var param = _command.CreateParameter();
			param.DbType = type;
			param.Value = value ?? DBNull.Value;
			_command.Parameters.Add(param);
			// Parameters added through this path end up without a name; only the overloads that
			// take a name keep one.
			param.ParameterName = null;
		}

		private void AddParameter(DbType type, string parameterName, object paramValue)
		{
			var param = _command.CreateParameter();
			param.ParameterName = parameterName;
			param.DbType = type;
			param.Value = paramValue ?? DBNull.Value;
			_command.Parameters.Add(param);
		}

		private void AddParameter(SqlDbType type, object value)
		{
			var param = _command.CreateParameter();
			param.SqlDbType = type;
			param.Value = value ?? DBNull.Value;
			_command.Parameters.Add(param);
			param.ParameterName = null;
		}

		/// <summary>
		/// The caller picks the value that means NULL, e.g. AddParameterNull(-1, -1) sends NULL
		/// while AddParameterNull(5, -1) sends 5.
		/// </summary>
		public void AddParameterNull(int value, int nullValue)
		{
			AddParameter(DbType.Int32, value == nullValue ? DBNull.Value : (object)value);
		}

		public void AddParameterNull(long value, long nullValue)
		{
			AddParameter(DbType.Int64, value == nullValue ? DBNull.Value : (object)value);
		}

		private void AddParameterNullable<T>(DbType dbType, T? value) where T : struct
		{
			object parameter = value.HasValue ? value.Value : DBNull.Value;
			AddParameter(dbType, parameter);
		}

		internal static Command CreateCommand(string text, Connection connection, IRetryHandler retryHandler, int timeout)
		{
			return new Command(CommandType.Text, text, connection, retryHandler, timeout);
		}

		internal static Command CreateStoredProcedure(string name, Connection connection, IRetryHandler retryHandler, int timeout)
		{
			return new Command(CommandType.StoredProcedure, name, connection, retryHandler, timeout);
		}

		public void Dispose()
		{
			if (_command != null)
			{
				_command.Dispose();
				_command = null;
			}
		}

		public int ExecuteNonQuery()
		{
			// PreExecute must run first so that _command.Connection is set before its value is
			// handed to the retry handler, which would otherwise receive null.
			PreExecute();
			return _retryHandler.Do(_command.ExecuteNonQuery, _command.CommandText, _command.Connection);
		}

		public Reader ExecuteReader()
		{
			return ExecuteReader(CommandBehavior.Default);
		}

		public Reader ExecuteReader(CommandBehavior behavior)
		{
			PreExecute();

			// The lambda captures behavior so the retry handler can rerun the same call; the
			// resulting SqlDataReader is wrapped in a Reader.
			var reader = _retryHandler.Do(() => _command.ExecuteReader(behavior), _command.CommandText, _command.Connection);
			return new Reader(reader);
		}

		public T ExecuteScalar<T>()
		{
			// Casts the raw result directly, so a NULL result (DBNull) or a missing row (null)
			// fails the cast for value types.
			return (T)ExecuteScalar();
		}

		public T ExecuteScalarNull<T>()
		{
			// Maps both null and DBNull to default(T), e.g. 0 for int or null for string.
			var value = ExecuteScalar();
			if (value == null || value == DBNull.Value)
				return default(T);
			else
				return (T)value;
		}

		private object ExecuteScalar()
		{
			PreExecute();
			return _retryHandler.Do(_command.ExecuteScalar, _command.CommandText, _command.Connection);
		}

		private void PreExecute()
		{
			_command.Connection = _connection.UnderlyingConnection;
		}

		/// <summary>
		/// The index follows the order of the Add calls, the first being 0; unlike the Add methods,
		/// a null value is stored as given and not turned into DBNull.
		/// </summary>
		public void SetParameterValue(int index, object value)
		{
			_command.Parameters[index].Value = value;
		}
	}
}
