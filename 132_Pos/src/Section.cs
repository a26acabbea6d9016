/*
 * A settings object that adds one flag, OverrideTaxes, after the fields SettingsObjectBase
 * serializes, in both binary and XML form.
 */
using System;
using Syrator.Foundation;

namespace Pos
{
	[Serializable]
	public class Section : SettingsObjectBase
	{
		#region Public Methods

		[XmlSerializeDefault("false")]
		public bool OverrideTaxes { get; set; }

		#endregion

		#region Protected Methods

		/// <summary>
		/// The base fields come first in the stream, so the flag is read after base.Read to match
		/// the order used by Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);

			OverrideTaxes = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteBoolean(OverrideTaxes);
		}

		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);

			OverrideTaxes = reader.ReadBoolean("OverrideTaxes", false);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);

			// The false passed here matches the default used on read and in the
			// XmlSerializeDefault attribute.
			writer.WriteBoolean("OverrideTaxes", OverrideTaxes, false);
		}

		#endregion
	}
}
