using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A script function buttons can run.
	/// </summary>
	[DataContract]
	public class ScriptFunction : NamedSettingsObject
	{
		private string _body;

		[DataMember]
		public string Body
		{
			get { return _body; }
			set { SetProperty(ref _body, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_body = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_body);
		}
	}
}
