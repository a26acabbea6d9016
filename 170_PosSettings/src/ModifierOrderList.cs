/*
 * An order list that only hands its own control type to the shared OrderList constructor.
 */
using Syrator.Foundation;
using System.Runtime.Serialization;

namespace Pos.Settings
{
	[DataContract]
	public class ModifierOrderList : OrderList
	{
		public ModifierOrderList()
			: base(PanelControlType.ModifierOrderList)
		{

		}
	}
}
