using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// SurveyRatingScale
	/// </summary>
	[DataContract]
	public class SurveyRatingScale : NamedSettingsObject
	{
	}
}
