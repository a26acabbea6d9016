using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One modifier group chits print.
	/// </summary>
	[DataContract]
	public class ChitModifierGroup : KeyedSettingsObject
	{
		private int _modifierGroupId;

		[DataMember]
		public int ModifierGroupId
		{
			get { return _modifierGroupId; }
			set { SetProperty(ref _modifierGroupId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_modifierGroupId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_modifierGroupId);
		}
	}
}
