namespace Pos.Settings
{
	/// <summary>
	/// The order list of the order entry panel.
	/// </summary>
	[System.Runtime.Serialization.DataContract]
	public class StandardOrderList : OrderList
	{
		public StandardOrderList()
			: base(PanelControlType.StandardOrderList)
		{

		}
	}
}
