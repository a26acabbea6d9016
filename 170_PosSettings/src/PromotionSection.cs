using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// One section a promotion is limited to.
	/// </summary>
	[DataContract]
	public class PromotionSection : KeyedSettingsObject
	{
		private int _sectionId;

		[DataMember]
		public int SectionId
		{
			get { return _sectionId; }
			set { SetProperty(ref _sectionId, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_sectionId = reader.ReadInt32();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteInt32(_sectionId);
		}
	}
}
