/*
 * Adds a revenue center id to the shared GL export account fields. When the id reads as 0 from
 * XML, the value of the Id element is used instead.
 */
using System;
using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos
{
	[Serializable]
	public class GLExportRevenueCenterAccount : GLExportAccount
	{
public int RevenueCenterId { get; set; }

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			// Appended after the base fields, in the same place Write puts it.
			RevenueCenterId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(RevenueCenterId);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			RevenueCenterId = reader.ReadInt32("RevenueCenterId", RevenueCenterId);
			if (RevenueCenterId == 0)
				RevenueCenterId = reader.ReadInt32("Id", 0);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32("RevenueCenterId", RevenueCenterId);
		}
	}; // end GLExportRevenueCenterAccount
} // end namespace
