using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Syrator.Foundation;

namespace Pos.Settings
{
	/// <summary>
	/// The tender buttons of a payment panel.
	/// </summary>
	[DataContract]
	public class TenderControl : PanelControl
	{

		public TenderControl()
			: base(PanelControlType.TenderControl, PanelControlOptions.HasBackgroundColor | PanelControlOptions.HasBorderColor | PanelControlOptions.HasButtonTemplate | PanelControlOptions.HasFont)
		{
		}

		/// <summary>
		/// The fields follow the base fields, in the same order in Read and Write.
		/// </summary>
		protected override void Read(IReader reader)
		{
			base.Read(reader);
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);
		}
	}
}
