/*
 * Holds the URL and private key for each of several internal web services: changeset, customer,
 * location status, ordering, settings and upgrade. The upgrade service also has a client id. The
 * constructor gives every property a localhost URL or a fixed key string. Binary and XML forms
 * carry the same thirteen values in the same order. That order follows declaration order except
 * for the upgrade trio, where the URL precedes the client id and key. Binary fields are
 * positional, so reordering either Read or Write alone shifts every later value.
 */
using System;
using Syrator.Foundation;

namespace Pos.Global.Settings
{
	[Serializable]
	public class InternalWebServiceSettings : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// All thirteen properties are marked [SerializeNull] and go through
		/// ReadStringNull/WriteStringNull, so any of them may be null in the binary stream.
		/// </summary>
		[SerializeNull]
		public string ChangesetServicePrivateKey { get; set; }

		[SerializeNull]
		public string ChangesetServiceUrl { get; set; }

		[SerializeNull]
		public string CustomerServicePrivateKey { get; set; }

		[SerializeNull]
		public string CustomerServiceUrl { get; set; }

		[SerializeNull]
		public string LocationStatusServicePrivateKey { get; set; }

		[SerializeNull]
		public string LocationStatusServiceUrl { get; set; }

		[SerializeNull]
		public string OrderingServicePrivateKey { get; set; }

		[SerializeNull]
		public string OrderingServiceUrl { get; set; }

		[SerializeNull]
		public string SettingsServicePrivateKey { get; set; }

		[SerializeNull]
		public string SettingsServiceUrl { get; set; }

		/// <summary>
		/// The upgrade service is the only one with a client id in addition to its URL and private
		/// key.
		/// </summary>
		[SerializeNull]
		public string UpgradeServiceClientId { get; set; }

		[SerializeNull]
		public string UpgradeServicePrivateKey { get; set; }

		[SerializeNull]
		public string UpgradeServiceUrl { get; set; }

		/// <summary>
		/// These defaults exist before any Read runs. In the XML path, each ReadString call
		/// receives them as its second argument. The binary path overwrites all thirteen
		/// unconditionally.
		/// </summary>
		public InternalWebServiceSettings()
		{
			ChangesetServicePrivateKey = "changesetService_privateKey";
			ChangesetServiceUrl = "http://localhost/changesetService";
			CustomerServicePrivateKey = "customerService_privateKey";
			CustomerServiceUrl = "http://localhost/customerService";
			LocationStatusServicePrivateKey = "locationStatusService_privateKey";
			LocationStatusServiceUrl = "http://localhost/locationStatusService";
			OrderingServicePrivateKey = "orderingService_privateKey";
			OrderingServiceUrl = "http://localhost/orderingService";
			SettingsServicePrivateKey = "settingsService_privateKey";
			SettingsServiceUrl = "http://localhost/settingsService";
			UpgradeServiceClientId = "upgService_clientId";
			UpgradeServicePrivateKey = "upgService_privateKey";
			UpgradeServiceUrl = "http://localhost/upgService";
		}

