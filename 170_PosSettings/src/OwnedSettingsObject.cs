using System;
using System.Runtime.Serialization;

using Syrator.Foundation;
using Syrator.Settings.Common;

namespace Pos.Settings
{
	/// <summary>
	/// The base class for all <see cref="ISettingsObject"/> objects that are unambiguously owned by one another.
	/// </summary>
	[DataContract]
	public abstract class OwnedSettingsObject : SettingsObject
	{
		/// <summary>
		/// Stored as a Guid. An unset owner is Guid.Empty, and it is written and read like any
		/// other value.
		/// </summary>
		Guid _ownerId;

		[DataMember]
		[TypingIgnore]
		public Guid OwnerId
		{
			get
			{
				return _ownerId;
			}

			set
			{
				SetProperty(ref _ownerId, value);
			}
		}

		protected override void Read(IReader reader)
		{
			// The owner id comes after all base class fields. Derived classes call this first and
			// then read their own fields.
			base.Read(reader);

			_ownerId = reader.ReadGuid();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteGuid(_ownerId);
		}
	}
}
