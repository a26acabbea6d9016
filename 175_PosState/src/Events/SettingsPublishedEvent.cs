/*
 * Records that settings were published, carrying an optional settings Guid.
 */
using System;
using Syrator.Foundation;

namespace Pos.State.Events
{
	public class SettingsPublishedEvent : EventBase
	{
		private Guid? _settingsId;

		public Guid? SettingsId => _settingsId;

		public SettingsPublishedEvent()
			: base(Event.SettingsPublished, mustSerialize: true)
		{
		}

		public SettingsPublishedEvent(Guid? settingsId)
			: this()
		{
			_settingsId = settingsId;
		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_settingsId = reader.ReadGuidNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteGuidNull(_settingsId);
		}

		/// <summary>
		/// The XML form has no null representation. A null id is written as Guid.Empty, and a
		/// missing element reads back as Guid.Empty rather than null. Only the binary path keeps
		/// null distinct.
		/// </summary>
		protected override void Read(IXmlReader reader)
		{
			base.Read(reader);
			_settingsId = reader.ReadGuid("SettingsId", Guid.Empty);
		}

		protected override void Write(IXmlWriter writer)
		{
			base.Write(writer);
			writer.WriteGuid("SettingsId", _settingsId ?? Guid.Empty);
		}
	}
}
