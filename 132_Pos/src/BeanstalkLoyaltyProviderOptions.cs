/*
 * Holds address, key and login settings for a Beanstalk loyalty provider and saves them as a
 * binary stream or as named XML elements. The binary form carries no field names, so Read must
 * take the five strings in exactly the order Write emits them. The XML form finds each field by
 * its element name instead.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
    [Serializable]
	public class BeanstalkLoyaltyProviderOptions : LoyaltyProviderOptions, ISerialize, IXmlSerialize
    {
        #region Properties

		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string CustomerKey { get; set; }
		public string Password { get; set; }
		public string Username { get; set; }

        #endregion

		#region ISerialize Members

		/// <summary>
		/// Reading is positional, so adding or reordering a field here without the same change in
		/// Write shifts every string after it.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			Address1 = reader.ReadString();
			Address2 = reader.ReadString();
			CustomerKey = reader.ReadString();
			Password = reader.ReadString();
			Username = reader.ReadString();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(Address1);
			writer.WriteString(Address2);
			writer.WriteString(CustomerKey);
			writer.WriteString(Password);
			writer.WriteString(Username);
		}

		#endregion

		#region IXmlSerialize Members

		void IXmlSerialize.Read(IXmlReader reader)
		{
			// Each property's current value is passed as the default for its element, so a fresh
			// instance falls back to its unset values.
			Address1 = reader.ReadString("Address1", Address1);
			Address2 = reader.ReadString("Address2", Address2);
			CustomerKey = reader.ReadString("CustomerKey", CustomerKey);
			Password = reader.ReadString("Password", Password);
			Username = reader.ReadString("Username", Username);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString("Address1", Address1);
			writer.WriteString("Address2", Address2);
			writer.WriteString("CustomerKey", CustomerKey);
			writer.WriteString("Password", Password);
			writer.WriteString("Username", Username);
		}

		#endregion
    }
}
