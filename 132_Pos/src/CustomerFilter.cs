/*
 * Holds the criteria for a customer report: date ranges, id and location lists, zip codes and
 * email addresses, gender and opt-in flags, and a set of FilterBy switches. The constructor leaves
 * every collection non-null and every gender and opt-in flag true. There are two encodings. The
 * binary form through ISerialize is positional, so Read must consume fields in exactly the order
 * Write emits them. The XML form through IXmlSerialize uses named elements, passes a fallback
 * value for each one and covers only a subset of the fields.
 */
using System;
using System.Collections.Generic;
using Syrator;
using Syrator.Foundation;

namespace Pos
{
	/// <summary>
	/// Customer report filter.
	/// </summary>
	[Serializable]
	public class CustomerFilter : ISerialize, IXmlSerialize
	{
		public DateRange OrderDateRange { get; set; }

		public IdList OrderItemIds { get; set; }

		public IdList LoyaltyCardIds { get; set; }

		public DateRange BirthdayDateRange { get; set; }

		public DateRange SignUpDateRange { get; set; }

		public List<String> ZipCodes { get; set; }

		public GuidList PreferredLocationIds { get; set; }

		public GuidList SignUpLocationIds { get; set; }

		public List<String> EmailAddresses { get; set; }

		public IdList SurveyIdsTaken { get; set; }

		public IdList SurveyIdsNotTaken { get; set; }

		/// <summary>
		/// The gender and opt-in flags are written to XML with false as their default, matching
		/// this attribute, yet the constructor starts all of them at true.
		/// </summary>
		[XmlSerializeDefault("false")]
		public bool GenderMale { get; set; }

		[XmlSerializeDefault("false")]
		public bool GenderFemale { get; set; }

		[XmlSerializeDefault("false")]
		public bool GenderNone { get; set; }

		[XmlSerializeDefault("false")]
		public bool EmailOptIn { get; set; }

		[XmlSerializeDefault("false")]
		public bool PostalOptIn { get; set; }

		[XmlSerializeDefault("false")]
		public bool TextOptIn { get; set; }

		/// <summary>
		/// Nothing in this class reads the FilterBy switches. They are only stored and serialized
		/// alongside the criteria.
		/// </summary>
		public bool FilterByOrderDateRange { get; set; }

		public bool FilterByOrderItemIds { get; set; }

		public bool FilterByLoyaltyCardIds { get; set; }

		public bool FilterByBirthdayDateRange { get; set; }

		public bool FilterBySignUpDateRange { get; set; }

		public bool FilterByZipCodes { get; set; }

		public bool FilterByPreferredLocationIds { get; set; }

		public bool FilterBySignUpLocationIds { get; set; }

		public bool FilterByGenders { get; set; }

		public bool FilterByCustomerStatus { get; set; }

		public bool FilterByEmailAddress { get; set; }

		public bool FilterBySurveysTaken { get; set; }

		public bool FilterBySurveysNotTaken { get; set; }

		/// <summary>
		/// Creates a fresh empty instance for every list and range, so both Write methods can count
		/// and enumerate them without null checks. It sets all six gender and opt-in flags to true,
		/// the opposite of their XML default.
		/// </summary>
		public CustomerFilter()
		{
			this.OrderDateRange = new DateRange();
			this.OrderItemIds = new IdList();
			this.LoyaltyCardIds = new IdList();
			this.BirthdayDateRange = new DateRange();
			this.SignUpDateRange = new DateRange();
			this.ZipCodes = new List<String>();
			this.EmailAddresses = new List<String>();
			this.PreferredLocationIds = new GuidList();
			this.SignUpLocationIds = new GuidList();
			this.SurveyIdsNotTaken = new IdList();
			this.SurveyIdsTaken = new IdList();
			this.GenderMale = true;
			this.GenderFemale = true;
			this.GenderNone = true;
			this.EmailOptIn = true;
			this.PostalOptIn = true;
			this.TextOptIn = true;
		}

