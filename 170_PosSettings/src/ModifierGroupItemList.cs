/*
 * A button-template panel control that adds one setting, whether its buttons are sticky. Read and
 * Write append that single boolean after the base fields, so the two methods have to stay in step.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	[DataContract]
	public class ModifierGroupItemList : PanelControl
	{
		private bool _areButtonsSticky;

		#region Properties

		[DataMember]
		public bool AreButtonsSticky
		{
			get { return _areButtonsSticky; }
			set { SetProperty(ref _areButtonsSticky, value, "AreButtonsSticky"); }
		}

		#endregion

		public ModifierGroupItemList()
			: base
			(
				type: PanelControlType.ModifierGroupItemList,
				options: PanelControlOptions.HasBackgroundColor |
				PanelControlOptions.HasBorderColor |
				PanelControlOptions.HasButtonTemplate
			)
		{

		}

		protected override void Read(IReader reader)
		{
			base.Read(reader);

			// Read after the base data because Write emits it after the base data too.
			_areButtonsSticky = reader.ReadBoolean();
		}

		protected override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.WriteBoolean(_areButtonsSticky);
		}
	}
}
