/*
 * Turns legacy database names from the name provider into connection strings that keep every
 * setting of the global connection string and change only the initial catalog. Group and location
 * strings each live in a dictionary that Lazy fills in bulk from the provider on first use. A
 * later miss asks the provider for that single id and stores the answer, and one lock guards both
 * dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Syrator.Data.Legacy
{
	/// <summary>
	/// See <see cref="ILegacyDatabaseConnectionStringFactory"/>.
	/// </summary>
	public class LegacyDatabaseConnectionStringFactory : ILegacyDatabaseConnectionStringFactory
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public LegacyDatabaseConnectionStringFactory(ILegacyDatabaseNameProvider legacyDatabaseNameProvider)
		{
			_legacyDatabaseNameProvider = legacyDatabaseNameProvider ?? throw new ArgumentNullException(nameof(legacyDatabaseNameProvider));
			// Neither bulk load runs here; each happens on the first lookup of its kind, inside
			// the lock.
			_groupDatabaseConnectionStrings = new Lazy<Dictionary<Guid, string>>(InitializeGroupDatabaseConnectionStrings);
			_locationDatabaseConnectionStrings = new Lazy<Dictionary<Guid, string>>(InitializeLocationDatabaseConnectionStrings);
		}



		private readonly Lazy<Dictionary<Guid, string>> _groupDatabaseConnectionStrings;
		private readonly Lazy<Dictionary<Guid, string>> _locationDatabaseConnectionStrings;
		private readonly ILegacyDatabaseNameProvider _legacyDatabaseNameProvider;

		private readonly object _lockObject = new object();



		private Dictionary<Guid, string> GroupDatabaseConnectionStrings => _groupDatabaseConnectionStrings.Value;
		private Dictionary<Guid, string> LocationDatabaseConnectionStrings => _locationDatabaseConnectionStrings.Value;



		private SqlConnectionStringBuilder CreateBuilder()
		{
			// A fresh builder per call keeps one caller's catalog change out of another caller's
			// string.
			return new SqlConnectionStringBuilder(_legacyDatabaseNameProvider.GlobalDatabaseConnectionString);
		}

		/// <inheritdoc />
		public string GetGlobalDatabaseConnectionString()
		{
			return _legacyDatabaseNameProvider.GlobalDatabaseConnectionString;
		}

		/// <inheritdoc />
		public string GetGroupDatabaseConnectionString(Guid groupId)
		{
			// Reads and writes below both take the lock.
			string result;
			bool found;
			lock (_lockObject)
			{
				found = GroupDatabaseConnectionStrings.TryGetValue(groupId, out result);
			}
			if (!found)
			{
				// The provider is queried outside the lock, so two threads missing the same id can
				// both query it, and the later write wins.
				var databaseName = _legacyDatabaseNameProvider.GetGroupDatabaseName(groupId);
				if (databaseName != null)
				{
					var builder = CreateBuilder();
					builder.InitialCatalog = databaseName;
					result = builder.ToString();
				}
				lock (_lockObject)
				{
					// Null is stored as well, so an unknown group keeps throwing on later calls
					// without another provider lookup.
					GroupDatabaseConnectionStrings[groupId] = result;
				}
			}

			if (result == null)
			{
				// The id travels in the exception's Data so callers can log which group was
				// missing.
				throw new ArgumentException("Group not found.") { Data = { { "groupId", groupId }} };
			}

			return result;
		}

		/// <inheritdoc />
		public string GetLocationDatabaseConnectionString(Guid locationId)
		{
			string result;
			bool found;
			lock (_lockObject)
			{
				found = LocationDatabaseConnectionStrings.TryGetValue(locationId, out result);
			}
			if (!found)
			{
				var databaseName = _legacyDatabaseNameProvider.GetLocationDatabaseName(locationId);
				if (databaseName != null)
				{
					var builder = CreateBuilder();
					builder.InitialCatalog = databaseName;
					result = builder.ToString();
				}
				lock (_lockObject)
				{
					// As for groups, a null result is cached here and throws on every later call
					// for that location.
					LocationDatabaseConnectionStrings[locationId] = result;
				}
			}

			if (result == null)
			{
				throw new ArgumentException("Location not found.") { Data = { { "locationId", locationId }} };
			}

			return result;
		}

		private Dictionary<Guid, string> InitializeConnectionStrings(IDictionary<Guid, string> databaseNames)
		{
			var connectionStrings = new Dictionary<Guid, string>();
			// One builder serves the whole loop because only InitialCatalog changes per entry, so
			// a global string with catalog Main and names {a: A1, b: B1} yields two strings that
			// differ only in Initial Catalog=A1 and Initial Catalog=B1.
			var builder = CreateBuilder();
			foreach (var kvp in databaseNames)
			{
				builder.InitialCatalog = kvp.Value;
				connectionStrings[kvp.Key] = builder.ToString();
			}
			return connectionStrings;
		}

		private Dictionary<Guid, string> InitializeGroupDatabaseConnectionStrings()
		{
			return InitializeConnectionStrings(_legacyDatabaseNameProvider.GetGroupDatabaseNames());
		}

		private Dictionary<Guid, string> InitializeLocationDatabaseConnectionStrings()
		{
			return InitializeConnectionStrings(_legacyDatabaseNameProvider.GetLocationDatabaseNames());
		}
	}
}
