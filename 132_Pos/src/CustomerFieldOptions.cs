/*
 * Flags choosing which customer fields to prompt the user for, with binary and XML forms. The
 * constructor turns on EmailAddress and FirstName. Binary Read and Write use a fixed order that
 * differs from the order the properties are declared in. XML reads and writes each flag by name,
 * with a default matching its XmlSerializeDefault attribute.
 */
using Syrator.Foundation;

namespace Pos
{
	/// <summary>Customer fields to prompt for from the user.</summary>
	[System.Serializable]
	public class CustomerFieldOptions : ISerialize, IXmlSerialize
	{
		/// <summary>Constructor.</summary>
		public CustomerFieldOptions()
		{
			// Only these two flags start true here; every other flag keeps the bool default of
			// false until a read sets it.
			EmailAddress = true;
			FirstName = true;
		}

		#region Properties ...............................

		/// <summary>Prompt for birth date.</summary>
		[XmlSerializeDefault("false")]
		public bool BirthDate { get; set; }

		/// <summary>Prompt for address.</summary>
		[XmlSerializeDefault("false")]
		public bool Address { get; set; }

		/// <summary>Prompt for e-mail address.</summary>
		[XmlSerializeDefault("true")]
		public bool EmailAddress { get; set; }

		/// <summary>Prompt for first name.</summary>
		[XmlSerializeDefault("true")]
		public bool FirstName { get; set; }

		/// <summary>Prompt for gender.</summary>
		[XmlSerializeDefault("false")]
		public bool Gender { get; set; }

		/// <summary>Prompt for last name.</summary>
		[XmlSerializeDefault("false")]
		public bool LastName { get; set; }

		/// <summary>Prompt for payment information.</summary>
		[XmlSerializeDefault("true")]
		public bool Payments { get; set; }

		/// <summary>Prompt for phone number.</summary>
		[XmlSerializeDefault("false")]
		public bool PhoneNumber { get; set; }
		
		#endregion

        #region isUSBin Memory Methods ...................

        void ISerialize.Read(IReader reader)
        {
            // The binary order is FirstName, LastName, Address, PhoneNumber, EmailAddress,
            // BirthDate, Gender, Payments, not the declaration order. Write must keep this same
            // order or values land in the wrong flags.
            FirstName = reader.ReadBoolean();
            LastName = reader.ReadBoolean();
            Address = reader.ReadBoolean();
            PhoneNumber = reader.ReadBoolean();
            EmailAddress = reader.ReadBoolean();
            BirthDate = reader.ReadBoolean();
            Gender = reader.ReadBoolean();
            Payments = reader.ReadBoolean();
        }

        void ISerialize.Write(IWriter writer)
        {
            // Must stay in step with the binary Read sequence above, one boolean per flag.
            writer.WriteBoolean(FirstName);
            writer.WriteBoolean(LastName);
            writer.WriteBoolean(Address);
            writer.WriteBoolean(PhoneNumber);
            writer.WriteBoolean(EmailAddress);
            writer.WriteBoolean(BirthDate);
            writer.WriteBoolean(Gender);
            writer.WriteBoolean(Payments);
        }

        #endregion

        #region Xml Methods ................................

        void IXmlSerialize.Read(IXmlReader reader)
        {
            // The defaults here are true for FirstName, EmailAddress and Payments and false for
            // the rest, matching the attributes and the defaults Write passes.
            FirstName = reader.ReadBoolean("FirstName", true);
            LastName = reader.ReadBoolean("LastName", false);
            Address = reader.ReadBoolean("Address", false);
            PhoneNumber = reader.ReadBoolean("PhoneNumber", false);
            EmailAddress = reader.ReadBoolean("EmailAddress", true);
            BirthDate = reader.ReadBoolean("BirthDate", false);
            Gender = reader.ReadBoolean("Gender", false);
            Payments = reader.ReadBoolean("Payments", true);
        }

        void IXmlSerialize.Write(IXmlWriter writer)
        {
            // Uses the same per-flag defaults as the XML Read, so both sides agree.
            writer.WriteBoolean("FirstName", FirstName, true);
            writer.WriteBoolean("LastName", LastName, false);
            writer.WriteBoolean("Address", Address, false);
            writer.WriteBoolean("PhoneNumber", PhoneNumber, false);
            writer.WriteBoolean("EmailAddress", EmailAddress, true);
            writer.WriteBoolean("BirthDate", BirthDate, false);
            writer.WriteBoolean("Gender", Gender, false);
            writer.WriteBoolean("Payments", Payments, true);
        }

        #endregion
	}
}
