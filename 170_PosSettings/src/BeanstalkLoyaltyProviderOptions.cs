/*
 * Adds the connection and sign-in values of one loyalty provider to the common loyalty options:
 * two address strings, a customer key, a user name and a password. The parameterless constructor
 * fixes the provider value handed to the base, and Read and Write carry the five strings, each
 * allowed to be null, after the base fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The options of the Beanstalk loyalty provider.
	/// </summary>
	[DataContract]
	public class BeanstalkLoyaltyProviderOptions : LoyaltyProviderOptions
	{
		private string _address1;
		private string _address2;
		private string _customerKey;
		private string _password;
		private string _username;

		/// <summary>
		/// Every new instance passes LoyaltyProvider.Beanstalk to the base constructor, the only
		/// place this type sets its provider.
		/// </summary>
		public BeanstalkLoyaltyProviderOptions()
			: base(LoyaltyProvider.Beanstalk)
		{
		}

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
		public string CustomerKey
		{
			get { return _customerKey; }
			set { SetProperty(ref _customerKey, value); }
		}

		[DataMember]
		public string Password
		{
			get { return _password; }
			set { SetProperty(ref _password, value); }
		}

		[DataMember]
		public string Username
		{
			get { return _username; }
			set { SetProperty(ref _username, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// All five strings use the Null variants, so unset values round-trip as null.
			_address1 = reader.ReadStringNull();
			_address2 = reader.ReadStringNull();
			_customerKey = reader.ReadStringNull();
			_password = reader.ReadStringNull();
			_username = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_address1);
			writer.WriteStringNull(_address2);
			writer.WriteStringNull(_customerKey);
			writer.WriteStringNull(_password);
			writer.WriteStringNull(_username);
		}
	}
}
