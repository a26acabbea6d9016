using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// SurveyQuestionGroup
	/// </summary>
	[DataContract]
	public class SurveyQuestionGroup : NamedSettingsObject
	{
	}
}
