/*
 * Holds an employee update as one Snapshot object: personal, login, discount, payroll and location
 * settings, plus nested job assignments and fingerprint data. The nested lists start empty, so a
 * newly built snapshot can be walked without null checks unless a setter later assigns null. The
 * birth, hire, health-card and termination dates are non-nullable DateTime values, so an unset one
 * reads as DateTime.MinValue rather than null; only the fingerprint consent date is nullable.
 */
using System.Collections.Generic;

namespace Pos.Register.Messaging.Contracts
{
	public class InboundEmployeeUpdated
	{
		/// <summary>
		/// No initializer, so this stays null until it is assigned.
		/// </summary>
		public UpdateEmployeeSnapshot Snapshot { get; set; }
	}

	public class UpdateEmployeeSnapshot
	{
		public string Address1 { get; set; }

		public string Address2 { get; set; }

		public string AlternateId { get; set; }

		public System.DateTime BirthDate { get; set; }

		public bool CanLoginWithCard { get; set; }

		public bool CanLoginWithFinger { get; set; }

		public bool CanLoginWithPin { get; set; }

		public string CardNumber { get; set; }

		public string CellPhone { get; set; }

		public string City { get; set; }

		/// <summary>
		/// A plain int, unlike the nullable discount ids on the job messages, so "no discount"
		/// cannot be sent as null here.
		/// </summary>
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
		
		public bool IsDeleted { get; set; }

		public List<InboundUpdateEmployeeJob> Jobs { get; set; } = new List<InboundUpdateEmployeeJob>();

		public string LastName { get; set; }

		public System.DateTimeOffset LastUpdated { get; set; }

		public bool LimitLocations { get; set; }

		public InboundUpdateMaritalStatus MaritalStatus { get; set; }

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
		
		public List<System.Guid> ValidLocations { get; set; } = new List<System.Guid>();

		public string Zip { get; set; }
	}

	public class InboundUpdateEmployeeFingerprintData
	{
		/// <summary>
		/// Nullable, so a missing consent date can be told apart from a real one, unlike the other
		/// dates in the snapshot.
		/// </summary>
		public System.DateTime? ConsentDate { get; set; }

		public string Data { get; set;  }
	}

	/// <summary>
	/// Id and JobId are separate ints on each entry, so the entry's own identity is kept apart from
	/// the job it refers to.
	/// </summary>
	public class InboundUpdateEmployeeJob
	{
		public int Id { get; set; }

		public int JobId { get; set; }

		public decimal PayRate { get; set; }

		public int SecurityLevelId { get; set; }
	}
}
