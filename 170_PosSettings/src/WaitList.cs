using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The wait list of a host panel; it has only the common panel control settings.
	/// </summary>
	[DataContract]
	public class WaitList : PanelControl
	{
		public WaitList()
			: base(PanelControlType.WaitList, PanelControlOptions.None)
		{
		}
	}
}
