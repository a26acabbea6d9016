using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The overtime rules.
	/// </summary>
	[DataContract]
	public class OvertimeOptions : OwnedSettingsObject
	{
		private List<OvertimeRule> _rules = new List<OvertimeRule>();

		[DataMember]
		public List<OvertimeRule> Rules
		{
			get { return _rules; }
			set { SetProperty(ref _rules, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_rules = reader.ReadObjectList<OvertimeRule>();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteObjectList(_rules);
		}
	}
}
