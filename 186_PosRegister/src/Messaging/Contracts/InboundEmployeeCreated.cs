/*
 * Only data: one settable property per field of a new employee, with no logic of its own. The list
 * properties start empty, so a new instance never has null lists.
 */
using System.Collections.Generic;

namespace Pos.Register.Messaging.Contracts
{
	/// <summary>
	/// A new employee as the employee service sends it (the fields EmployeeCreatedMessageHandler reads).
	/// </summary>
	public class InboundEmployeeCreated
	{
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string AlternateId { get; set; }
		/// <summary>
		/// BirthDate and the other DateTime fields are not nullable, so a date left unset stays
		/// DateTime.MinValue and cannot be told apart from a real value of that date.
		/// </summary>
		public System.DateTime BirthDate { get; set; }
		public bool CanLoginWithCard { get; set; }
		public bool CanLoginWithFinger { get; set; }
		public bool CanLoginWithPin { get; set; }
		public string CardNumber { get; set; }
		public string CellPhone { get; set; }
		public string City { get; set; }
		public int ClockedInDiscountId { get; set; }
		public int ClockedOutDiscountId { get; set; }
		public string DisplayName { get; set; }
		public string EmailAddress { get; set; }
		public System.Guid EntityId { get; set; }
		public bool ExportToPayroll { get; set; }
		public InboundUpdateEmployeeFingerprintData FingerprintData { get; set; }
		public string FirstName { get; set; }
		public System.DateTime HealthCardExpirationDate { get; set; }
		public System.DateTime HireDate { get; set; }
		public System.Guid HomeLocationId { get; set; }
		public string HomePhone { get; set; }
		public int Id { get; set; }
		public bool IdentificationVerified { get; set; }
		/// <summary>
		/// Starts as an empty list, so leaving it unset gives an employee with zero jobs rather
		/// than null.
		/// </summary>
		public List<InboundUpdateEmployeeJob> Jobs { get; set; } = new List<InboundUpdateEmployeeJob>();
		public string LastName { get; set; }
		/// <summary>
		/// This is the only DateTimeOffset here, so unlike the DateTime fields it keeps the
		/// sender's offset.
		/// </summary>
		public System.DateTimeOffset LastUpdated { get; set; }
		public bool LimitLocations { get; set; }
		public InboundCreateMaritalStatus MaritalStatus { get; set; }
		public decimal MaximumDailyDiscountAmount { get; set; }
		public int MaximumDailyDiscountCount { get; set; }
		public string Notes { get; set; }
		public bool OverrideJobDiscountOptions { get; set; }
		public bool OverrideJobLoginOptions { get; set; }
		public List<int> PermissionIds { get; set; } = new List<int>();
		public string PayrollId { get; set; }
		public string Pin { get; set; }
		public string PinSalt { get; set; }
		public string State { get; set; }
		public int TaxWithholdingAllowance { get; set; }
		public bool Terminated { get; set; }
		public System.DateTime TerminationDate { get; set; }
		/// <summary>
		/// Also starts as an empty list, like Jobs and PermissionIds.
		/// </summary>
		public List<System.Guid> ValidLocations { get; set; } = new List<System.Guid>();
		public string Zip { get; set; }
	}
}
