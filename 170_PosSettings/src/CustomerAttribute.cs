/*
 * Describes a customer attribute: its prompt text, its type, a validation expression and a list of
 * allowed values. Setters go through SetProperty of the base, and Read and Write carry the four
 * fields after the named base fields.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A customer attribute the register asks for, with its allowed values.
	/// </summary>
	[DataContract]
	public class CustomerAttribute : NamedSettingsObject
	{
		private string _prompt;
		private CustomerAttributeType _type;
		/// <summary>
		/// Held only as a string here; nothing in this type evaluates it.
		/// </summary>
		private string _validationExpression;
		private List<CustomerAttributeValue> _values = new List<CustomerAttributeValue>();

		[DataMember]
		public string Prompt
		{
			get { return _prompt; }
			set { SetProperty(ref _prompt, value); }
		}

		[DataMember]
		public CustomerAttributeType Type
		{
			get { return _type; }
			set { SetProperty(ref _type, value); }
		}

		[DataMember]
		public string ValidationExpression
		{
			get { return _validationExpression; }
			set { SetProperty(ref _validationExpression, value); }
		}

		[DataMember]
		public List<CustomerAttributeValue> Values
		{
			get { return _values; }
			set { SetProperty(ref _values, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_prompt = reader.ReadStringNull();
			// The type travels as one byte, so its enum values must fit 0 to 255.
			_type = (CustomerAttributeType)reader.ReadByte();
			_validationExpression = reader.ReadStringNull();
			// Replaces the initial empty list with the reader's list of values.
			_values = reader.ReadObjectList<CustomerAttributeValue>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_prompt);
			writer.WriteByte((byte)_type);
			writer.WriteStringNull(_validationExpression);
			writer.WriteObjectList(_values);
		}
	}
}