		/// <summary>
		/// Reads the binary stream by position: five nested objects, each string list as an Int32
		/// count followed by that many strings, two location lists, two survey lists, six flags,
		/// then thirteen switches. Any change here needs the same change at the same position in
		/// Write, or every later field is misread.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			this.OrderDateRange = reader.ReadObject<DateRange>();
			this.OrderItemIds = reader.ReadObject<IdList>();
			this.LoyaltyCardIds = reader.ReadObject<IdList>();
			this.BirthdayDateRange = reader.ReadObject<DateRange>();
			this.SignUpDateRange = reader.ReadObject<DateRange>();

			// This is the count prefix from Write. For example, a count of 2 followed by two
			// strings restores a two-item list. A negative count makes the List constructor throw
			// ArgumentOutOfRangeException.
			Int32 zipCodesCount = reader.ReadInt32();
			this.ZipCodes = new List<String>(zipCodesCount);

			for (Int32 i = 0; i < zipCodesCount; i++)
			{
				String zipCode = reader.ReadString();
				this.ZipCodes.Add(zipCode);
			}

			this.PreferredLocationIds = reader.ReadObject<GuidList>();
			this.SignUpLocationIds = reader.ReadObject<GuidList>();

			// The email addresses use the same count-then-strings layout as the zip codes.
			Int32 emailAddressesCount = reader.ReadInt32();
			this.EmailAddresses = new List<String>(emailAddressesCount);

			for (Int32 i = 0; i < emailAddressesCount; i++)
			{
				String emailAddress = reader.ReadString();
				this.EmailAddresses.Add(emailAddress);
			}

			this.SurveyIdsTaken = reader.ReadObject<IdList>();
			this.SurveyIdsNotTaken = reader.ReadObject<IdList>();

			// The six flags come in the order male, female, none, email, postal, text. The
			// thirteen switches follow in their declaration order.
			this.GenderMale = reader.ReadBoolean();
			this.GenderFemale = reader.ReadBoolean();
			this.GenderNone = reader.ReadBoolean();
			this.EmailOptIn = reader.ReadBoolean();
			this.PostalOptIn = reader.ReadBoolean();
			this.TextOptIn = reader.ReadBoolean();

			this.FilterByOrderDateRange = reader.ReadBoolean();
			this.FilterByOrderItemIds = reader.ReadBoolean();
			this.FilterByLoyaltyCardIds = reader.ReadBoolean();
			this.FilterByBirthdayDateRange = reader.ReadBoolean();
			this.FilterBySignUpDateRange = reader.ReadBoolean();
			this.FilterByZipCodes = reader.ReadBoolean();
			this.FilterByPreferredLocationIds = reader.ReadBoolean();
			this.FilterBySignUpLocationIds = reader.ReadBoolean();
			this.FilterByGenders = reader.ReadBoolean();
			this.FilterByCustomerStatus = reader.ReadBoolean();
			this.FilterByEmailAddress = reader.ReadBoolean();
			this.FilterBySurveysTaken = reader.ReadBoolean();
			this.FilterBySurveysNotTaken = reader.ReadBoolean();
		}

		/// <summary>
		/// Mirrors the binary Read field for field. If either string list is set to null after
		/// construction, this method throws NullReferenceException at its Count.
		/// </summary>
		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObject(this.OrderDateRange);
			writer.WriteObject(this.OrderItemIds);
			writer.WriteObject(this.LoyaltyCardIds);
			writer.WriteObject(this.BirthdayDateRange);
			writer.WriteObject(this.SignUpDateRange);
			// The count goes first so Read can size the list and know how many strings follow.
			writer.WriteInt32(this.ZipCodes.Count);

			foreach (String zipCode in this.ZipCodes)
			{
				writer.WriteString(zipCode);
			}

			writer.WriteObject(this.PreferredLocationIds);
			writer.WriteObject(this.SignUpLocationIds);
			writer.WriteInt32(this.EmailAddresses.Count);

			foreach (String emailAddress in this.EmailAddresses)
			{
				writer.WriteString(emailAddress);
			}

