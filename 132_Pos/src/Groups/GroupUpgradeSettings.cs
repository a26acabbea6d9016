using System;
using Syrator.Foundation;

namespace Pos.Groups
{
	/// <summary>
	/// Upgrade settings stored on the group level.
	/// </summary>
	[Serializable]
	public class GroupUpgradeSettings : ISerialize, IXmlSerialize
	{
		/// <summary>
		/// Nothing is stored yet in either format; adding fields changes the layout of
		/// GroupSettings streams.
		/// </summary>
		void ISerialize.Read(IReader reader)
		{
		}

		void ISerialize.Write(IWriter writer)
		{
		}
		void IXmlSerialize.Read(IXmlReader reader)
		{
		}

		void IXmlSerialize.Write(IXmlWriter writer)
		{
		}
	}
}
