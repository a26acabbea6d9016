/*
 * Settings object holding seven on/off flags for the account fields a loyalty lookup may search
 * by. Each flag is serialized two ways: as a data contract member, and through the Read and Write
 * overrides. Those overrides handle the base data first and then the seven booleans in one fixed
 * order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// Which account fields a loyalty account lookup may search by.
	/// </summary>
	[DataContract]
	public class AccountSearchableFields : SettingsObject
	{
		/// <summary>
		/// All flags start false, so a new instance allows searching by no field.
		/// </summary>
		bool _cardNumber;
		bool _emailAddress;
		bool _firstName;
		bool _lastName;
		bool _phoneNumber;
		bool _postalCode;
		bool _username;

		[DataMember]
		public bool CardNumber
		{
			get { return _cardNumber; }
			set { SetProperty(ref _cardNumber, value); }
		}

		[DataMember]
		public bool EmailAddress
		{
			get { return _emailAddress; }
			set { SetProperty(ref _emailAddress, value); }
		}

		[DataMember]
		public bool FirstName
		{
			get { return _firstName; }
			set { SetProperty(ref _firstName, value); }
		}

		[DataMember]
		public bool LastName
		{
			get { return _lastName; }
			set { SetProperty(ref _lastName, value); }
		}

		[DataMember]
		public bool PhoneNumber
		{
			get { return _phoneNumber; }
			set { SetProperty(ref _phoneNumber, value); }
		}

		[DataMember]
		public bool PostalCode
		{
			get { return _postalCode; }
			set { SetProperty(ref _postalCode, value); }
		}

		[DataMember]
		public bool Username
		{
			get { return _username; }
			set { SetProperty(ref _username, value); }
		}

		public AccountSearchableFields()
		{
		}

		/// <summary>
		/// Must read exactly what Write writes, in the same order: base data, then card number,
		/// email, first name, last name, phone, postal code, username. A new flag goes at the same
		/// place in both methods.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_cardNumber = reader.ReadBoolean();
			_emailAddress = reader.ReadBoolean();
			_firstName = reader.ReadBoolean();
			_lastName = reader.ReadBoolean();
			_phoneNumber = reader.ReadBoolean();
			_postalCode = reader.ReadBoolean();
			_username = reader.ReadBoolean();
		}

		/// <summary>
		/// Swapping two lines here without doing the same in Read makes every later flag load into
		/// the wrong field.
		/// </summary>
		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_cardNumber);
			writer.WriteBoolean(_emailAddress);
			writer.WriteBoolean(_firstName);
			writer.WriteBoolean(_lastName);
			writer.WriteBoolean(_phoneNumber);
			writer.WriteBoolean(_postalCode);
			writer.WriteBoolean(_username);
		}
	}
}