			writer.WriteObject(this.SurveyIdsTaken);
			writer.WriteObject(this.SurveyIdsNotTaken);
			// From here on, each boolean takes one call and these calls must stay in step with
			// Read.
			writer.WriteBoolean(this.GenderMale);
			writer.WriteBoolean(this.GenderFemale);
			writer.WriteBoolean(this.GenderNone);
			writer.WriteBoolean(this.EmailOptIn);
			writer.WriteBoolean(this.PostalOptIn);
			writer.WriteBoolean(this.TextOptIn);
			writer.WriteBoolean(this.FilterByOrderDateRange);
			writer.WriteBoolean(this.FilterByOrderItemIds);
			writer.WriteBoolean(this.FilterByLoyaltyCardIds);
			writer.WriteBoolean(this.FilterByBirthdayDateRange);
			writer.WriteBoolean(this.FilterBySignUpDateRange);
			writer.WriteBoolean(this.FilterByZipCodes);
			writer.WriteBoolean(this.FilterByPreferredLocationIds);
			writer.WriteBoolean(this.FilterBySignUpLocationIds);
			writer.WriteBoolean(this.FilterByGenders);
			writer.WriteBoolean(this.FilterByCustomerStatus);
			writer.WriteBoolean(this.FilterByEmailAddress);
			writer.WriteBoolean(this.FilterBySurveysTaken);
			writer.WriteBoolean(this.FilterBySurveysNotTaken);
		}

		/// <summary>
		/// Reads named elements. Most fields pass their current value as the fallback, so a missing
		/// element keeps what the constructor or an earlier read set. SurveyIdsTaken,
		/// SurveyIdsNotTaken, FilterBySurveysTaken and FilterBySurveysNotTaken are not read here
		/// and keep their existing values.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			this.OrderDateRange = reader.ReadObject<DateRange>("OrderDateRange", this.OrderDateRange);
			// Takes the container element name and the per-item element name. This pair must match
			// the one the XML Write passes.
			this.OrderItemIds = reader.ReadInt32List<IdList>("OrderItemIds", "OrderItemId", this.OrderItemIds);
			this.LoyaltyCardIds = reader.ReadInt32List<IdList>("LoyaltyCardIds", "LoyaltyCardId", this.LoyaltyCardIds);
			this.BirthdayDateRange = reader.ReadObject<DateRange>("BirthdayDateRange", this.BirthdayDateRange);
			this.SignUpDateRange = reader.ReadObject<DateRange>("SignUpDateRange", this.SignUpDateRange);
			this.ZipCodes = reader.ReadStringList<List<String>>("ZipCodes", "ZipCode", this.ZipCodes);
			this.PreferredLocationIds = reader.ReadObject<GuidList>("PreferredLocationIds", this.PreferredLocationIds);
			this.SignUpLocationIds = reader.ReadObject<GuidList>("SignUpLocationIds", this.SignUpLocationIds);
			// The item element name EmailAddresse must match the name used in the XML Write
			// exactly. Changing one without the other loses the list on read.
			this.EmailAddresses = reader.ReadStringList<List<String>>("EmailAddresses", "EmailAddresse", this.EmailAddresses);
			// Unlike the other fields, these six use a fixed false as their fallback. XML that
			// lacks these elements therefore turns off flags the constructor set to true.
			this.GenderMale = reader.ReadBoolean("GenderMale", false);
			this.GenderFemale = reader.ReadBoolean("GenderFemale", false);
			this.GenderNone = reader.ReadBoolean("GenderNone", false);
			this.EmailOptIn = reader.ReadBoolean("EmailOptIn", false);
			this.PostalOptIn = reader.ReadBoolean("PostalOptIn", false);
			this.TextOptIn = reader.ReadBoolean("TextOptIn", false);
			// Each switch falls back to its current value, false for a newly constructed filter.
			this.FilterByOrderDateRange = reader.ReadBoolean("FilterByOrderDateRange", this.FilterByOrderDateRange);
			this.FilterByOrderItemIds = reader.ReadBoolean("FilterByOrderItemIds", this.FilterByOrderItemIds);
			this.FilterByLoyaltyCardIds = reader.ReadBoolean("FilterByLoyaltyCardIds", this.FilterByLoyaltyCardIds);
			this.FilterByBirthdayDateRange = reader.ReadBoolean("FilterByBirthdayDateRange", this.FilterByBirthdayDateRange);
			this.FilterBySignUpDateRange = reader.ReadBoolean("FilterBySignUpDateRange", this.FilterBySignUpDateRange);
			this.FilterByZipCodes = reader.ReadBoolean("FilterByZipCodes", this.FilterByZipCodes);
			this.FilterByPreferredLocationIds = reader.ReadBoolean("FilterByPreferredLocationIds", this.FilterByPreferredLocationIds);
			this.FilterBySignUpLocationIds = reader.ReadBoolean("FilterBySignUpLocationIds", this.FilterBySignUpLocationIds);
			this.FilterByGenders = reader.ReadBoolean("FilterByGenders", this.FilterByGenders);
			this.FilterByCustomerStatus = reader.ReadBoolean("FilterByCustomerStatus", this.FilterByCustomerStatus);
			this.FilterByEmailAddress = reader.ReadBoolean("FilterByEmailAddress", this.FilterByEmailAddress);
		}

		/// <summary>
		/// Writes the same element names the XML Read expects. The survey lists and survey switches
		/// are not written, so they survive only the binary form.
		/// </summary>
		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObject("OrderDateRange", this.OrderDateRange);
			writer.WriteInt32List("OrderItemIds", "OrderItemId", this.OrderItemIds);
			writer.WriteInt32List("LoyaltyCardIds", "LoyaltyCardId", this.LoyaltyCardIds);
			writer.WriteObject("BirthdayDateRange", this.BirthdayDateRange);
			writer.WriteObject("SignUpDateRange", this.SignUpDateRange);
			writer.WriteStringList("ZipCodes", "ZipCode", this.ZipCodes);
			writer.WriteObject("PreferredLocationIds", this.PreferredLocationIds);
			writer.WriteObject("SignUpLocationIds", this.SignUpLocationIds);
			writer.WriteStringList("EmailAddresses", "EmailAddresse", this.EmailAddresses);
			// The trailing false is the default value for these six flags, matching their
			// XmlSerializeDefault attribute.
			writer.WriteBoolean("GenderMale", this.GenderMale, false);
			writer.WriteBoolean("GenderFemale", this.GenderFemale, false);
			writer.WriteBoolean("GenderNone", this.GenderNone, false);
			writer.WriteBoolean("EmailOptIn", this.EmailOptIn, false);
			writer.WriteBoolean("PostalOptIn", this.PostalOptIn, false);
			writer.WriteBoolean("TextOptIn", this.TextOptIn, false);
			writer.WriteBoolean("FilterByOrderDateRange", this.FilterByOrderDateRange);
			writer.WriteBoolean("FilterByOrderItemIds", this.FilterByOrderItemIds);
			writer.WriteBoolean("FilterByLoyaltyCardIds", this.FilterByLoyaltyCardIds);
			writer.WriteBoolean("FilterByBirthdayDateRange", this.FilterByBirthdayDateRange);
			writer.WriteBoolean("FilterBySignUpDateRange", this.FilterBySignUpDateRange);
			writer.WriteBoolean("FilterByZipCodes", this.FilterByZipCodes);
			writer.WriteBoolean("FilterByPreferredLocationIds", this.FilterByPreferredLocationIds);
			writer.WriteBoolean("FilterBySignUpLocationIds", this.FilterBySignUpLocationIds);
			writer.WriteBoolean("FilterByGenders", this.FilterByGenders);
			writer.WriteBoolean("FilterByCustomerStatus", this.FilterByCustomerStatus);
			writer.WriteBoolean("FilterByEmailAddress", this.FilterByEmailAddress);
		}
	}
}
