/*
 * A settings object with no fields of its own. Each override only delegates to SettingsObjectBase,
 * so both formats hold just the base fields.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class SmartGroup : SettingsObjectBase
	{
		#region Protected Methods

		protected override void Read(IReader reader)
		{
			base.Read(reader);
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
		}

		#endregion
	}
}
