using System;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Describes the settings for a group.
	/// </summary>
	[Serializable]
	public class GroupSettings : GroupClientSettings, ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Stamped into new instances; XML written with no version reads as 0, marking documents
		/// from before versioning.
		/// </summary>
		public const int CurrentFormatVersion = 2;

		/// <summary>
		/// Stored format version, used to offer forward compatibility with new preferences that are not specified in the
		/// deployed version. Will be increased as new preferences gets added.
		/// </summary>
		[XmlSerializeDefault("0")]
		public int FormatVersion { get; set; }

		/// <summary>
		/// The guid of the group that this object represents.
		/// </summary>
		[XmlSerializeIgnore]
		public Guid GroupId { get; set; }

		/// <summary>
		/// Binary only; the XML methods neither read nor write location groups, so they keep their
		/// current value there.
		/// </summary>
		[XmlSerializeIgnore]
		public LocationGroups LocationGroups { get; set; }

		public LoyaltySettings Loyalty { get; set; }

		/// <summary>
		/// Settings for the group's password policy.
		/// </summary>
		public PasswordPolicySettings PasswordPolicy { get; set; }

		public ScheduledReportSets ScheduledReportSets { get; set; }


		/// <summary>
		/// Settings for upgrading POS.
		/// </summary>
		public GroupUpgradeSettings Upgrade { get; set; }

		/// <summary>
		/// The URL to access DataCentral.
		/// </summary>
		public DataCentralURLSettings DataCentralURL { get; set; }

		/// <summary>
		/// Creates a new instance of the settings for a group.
		/// </summary>
		public GroupSettings()
		{
			FormatVersion = CurrentFormatVersion;
			LocationGroups = new LocationGroups();
			Loyalty = new LoyaltySettings();
			PasswordPolicy = new PasswordPolicySettings();
			ScheduledReportSets = new ScheduledReportSets();
			Upgrade = new GroupUpgradeSettings();
			DataCentralURL = new DataCentralURLSettings();
		}

		#region ISerialize
		/// <summary>
		/// Base fields come first in both formats, so the base layout must stay in step with this
		/// class.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			base.Read(reader);
			FormatVersion = reader.ReadInt32();
			GroupId = reader.ReadGuid();
			LocationGroups = reader.ReadObject<LocationGroups>();
			Loyalty = reader.ReadObject<LoyaltySettings>();
			PasswordPolicy = reader.ReadObject<PasswordPolicySettings>();
			ScheduledReportSets = reader.ReadObject<ScheduledReportSets>();
			Upgrade = reader.ReadObject<GroupUpgradeSettings>();
			DataCentralURL = reader.ReadObject<DataCentralURLSettings>();
		}

		void ISerialize.Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(FormatVersion);
			writer.WriteGuid(GroupId);
			writer.WriteObject(LocationGroups);
			writer.WriteObject(Loyalty);
			writer.WriteObject(PasswordPolicy);
			writer.WriteObject(ScheduledReportSets);
			writer.WriteObject(Upgrade);
			writer.WriteObject(DataCentralURL);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			base.Read(reader);
			// Defaults to 0, not CurrentFormatVersion, so an absent element reads as the oldest
			// format.
			FormatVersion = reader.ReadInt32(nameof(FormatVersion), 0);
			Loyalty = reader.ReadObject(nameof(Loyalty), Loyalty);
			PasswordPolicy = reader.ReadObject(nameof(PasswordPolicy), PasswordPolicy);
			// Entries are keyed by each set's Id; the current dictionary is passed as the
			// fallback.
			ScheduledReportSets = reader.ReadObjectDictionary(nameof(ScheduledReportSets), "ScheduledReportSet", (ScheduledReportSet k) => k.Id, ScheduledReportSets);
			Upgrade = reader.ReadObject(nameof(Upgrade), Upgrade);
			DataCentralURL = reader.ReadObject(nameof(DataCentralURL), DataCentralURL);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			base.Write(writer);
			// The final 0 is passed alongside the value, in line with the XmlSerializeDefault("0")
			// attribute on the property.
			writer.WriteInt32(nameof(FormatVersion), FormatVersion, 0);
			writer.WriteObject(nameof(Loyalty), Loyalty);
			writer.WriteObject(nameof(PasswordPolicy), PasswordPolicy);
			writer.WriteObjectDictionary(nameof(ScheduledReportSets), "ScheduledReportSet", ScheduledReportSets);
			writer.WriteObject(nameof(Upgrade), Upgrade);
			writer.WriteObject(nameof(DataCentralURL), DataCentralURL);
		}
		#endregion
	}
}
