/*
 * Holds one setting as a name and a string value, and serializes the pair in binary as name then
 * value and in XML under the keys Name and Value.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// Represents a single setting and its value.
	/// </summary>
	[Serializable]
	[DebuggerDisplay("Name:{Name} / Value:{Value}")]
	public class Property : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// The name of the setting.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// The value of the setting.
		/// </summary>
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		private string _name;

		private string _value;

		public Property()
		{
		}

		public Property(string name, string value = null)
		{
			_name = name;
			_value = value;
		}

		/// <summary>
		/// Reads in the same order Write writes, name first; changing one side without the other
		/// misreads the stream.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
			_name = reader.ReadString();
			_value = reader.ReadString();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteString(_name);
			writer.WriteString(_value);
		}

		/// <summary>
		/// The key names here must match those Write uses.
		/// </summary>
		void IXmlSerialize.Read(IXmlReader reader)
		{
			_name = reader.ReadString("Name", _name);
			_value = reader.ReadString("Value", _value);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteString("Name", _name);
			writer.WriteString("Value", _value);
		}
	}
}
