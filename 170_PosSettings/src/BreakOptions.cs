using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The kinds of shift breaks.
	/// </summary>
	[DataContract]
	public class BreakOptions : OwnedSettingsObject
	{
		private List<ShiftBreakType> _types = new List<ShiftBreakType>();

		[DataMember]
		public List<ShiftBreakType> Types
		{
			get { return _types; }
			set { SetProperty(ref _types, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_types = reader.ReadObjectList<ShiftBreakType>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_types);
		}
	}
}
