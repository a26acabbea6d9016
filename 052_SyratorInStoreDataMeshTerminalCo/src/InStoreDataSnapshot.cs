using System;
using System.Collections.Generic;
using Syrator.InStoreDataMesh.Contracts;
using Syrator.InStoreDataMesh.Contracts.ExcessCashAudit;

namespace Syrator.InStoreDataMesh.TerminalComponents
{
	/// <summary>
	/// The in-store data of one moment; a section whose data type was not requested stays null.
	/// </summary>
	public class InStoreDataSnapshot
	{
		public DateTime BusinessDate { get; set; }
		public bool IsOnlineOrderingEnabled { get; set; }
		public List<CashDrawer> CashDrawers { get; set; }
		public List<Employee> Employees { get; set; }
		public List<Item> Items { get; set; }
		public List<Order> Orders { get; set; }
		public List<Party> Parties { get; set; }
		public List<Till> Tills { get; set; }
		public List<ExcessCashNotification> ExcessCashNotifications { get; set; }
		public List<SkimEvent> SkimEvents { get; set; }
		public List<PermissionOverride> PermissionOverrides { get; set; }
	}
}