		/// <summary>
		/// This sequence is the binary contract. The first ten values pair key then URL for each
		/// service. The last three are upgrade URL, client id and private key.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			ChangesetServicePrivateKey = reader.ReadStringNull();
			ChangesetServiceUrl = reader.ReadStringNull();
			CustomerServicePrivateKey = reader.ReadStringNull();
			CustomerServiceUrl = reader.ReadStringNull();
			LocationStatusServicePrivateKey = reader.ReadStringNull();
			LocationStatusServiceUrl = reader.ReadStringNull();
			OrderingServicePrivateKey = reader.ReadStringNull();
			OrderingServiceUrl = reader.ReadStringNull();
			SettingsServicePrivateKey = reader.ReadStringNull();
			SettingsServiceUrl = reader.ReadStringNull();
			// Here the upgrade URL is read before the client id and key, unlike the property
			// declarations above. Write puts it in the same position.
			UpgradeServiceUrl = reader.ReadStringNull();
			UpgradeServiceClientId = reader.ReadStringNull();
			UpgradeServicePrivateKey = reader.ReadStringNull();
		}

		/// <summary>
		/// Must stay in lockstep with Read above, value for value, including the upgrade URL placed
		/// before the client id.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteStringNull(ChangesetServicePrivateKey);
			writer.WriteStringNull(ChangesetServiceUrl);
			writer.WriteStringNull(CustomerServicePrivateKey);
			writer.WriteStringNull(CustomerServiceUrl);
			writer.WriteStringNull(LocationStatusServicePrivateKey);
			writer.WriteStringNull(LocationStatusServiceUrl);
			writer.WriteStringNull(OrderingServicePrivateKey);
			writer.WriteStringNull(OrderingServiceUrl);
			writer.WriteStringNull(SettingsServicePrivateKey);
			writer.WriteStringNull(SettingsServiceUrl);
			writer.WriteStringNull(UpgradeServiceUrl);
			writer.WriteStringNull(UpgradeServiceClientId);
			writer.WriteStringNull(UpgradeServicePrivateKey);
		}

		/// <summary>
		/// Each call names the element after the property and passes the current value. That value
		/// is the constructor default unless something set it earlier.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			ChangesetServicePrivateKey = reader.ReadString(nameof(ChangesetServicePrivateKey), ChangesetServicePrivateKey);
			ChangesetServiceUrl = reader.ReadString(nameof(ChangesetServiceUrl), ChangesetServiceUrl);
			CustomerServicePrivateKey = reader.ReadString(nameof(CustomerServicePrivateKey), CustomerServicePrivateKey);
			CustomerServiceUrl = reader.ReadString(nameof(CustomerServiceUrl), CustomerServiceUrl);
			LocationStatusServicePrivateKey = reader.ReadString(nameof(LocationStatusServicePrivateKey), LocationStatusServicePrivateKey);
			LocationStatusServiceUrl = reader.ReadString(nameof(LocationStatusServiceUrl), LocationStatusServiceUrl);
			OrderingServicePrivateKey = reader.ReadString(nameof(OrderingServicePrivateKey), OrderingServicePrivateKey);
			OrderingServiceUrl = reader.ReadString(nameof(OrderingServiceUrl), OrderingServiceUrl);
			SettingsServicePrivateKey = reader.ReadString(nameof(SettingsServicePrivateKey), SettingsServicePrivateKey);
			SettingsServiceUrl = reader.ReadString(nameof(SettingsServiceUrl), SettingsServiceUrl);
			// Keeps the same upgrade ordering as the binary form: URL, then client id, then key.
			UpgradeServiceUrl = reader.ReadString(nameof(UpgradeServiceUrl), UpgradeServiceUrl);
			UpgradeServiceClientId = reader.ReadString(nameof(UpgradeServiceClientId), UpgradeServiceClientId);
			UpgradeServicePrivateKey = reader.ReadString(nameof(UpgradeServicePrivateKey), UpgradeServicePrivateKey);
		}

		/// <summary>
		/// Element names come from nameof, so renaming a property changes the XML element it maps
		/// to.
		/// </summary>
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString(nameof(ChangesetServicePrivateKey), ChangesetServicePrivateKey);
			writer.WriteString(nameof(ChangesetServiceUrl), ChangesetServiceUrl);
			writer.WriteString(nameof(CustomerServicePrivateKey), CustomerServicePrivateKey);
			writer.WriteString(nameof(CustomerServiceUrl), CustomerServiceUrl);
			writer.WriteString(nameof(LocationStatusServicePrivateKey), LocationStatusServicePrivateKey);
			writer.WriteString(nameof(LocationStatusServiceUrl), LocationStatusServiceUrl);
			writer.WriteString(nameof(OrderingServicePrivateKey), OrderingServicePrivateKey);
			writer.WriteString(nameof(OrderingServiceUrl), OrderingServiceUrl);
			writer.WriteString(nameof(SettingsServicePrivateKey), SettingsServicePrivateKey);
			writer.WriteString(nameof(SettingsServiceUrl), SettingsServiceUrl);
			writer.WriteString(nameof(UpgradeServiceUrl), UpgradeServiceUrl);
			writer.WriteString(nameof(UpgradeServiceClientId), UpgradeServiceClientId);
			writer.WriteString(nameof(UpgradeServicePrivateKey), UpgradeServicePrivateKey);
		}
	}
}
