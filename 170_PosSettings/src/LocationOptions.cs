/*
 * Holds a location's address, contact numbers, display name, language, coordinates, time zone,
 * business hours and exception dates. Read and Write carry all eighteen fields after the base
 * owned fields in the same alphabetical order, so a field added or moved on one side only would
 * shift every later field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The location's address, language, time zone and opening hours.
	/// </summary>
	[DataContract]
	public class LocationOptions : OwnedSettingsObject
	{
		private string _address1;
		private string _address2;
		/// <summary>
		/// Both lists start empty so that hours and exception dates can be added before any Read.
		/// Read replaces them with the lists from the stream.
		/// </summary>
		private List<BusinessHourRange> _businessHours = new List<BusinessHourRange>();
		private string _city;
		private string _country;
		private string _displayName;
		private bool _enableVariablePin;
		private List<ExceptionDate> _exceptionDates = new List<ExceptionDate>();
		private string _fax;
		private Language _language;
		/// <summary>
		/// Latitude and longitude are nullable decimals, so a location may have no coordinates. No
		/// range is checked here.
		/// </summary>
		private decimal? _latitude;
		private decimal? _longitude;
		private string _name;
		private string _phone;
		private string _state;
		private string _storeId;
		/// <summary>
		/// Stored as a plain string and not checked against any time zone list here.
		/// </summary>
		private string _timeZoneId;
		private string _zip;

		[DataMember]
		public string Address1
		{
			get { return _address1; }
			set { SetProperty(ref _address1, value); }
		}

		[DataMember]
		public string Address2
		{
			get { return _address2; }
			set { SetProperty(ref _address2, value); }
		}

		[DataMember]
		public List<BusinessHourRange> BusinessHours
		{
			get { return _businessHours; }
			set { SetProperty(ref _businessHours, value); }
		}

		[DataMember]
		public string City
		{
			get { return _city; }
			set { SetProperty(ref _city, value); }
		}

		[DataMember]
		public string Country
		{
			get { return _country; }
			set { SetProperty(ref _country, value); }
		}

		[DataMember]
		public string DisplayName
		{
			get { return _displayName; }
			set { SetProperty(ref _displayName, value); }
		}

		[DataMember]
		public bool EnableVariablePin
		{
			get { return _enableVariablePin; }
			set { SetProperty(ref _enableVariablePin, value); }
		}

		[DataMember]
		public List<ExceptionDate> ExceptionDates
		{
			get { return _exceptionDates; }
			set { SetProperty(ref _exceptionDates, value); }
		}

		[DataMember]
		public string Fax
		{
			get { return _fax; }
			set { SetProperty(ref _fax, value); }
		}

		[DataMember]
		public Language Language
		{
			get { return _language; }
			set { SetProperty(ref _language, value); }
		}

		[DataMember]
		public decimal? Latitude
		{
			get { return _latitude; }
			set { SetProperty(ref _latitude, value); }
		}

		[DataMember]
		public decimal? Longitude
		{
			get { return _longitude; }
			set { SetProperty(ref _longitude, value); }
		}

		[DataMember]
		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value); }
		}

		[DataMember]
		public string Phone
		{
			get { return _phone; }
			set { SetProperty(ref _phone, value); }
		}

		[DataMember]
		public string State
		{
			get { return _state; }
			set { SetProperty(ref _state, value); }
		}

		[DataMember]
		public string StoreId
		{
			get { return _storeId; }
			set { SetProperty(ref _storeId, value); }
		}

		[DataMember]
		public string TimeZoneId
		{
			get { return _timeZoneId; }
			set { SetProperty(ref _timeZoneId, value); }
		}

		[DataMember]
		public string Zip
		{
			get { return _zip; }
			set { SetProperty(ref _zip, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_address1 = reader.ReadStringNull();
			_address2 = reader.ReadStringNull();
			// Lists sit between strings in the order, so their read and write calls must stay in
			// the same place as well.
			_businessHours = reader.ReadObjectList<BusinessHourRange>();
			_city = reader.ReadStringNull();
			_country = reader.ReadStringNull();
			_displayName = reader.ReadStringNull();
			_enableVariablePin = reader.ReadBoolean();
			_exceptionDates = reader.ReadObjectList<ExceptionDate>();
			_fax = reader.ReadStringNull();
			// Language is read as one byte and cast without checking that the value is defined.
			// Its values must fit in 0 to 255.
			_language = (Language)reader.ReadByte();
			_latitude = reader.ReadDecimalNull();
			_longitude = reader.ReadDecimalNull();
			_name = reader.ReadStringNull();
			_phone = reader.ReadStringNull();
			_state = reader.ReadStringNull();
			_storeId = reader.ReadStringNull();
			_timeZoneId = reader.ReadStringNull();
			_zip = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			// Strings use WriteStringNull, so a null address line is written and read back as
			// null, not as an empty string.
			writer.WriteStringNull(_address1);
			writer.WriteStringNull(_address2);
			writer.WriteObjectList(_businessHours);
			writer.WriteStringNull(_city);
			writer.WriteStringNull(_country);
			writer.WriteStringNull(_displayName);
			writer.WriteBoolean(_enableVariablePin);
			writer.WriteObjectList(_exceptionDates);
			writer.WriteStringNull(_fax);
			writer.WriteByte((byte)_language);
			writer.WriteDecimalNull(_latitude);
			writer.WriteDecimalNull(_longitude);
			writer.WriteStringNull(_name);
			writer.WriteStringNull(_phone);
			writer.WriteStringNull(_state);
			writer.WriteStringNull(_storeId);
			writer.WriteStringNull(_timeZoneId);
			writer.WriteStringNull(_zip);
		}
	}
}
