using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// SurveyQuestion
	/// </summary>
	[DataContract]
	public class SurveyQuestion : NamedSettingsObject
	{
	}
}
