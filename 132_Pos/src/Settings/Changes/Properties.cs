/*
 * Plain list of Property with the standard List constructors; it is marked to be skipped by both
 * serializers, and PropertiedItem writes its contents itself.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrator.Foundation;

namespace Pos.Settings.Changes
{
	/// <summary>
	/// List of <see cref="Property"/>.
	/// </summary>
	[Serializable]
	[SerializeIgnore]
	[XmlSerializeIgnore]
	public class Properties : List<Property>
	{
		public Properties()
		{
		}

		public Properties(int capacity) : base(capacity)
		{
		}

		public Properties(IEnumerable<Property> collection) : base(collection)
		{
		}
	}
}
