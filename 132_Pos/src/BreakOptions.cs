/*
 * Holds the list of shift break types and moves it to and from binary and XML settings streams,
 * handing the per-entry work to ShiftBreakTypes and ShiftBreakType.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class BreakOptions : ISerialize, IXmlSerialize
	{
public ShiftBreakTypes Types { get; set; }

		public BreakOptions()
		{
			// Starts with an empty list so Types is not null before any read.
			Types = new ShiftBreakTypes();
		}

		void ISerialize.Read(IReader reader)
		{
			Types = reader.ReadObject<ShiftBreakTypes>();
		}

		void ISerialize.Write(IWriter writer)
		{
			writer.WriteObject(Types);
		}

		void IXmlSerialize.Read(IXmlReader reader)
		{
			Types = reader.ReadObjectList<ShiftBreakTypes, ShiftBreakType>("Types", "Type", Types, XmlReadListOptions.None);
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
			writer.WriteObjectList<ShiftBreakType>("Types", "Type", Types);
		}
	};
}
