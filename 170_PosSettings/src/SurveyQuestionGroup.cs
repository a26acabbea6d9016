using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// A group of survey questions.
	/// </summary>
	[DataContract]
	public class SurveyQuestionGroup : NamedSettingsObject
	{
		private string _prompt;

		[DataMember]
		public string Prompt
		{
			get { return _prompt; }
			set { SetProperty(ref _prompt, value); }
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
			_prompt = reader.ReadStringNull();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.WriteStringNull(_prompt);
		}
	}
}
