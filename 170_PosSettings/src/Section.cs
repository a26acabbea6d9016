using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A dining section.
	/// </summary>
	[DataContract]
	public class Section : NamedSettingsObject
	{
		private bool _overrideTaxes;

		[DataMember]
		public bool OverrideTaxes
		{
			get { return _overrideTaxes; }
			set { SetProperty(ref _overrideTaxes, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_overrideTaxes = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteBoolean(_overrideTaxes);
		}
	}
}
